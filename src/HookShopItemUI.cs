/*
 * Shows one hook for sale and sends its button click to Shop_Hook.Buy. Every frame the button is
 * enabled only while MoneyManager's money covers the price, which is parsed back from the price
 * text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HookShopItemUI : MonoBehaviour
{
    [Header("Refs")]
    public Text itemNameUI;
    public Text priceUI;
    public Image hookImg;
    public HookData hookData;
    [SerializeField] private Button _buyButton;
    public Button buyButton {
        get {
            if (_buyButton == null) {
                _buyButton = GetComponent<Button>();
            }
            return _buyButton;
        }
    }

    [Header("Runtime")]
    public Shop_Hook hookShopRef;

    private void OnEnable() {
        buyButton.onClick.AddListener(OnBuyButton);
    }

    private void OnDisable() {
        buyButton.onClick.RemoveListener(OnBuyButton);
    }

    private void Update() {
        // priceUI.text must hold a plain integer for int.Parse, such as "50". With a price of 50,
        // money of 49 disables the button and 50 enables it.
        buyButton.interactable = MoneyManager.instance.money >= int.Parse(priceUI.text);
    }

    private void OnBuyButton() {
        hookShopRef.Buy(this);
    }

    [DebugButton]
    public void SetDataFromUI() {
        // Copies the image colour into hookData when run from the debug button.
        hookData.hookColor = hookImg.color;
    }
}
