/*
 * Speaks a dialogue item through the ChattingPerson on this object, which is looked up with
 * GetComponent on first use when the inspector leaves it unset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopkeeperSayThing : MonoBehaviour
{
    [SerializeField] private ChattingPerson _chattingPerson;
    public ChattingPerson chattingPerson
    {
        get
        {
            if (_chattingPerson == null)
            {
                _chattingPerson = GetComponent<ChattingPerson>();
            }
            return _chattingPerson;
        }
    }

    public List<DialogueItemSO> greetingsToShop = new List<DialogueItemSO>();

    public void Say(DialogueItemSO line)
    {
        chattingPerson.SayMessage(line.text, line.audio, null);
    }
}
