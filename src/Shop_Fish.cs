/*
 * This runs the fish-selling shop. A click on the shop button shows the UI, greets the player, and
 * builds one sell entry per inventory fish. It also blocks walking around one frame later. Selling
 * adds the fish's price to money, removes the fish from the inventory, and drops its entry.
 * Closing hides the UI, cancels pending coroutines and lifts the walking block. It happens on the
 * exit button, on the sea transition, and when the shop is enabled, so the shop always starts
 * closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using E = Utils;
using Utils;

public class Shop_Fish : MonoBehaviour
{
    public Button exitShopButton;
    [SerializeField] Button _shopButton;
    public ShopkeeperSayThing shopkeeperSayThing;
    public ButtonToBringPlayerHere buttonToBringPlayerHere;
    public GameObject shopUI;
    public GameObject noFishUI;
    public Text moneyDisplay;
    public Transform fishUIList;
    public List<GameObject> sellFishItemsSpawned = new List<GameObject>();
    public GameObject sellFishItemPrefab;
    public Transform sellFishItemSpawnParent;

    public Button shopButton
    {
        get
        {
            if (_shopButton == null)
            {
                _shopButton = GetComponent<Button>();
            }
            return _shopButton;
        }
    }

    public void ClearAll()
    {
        // Puts the inventory back into its boat layout before the shop entries are destroyed.
        InventoryGui.instance.SetLayoutBoat();
        for (int i = 0; i < sellFishItemsSpawned.Count; i++)
        {
            if (sellFishItemsSpawned[i] != null)
            {
                Destroy(sellFishItemsSpawned[i].gameObject);
            }
        }
        sellFishItemsSpawned.Clear();

    }

    public GameObject SpawnOne(OceanFish fish)
    {
        var item = Instantiate(sellFishItemPrefab, sellFishItemSpawnParent);
        var fUI = item.GetComponent<FishShopItemUI>();
        fUI.SetItem(fish);
        fUI.shopFishRef = this;
        // Each spawned entry moves its fish onto the shop layer.
        fUI.fish.SetLayerShop();
        sellFishItemsSpawned.Add(item);

        return item;

    }

    private void OnEnable()
    {
        OnExitShopClick();
        TownWaterSwitcherManager.instance.OnStartTransitionToSea.AddListener(OnExitShopClick);
        exitShopButton.onClick.AddListener(OnExitShopClick);
        shopButton.onClick.AddListener(OnShopClick);
    }

    private void OnDisable()
    {
        TownWaterSwitcherManager.instance.OnStartTransitionToSea.RemoveListener(OnExitShopClick);
        exitShopButton.onClick.RemoveListener(OnExitShopClick);
        shopButton.onClick.RemoveListener(OnShopClick);
    }

    void OnShopClick()
    {
        // Ignores clicks while the shop is already open, so the fish list is not rebuilt twice.
        if (shopUI.activeSelf == true)
            return;
        // The walking block is added a frame later. If the shop closes before then,
        // StopAllCoroutines in OnExitShopClick cancels it.
        StartCoroutine(pTween.WaitFrames(1, () =>
        {
            InteractionManager.instance.walkAroundInhibitors.Add(this);
        }));

        shopUI.SetActive(true);
        RefreshFishListUI();



        // If the greeting list is empty, Random returns null.
        shopkeeperSayThing.Say(shopkeeperSayThing.greetingsToShop.Random());


    }

    void RefreshFishListUI()
    {
        ClearAll();

        // The "no fish" panel shows only when the inventory is empty.
        if (InventoryGui.instance.inventory.Count == 0)
        {
            noFishUI.SetActive(true);
        }
        else
        {
            noFishUI.SetActive(false);
        }


        for (int i = 0; i < InventoryGui.instance.inventory.Count; i++)
        {
            OceanFish nextFish = InventoryGui.instance.inventory[i];

            SpawnOne(nextFish);
        }
        RefreshMoney();

    }

    void RefreshMoney()
    {
        string nextString = MoneyManager.instance.money.ToString();
        // The text is only assigned when the amount has changed.
        if (moneyDisplay.text != nextString)
        {
            moneyDisplay.text = nextString;
        }
    }

    public void SoldFish(FishShopItemUI item)
    {

        // The price is read while the fish is still in the inventory, before Remove.
        MoneyManager.instance.money += MoneyManager.instance.GetFishPrice(item.fish);
        InventoryGui.instance.Remove(item.fish);
        Destroy(item.gameObject);
        // Drops the entry from the list so ClearAll does not handle it again.
        sellFishItemsSpawned.Remove(item.gameObject);
        RefreshMoney();
    }

    void OnExitShopClick()
    {
        StopAllCoroutines();
        shopUI.SetActive(false);
        InteractionManager.instance.walkAroundInhibitors.Remove(this);

    }
}
