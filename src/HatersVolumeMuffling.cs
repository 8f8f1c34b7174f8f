/*
 * Each frame this sets an exposed audio mixer parameter from the town/water state. In Water it
 * maps the peeking amount onto paramValuePeek01.x..y; in Town it uses 1; in any other state it
 * keeps the last value.
 */
using ToyBoxHHH;
using UnityEngine;
using UnityEngine.Audio;
using E = Utils;
using Utils;

public class HatersVolumeMuffling : MonoBehaviour
{
    public AudioMixer mixerRef;
    public string audioParamName = "HatersVolume";
    public Vector2 paramValuePeek01 = new Vector2(0,1);

    float targetValue;

    void Update()
    {
        if (TownWaterSwitcherManager.instance.state== TownWaterSwitcherManager.States.Water)
        {
            float f01 = TownWaterSwitcherManager.instance.GetPeeking();
            // With the default (0, 1) range, a peek of 0.5 gives 0.5.
            targetValue = Mathf.Lerp(paramValuePeek01.x, paramValuePeek01.y, f01);


        }
        else if (TownWaterSwitcherManager.instance.state == TownWaterSwitcherManager.States.Town)
        {
            targetValue = 1;
        }
        mixerRef.SetFloat(audioParamName, targetValue);


    }
}
