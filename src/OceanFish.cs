using UnityEngine;

/// <summary>
/// A fish (or other crap) in the ocean: what the shops show and pay for it, and whether it is
/// still there to be fished.
/// </summary>
public class OceanFish : MonoBehaviour
{
    public string uiName = "Fish";
    public int price = 1;
    public Sprite uiSprite;
    public int shopLayer = 5;

    private bool caught;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Caught: shown (on the hook) and no longer in the ocean's catchable fish.
    /// </summary>
    public void InvokeCaught()
    {
        caught = true;
        SetActive(true);
    }

    public bool CanBeFished()
    {
        return !caught;
    }

    public void SetLayerShop()
    {
        gameObject.layer = shopLayer;
    }
}
