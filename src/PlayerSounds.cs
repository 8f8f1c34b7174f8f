/*
 * Each frame this sets the wheel sound's volume from the character's horizontal movement. Both
 * references fall back to components on this same GameObject.
 */
using ToyBoxHHH;
using UnityEngine;
using E = Utils;
using Utils;

public class PlayerSounds : MonoBehaviour
{
    [SerializeField] FishingCharacterController2D _fishingChar;
    [SerializeField] SmartSound _wheelSounds;

    public FishingCharacterController2D fishingChar
    {
        get
        {
            if (_fishingChar == null)
            {
                _fishingChar = GetComponent<FishingCharacterController2D>();
            }
            return _fishingChar;
        }
    }

    public SmartSound wheelSounds
    {
        get
        {
            if (_wheelSounds == null)
            {
                _wheelSounds = GetComponent<SmartSound>();
            }
            return _wheelSounds;
        }
    }

    void Update()
    {
        var dir= fishingChar.moveDirection;

        // Left and right sound alike: a direction x of -0.6 gives volume 0.6.
        wheelSounds.audio.volume = Mathf.Abs(dir.x);

    }
}
