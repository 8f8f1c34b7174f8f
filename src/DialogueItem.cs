/*
 * Plays one dialogue line as a coroutine. It waits preDelay, looks up the speaking and facing
 * characters through the story manager, has the speaker say the line, then waits postDelay plus
 * the clip length. Both waits end early once the manager reports a skip attempt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ToyBoxHHH;

[Serializable]
public class DialogueItem
{
    public float preDelay;
    public DialogueItemSO dialogueItemSO;
    public bool waitAudioLength = true;
    public float postDelay;

    public IEnumerator SayItAndWaitForIt(MonoBehaviour coroutineHost = null)
    {
        // Without a host, the story manager runs the nested wait coroutines.
        if (coroutineHost == null)
        {
            coroutineHost = BacktalkingStoryManager.instance;
        }
        
        yield return coroutineHost.StartCoroutine(WaitWithSkip(preDelay));

        var speakingChar = BacktalkingStoryManager.instance.GetCharacter(dialogueItemSO.whoSaysIt);
        var facingChar = BacktalkingStoryManager.instance.GetCharacter(dialogueItemSO.facingChar);
        var lookAtTransform = facingChar != null ? facingChar.transform : null;

        // For example, a postDelay of 0.5 with a 2 s clip waits 2.5 s; with waitAudioLength off or
        // no clip, it waits only 0.5 s.
        var waitTime = postDelay + (waitAudioLength && dialogueItemSO.audio != null ? dialogueItemSO.audio.length : 0f);

        speakingChar.SayMessage(dialogueItemSO.text, dialogueItemSO.audio, lookAtTransform);
        
        yield return coroutineHost.StartCoroutine(WaitWithSkip(waitTime));
    }

    IEnumerator WaitWithSkip(float waitTime)
    {
        var continueTime = Time.time + waitTime;
        // The do-while yields at least one frame even when waitTime is zero or negative.
        do
        {
            yield return null;
        } while (Time.time <= continueTime && 
                 BacktalkingStoryManager.instance.IsTryingToSkip() == false);
        
    }
}
