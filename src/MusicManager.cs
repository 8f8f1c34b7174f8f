/*
 * Each frame this picks a target track from the town/water state and the peeking amount, then
 * crossfades. While the target equals curMusic, that track rises toward volume 1 at 1/lerpTime per
 * second. Otherwise every list track except the target falls toward 0. curMusic switches to the
 * target only once every listed track is at 0.01 or below.
 */
using System.Collections.Generic;
using System.Linq;
using ToyBoxHHH;
using UnityEngine;
using E = Utils;
using Utils;

public class MusicManager : MonoBehaviour
{
    public List<SmartSound> musics= new List<SmartSound>();
    public float lerpSpeed = 0.01f;
    public float lerpTime = 1f;
    public SmartSound curMusic;
    public SmartSound targetMusic;
    [Header("Particular musics")]
    public SmartSound townMusic;
    public SmartSound fishingMusic;
    public SmartSound peekingMusic;

    [DebugButton]
    void GetFromChildren()
    {
        musics = GetComponentsInChildren<SmartSound>().ToList();
    }
    [DebugButton]
    public void SetMusic(SmartSound music)
    {
        targetMusic = music;

    }

    [DebugButton]
    public void SetMusic_Town()
    {
        // The Town and Tavern buttons need at least one and two entries in musics. Update
        // overwrites the target in the Town and Water states.
        SetMusic(musics[0]);
    }

    [DebugButton]
    public void SetMusic_Tavern()
    {
        SetMusic(musics[1]);
    }
    void Update()
    {

        if (TownWaterSwitcherManager.instance.state== TownWaterSwitcherManager.States.Town)
        {
            SetMusic(townMusic);
        }
        else if (TownWaterSwitcherManager.instance.state == TownWaterSwitcherManager.States.Water)
        {
            // Peeking above half switches to the peeking music; exactly 0.5 stays on fishing.
            if (TownWaterSwitcherManager.instance.GetPeeking()>0.5f)
            {
                SetMusic(peekingMusic);

            }
            else
            {
                SetMusic(fishingMusic);

            }

        }

        Update_MusicFading();

    }


    void Update_MusicFading()
    {
        if (targetMusic != null)
        {
            if (curMusic == null)
            {
                // On the first target, curMusic adopts it directly, so the first track never waits
                // on a fade-out.
                curMusic = targetMusic;
            }

            if (targetMusic == curMusic)
            {
                curMusic.audio.volume = Mathf.MoveTowards(curMusic.audio.volume, 1, 1 / lerpTime * Time.deltaTime);
                return;
            }
            if (targetMusic != curMusic)
            {
                bool exchangeCurMusic = true;
                foreach (var item in musics)
                {
                    if (item != targetMusic)
                    {
                        // With lerpTime 1, a track at volume 1 reaches 0 after about one second.
                        item.audio.volume = Mathf.MoveTowards(item.audio.volume, 0, 1 / lerpTime * Time.deltaTime);
                    }
                    // The target itself is checked here too, so a target still above 0.01 blocks
                    // the switch.
                    if (item.audio.volume > 0.01f)
                    {
                        exchangeCurMusic = false;
                    }
                }

                if (exchangeCurMusic)
                {
                    curMusic = targetMusic;

                }
            }
        }
    }
}
