using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The ocean's content and the bite rule: the chance of a bite grows with the time the line has
/// been out, along fishChanceOverTime.
/// </summary>
public class OceanWithCrap : MonoBehaviour
{
    private static OceanWithCrap _instance;
    public static OceanWithCrap instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OceanWithCrap>();
            }
            return _instance;
        }
    }

    public List<OceanFish> crapInTheOcean = new List<OceanFish>();

    [Header("Chance of a bite by seconds since the cast")]
    public AnimationCurve fishChanceOverTime = AnimationCurve.Linear(1f, 0f, 4f, 1f);

    private IEnumerable<OceanFish> fishable => crapInTheOcean.Where(c => c != null && c.CanBeFished());

    public float GetFishChance(float timeSinceFishing)
    {
        if (!fishable.Any())
        {
            return 0f;
        }
        return fishChanceOverTime.Evaluate(timeSinceFishing);
    }

    public OceanFish GetFish(float timeSinceFishing)
    {
        if (Random.value >= GetFishChance(timeSinceFishing))
        {
            return null;
        }
        return fishable.Random();
    }
}
