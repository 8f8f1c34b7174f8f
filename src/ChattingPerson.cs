/*
 * Shows one dialogue line at a time for a character. SayMessage plays the line's audio, optionally
 * turns the character toward a target, and keeps the message active for a set duration. Each
 * frame, Update writes the message, a ". . ." placeholder or nothing into the text. Dialogue is
 * cut off when the town/water switcher starts its transition to the sea, through listeners that
 * OnEnable adds and OnDisable removes.
 */
using ToyBoxHHH;
using UnityEngine;
using TMPro;

public class ChattingPerson : MonoBehaviour
{
    [Header("Handles the dialogue!!")]
    public SmartSound sound;
    public CopySizeOfText bgImg;
    public TextMeshProUGUI text;
    public FishingCharacterController2D characterRef;

    public float defaultClearDuration = 3f;
    public bool useDotsWhenNotPeeking = true;
    
    private bool isSpeaking;
    private string curMessage;
    private void OnEnable()
    {
        text.text = "";
        bgImg.RefreshSize();
        
        TownWaterSwitcherManager.instance.OnStartTransitionToSea.AddListener(StartTransitionToSea);
        TownWaterSwitcherManager.instance.OnStartTransitionToTown.AddListener(StartTransitionToTown);
    }

    private void OnDisable()
    {
        TownWaterSwitcherManager.instance.OnStartTransitionToSea.RemoveListener(StartTransitionToSea);
        TownWaterSwitcherManager.instance.OnStartTransitionToTown.RemoveListener(StartTransitionToTown);
    }

    private void StartTransitionToTown()
    {
    }

    private void StartTransitionToSea()
    {
        StopDialog();
    }

    private void StopDialog()
    {
        // Stopping coroutines cancels the pending clear timer that SayMessage started, so that
        // timer can no longer reset the state later.
        StopAllCoroutines();
        isSpeaking = false;
        text.text = "";
    }

    public void SayMessage(string message, AudioClip audio, Transform facingTowardsTarget, bool maxVolume = false, float duration = 0f)
    {
        // Cancels the previous line's clear timer first, so a new message gets its full duration.
        // For example, if a 3 s line is replaced after 2 s, the new line is not wiped 1 s in.
        StopAllCoroutines();
        isSpeaking = true;
        curMessage = message;
        
        sound.clips.Clear();
        sound.clips.Add(audio);
        sound.Play();
        
        if (characterRef != null)
        {
            characterRef.LookAt(facingTowardsTarget);
        }
        
        // A duration of exactly 0 means defaultClearDuration is used (3 s by default).
        var dur = duration != 0f ? duration : defaultClearDuration;
        StartCoroutine(pTween.Wait(dur, () =>
        {
            isSpeaking = false;
            curMessage = "";
        }));
        
    }

    private void Update()
    {
        Update_ShowDotsWhenNotPeeking();
    }

    private void Update_ShowDotsWhenNotPeeking()
    {
        if (isSpeaking)
        {
            // In the Water state, with peeking below 0.9, dots are shown instead of the message.
            // At 0.9 or above, or in any other state, the real message is shown.
            if (useDotsWhenNotPeeking && 
                TownWaterSwitcherManager.instance.state == TownWaterSwitcherManager.States.Water 
                && TownWaterSwitcherManager.instance.GetPeeking() < 0.9f)
            {
                text.text = ". . .";    
            }
            else
            {
                text.text = curMessage;
            }
        }
        else
        {
            text.text = "";
        }
    }
}
