/*
 * Holds the player's money in one instance that is looked up lazily. A fish sells for its own
 * price field, passed through unchanged.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour
{
    private static MoneyManager _instance;
    public static MoneyManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MoneyManager>();
            }
            return _instance;
        }
    }

    public int money;

    public int GetFishPrice(OceanFish fish)
    {
        return fish.price;
    }
}
