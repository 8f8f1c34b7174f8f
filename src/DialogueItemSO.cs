/*
 * Asset for one dialogue line: its text, its audio clip, the id of the speaker and the id of the
 * character the speaker faces.
 */
using ToyBoxHHH;
using UnityEngine;

[CreateAssetMenu]
public class DialogueItemSO : ScriptableObject
{
    [TextArea]
    public string text;
    public AudioClip audio;

    [EnumButtons] public FishCharacterID whoSaysIt;
    [EnumButtons] public FishCharacterID facingChar;

    private void OnEnable()
    {
    }

    [ContextMenu("Create DialogueItems in cur folder")]
    public void CreateDialogueItems()
    {
    }
    
}
