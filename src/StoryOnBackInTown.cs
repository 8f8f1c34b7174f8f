/*
 * Each time a transition to town starts, waits delay seconds and then plays one conversation,
 * chosen at random among those with the highest priority. A conversation marked onlyPlayOnce is
 * dropped from the list once it is picked, so later returns to town draw from the rest.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;

public class StoryOnBackInTown : MonoBehaviour
{
    public float delay = 2f;
    public List<Conversation> randomConvo = new List<Conversation>();

    private void OnEnable() {
        TownWaterSwitcherManager.instance.OnStartTransitionToTown.AddListener(OnStartTransToTown);
    }

    private void OnDisable() {
        TownWaterSwitcherManager.instance.OnStartTransitionToTown.RemoveListener(OnStartTransToTown);
    }

    void OnStartTransToTown() {
        StartCoroutine(pTween.Wait(delay, () => {
            // Checked inside the delayed callback. An empty list plays nothing, and Max never runs
            // on no elements.
            if (randomConvo.Count == 0) return;
            var maxPrio = randomConvo.Max(c => c.priority);
            // For example, priorities 1, 3 and 3 give maxPrio 3, and the pick is random between
            // the two priority-3 conversations.
            var convo = randomConvo.Where(c => c.priority == maxPrio).Random();
            if (convo.onlyPlayOnce) {
                randomConvo.Remove(convo);
            }
            BacktalkingStoryManager.instance.PlayConvo(convo);
        }));
    }

    [DebugButton]
    public void GetFromChildren() {
        randomConvo.Clear();
        randomConvo.AddRange(GetComponentsInChildren<Conversation>());
    }
}
