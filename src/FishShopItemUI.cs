/*
 * Shows one fish offered for sale and passes its button click to the owning Shop_Fish. SetItem
 * stores the fish and calls Refresh, which fills the name and price texts from the fish, moves the
 * fish's transform under whereToPutItem with a reset local pose, calls the fish's SetActive(false)
 * and shows its sprite. The click listener is added on enable and removed on disable, so
 * re-enabling does not add it twice.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FishShopItemUI : MonoBehaviour
{
    public string prefix = "";
    [Header("Refs")]
    public Text itemNameUI;
    public Text priceUI;
    [SerializeField]private Button _sellFishButton;
    /// <summary>
    /// Uses a Button on this same GameObject when none is assigned in the inspector, and keeps it
    /// after the first lookup.
    /// </summary>
    public Button sellFishButton {
        get {
            if (_sellFishButton == null) {
                _sellFishButton = GetComponent<Button>();
            }
            return _sellFishButton;
        }
    }
    public Image itemImage;
    public Transform whereToPutItem;

    /// <summary>
    /// Reads through fish, so fish must be set through SetItem first.
    /// </summary>
    public string itemName => fish.uiName;

    [Header("Runtime")]
    public Shop_Fish shopFishRef;
    public OceanFish fish;

    private void OnEnable() {
        sellFishButton.onClick.AddListener(OnSellFish);
    }

    private void OnDisable() {
        sellFishButton.onClick.RemoveListener(OnSellFish);
    }

    private void OnSellFish() {
        // shopFishRef must be set before any click reaches here.
        shopFishRef.SoldFish(this);
    }

    public void Refresh() {
        itemNameUI.text = prefix + itemName;

        priceUI.text =  fish.price + "";

        // After reparenting, the local pose is reset so the fish sits exactly at the anchor with
        // unit scale, whatever its previous parent was.
        fish.transform.SetParent(whereToPutItem);
        fish.transform.localPosition = Vector3.zero;
        fish.transform.localRotation = Quaternion.identity;
        fish.transform.localScale = Vector3.one;

        fish.SetActive(false);

        // Update Image
        itemImage.sprite = fish.uiSprite;

    }

    public void SetItem(OceanFish fish)
    {
        this.fish = fish;
        Refresh();
    }
}
