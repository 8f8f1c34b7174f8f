/*
 * Whenever PlayerHookManager raises OnSetHook, appends the listed conversations to
 * PeekHateManager's hates collection.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class StoryTrigger_BuyHook : MonoBehaviour
{
    public List<Conversation> unlockStoriesOnBuyHook = new List<Conversation>();
    private void OnEnable() {
        PlayerHookManager.instance.OnSetHook.AddListener(OnBuyHook);
    }

    private void OnDisable() {
        PlayerHookManager.instance.OnSetHook.RemoveListener(OnBuyHook);
    }

    void OnBuyHook() {
        // Runs on every OnSetHook while this is enabled, not only on the first.
        PeekHateManager.instance.hates.AddRange(unlockStoriesOnBuyHook);
    }
}
