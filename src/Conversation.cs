/*
 * Holds a prioritised list of dialogue items, a play counter and a readiness check.
 * ConditionsSatisfied returns true when no conversations are required, and otherwise only when
 * every required one has a nonzero playCount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Conversation : MonoBehaviour
{
    [Header("Higher priority always played over lower. Equal priority is random.")]
    public int priority;
    public bool onlyPlayOnce = true;
    public List<DialogueItem> dialogueItems;
    public int playCount;

    [Header("Conditions")]
    public List<Conversation> requirePlayedConvos = new List<Conversation>();

    public bool ConditionsSatisfied()
    {
        if (requirePlayedConvos.Count > 0)
        {
            if (requirePlayedConvos.Any(c => c.playCount == 0))
            {
                return false;
            }
        }
        
        return true;
    }
}
