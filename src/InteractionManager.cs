using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Whoever is in either list holds that interaction off until it removes itself.
/// </summary>
public class InteractionManager : MonoBehaviour
{
    private static InteractionManager _instance;
    public static InteractionManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InteractionManager>();
            }
            return _instance;
        }
    }

    public List<Object> walkAroundInhibitors = new List<Object>();
    public List<Object> fishingInhibitors = new List<Object>();
}
