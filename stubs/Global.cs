// Stand-ins for the maker's global helpers: the DebugButton inspector attribute (the host's
// `button` command calls such methods) and pTween, tweens and waits run as coroutines.
using System;
using System.Collections;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class DebugButtonAttribute : Attribute { }

public static class pTween
{
    public static IEnumerator Wait(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static IEnumerator WaitFrames(int frames, Action action)
    {
        for (int i = 0; i < frames; i++) yield return null;
        action();
    }

    public static IEnumerator To(float duration, Action<float> onValue) => To(duration, 0f, 1f, onValue);

    // One value a frame from `from` towards `to`, ending on `to` exactly.
    public static IEnumerator To(float duration, float from, float to, Action<float> onValue)
    {
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            onValue(Mathf.Lerp(from, to, t / duration));
            yield return null;
        }
        onValue(to);
    }
}
