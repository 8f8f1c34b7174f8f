/*
 * Plays the assigned conversation through BacktalkingStoryManager each time this object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoryOnEnable : MonoBehaviour
{
    public Conversation convo;
    private void OnEnable() {
        BacktalkingStoryManager.instance.PlayConvo(convo);
    }
}
