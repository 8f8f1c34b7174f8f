using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// While the hero is out on the water, the haters talk about him: every delayBetweenHates seconds
/// one of the hates whose conditions are met plays, highest priority first, equal priority at
/// random; one-shot hates are dropped once played.
/// </summary>
public class PeekHateManager : MonoBehaviour
{
    private static PeekHateManager _instance;
    public static PeekHateManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PeekHateManager>();
            }
            return _instance;
        }
    }

    public List<Conversation> hates = new List<Conversation>();
    public float delayBetweenHates = 3f;

    private void OnEnable()
    {
        StartCoroutine(PlayHatesCor());
    }

    private IEnumerator PlayHatesCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(delayBetweenHates);
            if (TownWaterSwitcherManager.instance.state != TownWaterSwitcherManager.States.Water)
            {
                continue;
            }
            var possible = hates.Where(c => c.ConditionsSatisfied()).ToList();
            if (possible.Count == 0)
            {
                continue;
            }
            var maxPrio = possible.Max(c => c.priority);
            var convo = possible.Where(c => c.priority == maxPrio).Random();
            if (convo.onlyPlayOnce)
            {
                hates.Remove(convo);
            }
            // The next hate waits for this one to end.
            yield return BacktalkingStoryManager.instance.PlayConvo(convo);
        }
    }
}
