using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The caught fish, shown in a row in the boat (this object).
/// </summary>
public class InventoryGui : MonoBehaviour
{
    private static InventoryGui _instance;
    public static InventoryGui instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InventoryGui>();
            }
            return _instance;
        }
    }

    public List<OceanFish> inventory = new List<OceanFish>();
    public Vector3 boatLayoutSpacing = new Vector3(0.5f, 0f, 0f);

    public void Remove(OceanFish fish)
    {
        inventory.Remove(fish);
    }

    /// <summary>
    /// Takes every fish back from the hook or a shop row and lays them out side by side in the
    /// boat.
    /// </summary>
    public void SetLayoutBoat()
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            var fish = inventory[i];
            fish.transform.SetParent(transform);
            fish.transform.localPosition = boatLayoutSpacing * i;
            fish.SetActive(true);
        }
    }
}
