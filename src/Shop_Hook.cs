/*
 * Opens and closes the hook shop panel and handles hook purchases. Enabling first closes the
 * panel. It then makes the exit button and the start of the town-to-sea transition close the shop,
 * makes the shop button open it, and points each listed item back at this shop. Opening adds this
 * to InteractionManager's walk-around inhibitors one frame later, and closing removes it again.
 * Buy subtracts the parsed price, hands the item to the player's hook manager, drops and destroys
 * the item, then updates the money text.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Shop_Hook : MonoBehaviour
{
    public Button exitShopButton;
    [SerializeField] private Button _shopButton;

    public Button shopButton {
        get {
            if (_shopButton == null) {
                _shopButton = GetComponent<Button>();
            }
            return _shopButton;
        }
        
    }

    public ShopkeeperSayThing shopkeeperSayThing;
    public ButtonToBringPlayerHere buttonToBringPlayerHere;

    public GameObject shopUI;
    public Text moneyDisplay;
    public GameObject noHooksLeft;
    public PlayerHookManager playerHookManager;

    public List<HookShopItemUI> hooksToBuy = new List<HookShopItemUI>();

    [DebugButton]
    public void GetFromChildren() {
        hooksToBuy.Clear();
        // The true argument includes inactive children, so hidden items are collected too.
        hooksToBuy.AddRange(GetComponentsInChildren<HookShopItemUI>(true));
    }


    private void OnEnable() {
        // Starts from a closed panel before any listeners are attached.
        OnExitShopClick();

        TownWaterSwitcherManager.instance.OnStartTransitionToSea.AddListener(OnExitShopClick);

        exitShopButton.onClick.AddListener(OnExitShopClick);
        shopButton.onClick.AddListener(OnShopClick);

        foreach (HookShopItemUI hook in hooksToBuy) {
            hook.hookShopRef = this;
        }
    }

    private void OnDisable() {
        TownWaterSwitcherManager.instance.OnStartTransitionToSea.RemoveListener(OnExitShopClick);

        exitShopButton.onClick.RemoveListener(OnExitShopClick);
        shopButton.onClick.RemoveListener(OnShopClick);
    }

    public void Buy(HookShopItemUI hook) {
        // Uses the same text-parsed price that the item's button checks against money each frame.
        MoneyManager.instance.money -= int.Parse(hook.priceUI.text);
        
        // SetHook gets the item while it still exists, because Unity's Destroy takes effect only
        // at the end of the frame.
        playerHookManager.SetHook(hook);
        
        hooksToBuy.Remove(hook);
        Destroy(hook.gameObject);

        RefreshMoney();
    }

    void OnShopClick() {
        if (shopUI.activeSelf) return;
        
        // The inhibitor is added one frame after opening. Closing before that frame runs
        // StopAllCoroutines, so it is not added.
        StartCoroutine(pTween.WaitFrames(1, () => {
            InteractionManager.instance.walkAroundInhibitors.Add(this);
        }));

        shopUI.SetActive(true);
        RefreshMoney();
        shopkeeperSayThing.Say(shopkeeperSayThing.greetingsToShop.Random());
    }

    void RefreshMoney() {
        // Refresh display
        string newMoneyString = MoneyManager.instance.money + "";
        // Assigns the text only when the amount has changed.
        if (moneyDisplay.text != newMoneyString) {
            moneyDisplay.text = newMoneyString;
        }
    }

    void OnExitShopClick() {
        StopAllCoroutines();
        shopUI.SetActive(false);
        // This also runs from OnEnable and from sea transitions when the shop was not open.
        InteractionManager.instance.walkAroundInhibitors.Remove(this);
    }
}
