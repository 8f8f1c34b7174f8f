// Stand-in for Unity's built-in components and assets (Camera, Animator, ParticleSystem,
// AudioSource, AudioClip, TextMesh, Sprite, SpriteRenderer, ScriptableObject), Debug and the
// editor attributes. They keep the state the project sets and reads; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1f, playEnd;
        public AudioClip clip;
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public bool isPlaying => clip != null && Time.time < playEnd;
        public void Play() => playEnd = clip == null ? 0f : Time.time + clip.length;
    }

    // No controller: triggers stay set until reset, bools keep their value.
    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// A parameter that was never set reads as false here with no message, whereas Unity's
        /// Animator logs a warning for a name its controller lacks.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    // Orthographic camera on a fixed screen of screenWidth x screenHeight pixels.
    public class Camera : Behaviour
    {
        public static int screenWidth = 1920, screenHeight = 1080;
        public float orthographicSize = 5f;
        /// <summary>
        /// Gives the first Camera on an active object, whether enabled or not and whatever its tag;
        /// Unity's Camera.main gives the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = 2f * orthographicSize / screenHeight;
            return transform.position + new Vector3((p.x - screenWidth / 2f) * unitsPerPixel, (p.y - screenHeight / 2f) * unitsPerPixel, p.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
