/*
 * Maps character ids to their ChattingPersons and plays conversations. PlayConvo adds to the
 * conversation's play count, then runs its dialogue items one after another, starting each only
 * when the previous item's own coroutine has finished. The returned Coroutine lets callers such as
 * PeekHateManager wait for the whole conversation. The single instance is found lazily with
 * FindObjectOfType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays conversations line by line through the characters' ChattingPersons.
/// </summary>
public class BacktalkingStoryManager : MonoBehaviour
{
    private static BacktalkingStoryManager _instance;
    public static BacktalkingStoryManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BacktalkingStoryManager>();
            }
            return _instance;
        }
    }

    [Serializable]
    public class Character
    {
        public FishCharacterID id;
        public ChattingPerson chattingPerson;
    }

    public List<Character> characters = new List<Character>();
    public KeyCode skipKey = KeyCode.Space;

    public ChattingPerson GetCharacter(FishCharacterID id)
    {
        var character = characters.FirstOrDefault(c => c.id == id);
        return character != null ? character.chattingPerson : null;
    }

    public bool IsTryingToSkip()
    {
        return Input.GetKeyDown(skipKey);
    }

    public Coroutine PlayConvo(Conversation convo)
    {
        // The count goes up when the conversation starts, before any line is said.
        convo.playCount++;
        return StartCoroutine(PlayConvoCor(convo));
    }

    private IEnumerator PlayConvoCor(Conversation convo)
    {
        foreach (var item in convo.dialogueItems)
        {
            yield return StartCoroutine(item.SayItAndWaitForIt(this));
        }
    }
}
