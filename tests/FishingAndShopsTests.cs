/*
 * Plays the fishing loop and both shops through host commands and checks what each step leaves
 * behind. Each test starts from Host.Start, which the base constructor calls, so money is 10 and
 * the inventory is empty at the start of every test. The fishing tests set off to sea first
 * because the hero's click does nothing in town. CatchFish from the base class chains cast, wait,
 * reel in and take. The shop tests use it to fill the inventory before going back to town.
 */
using System.Linq;
using Shapes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = FishingReelingControls.FishingState;

public class FishingAndShopsTests : GameTest
{
    [Fact]
    public void CastWaitForABiteReelInAndTakeTheFishIntoTheBoat()
    {
        Do("click ToSeaButton");
        var animator = Get<Animator>("Hero");
        Do("click Hero");
        Assert.Equal(State.Fish, fishing.state);
        Assert.Contains("Throw", animator.triggers);
        Assert.False(animator.GetBool("Jerking"));
        // 4.5 seconds is well past the 2.5 s at which the bite chance reaches 0.5 (see the
        // bite-chance test), and the Jerking flag must be up by then.
        Wait(4.5f);
        Assert.True(animator.GetBool("Jerking"));

        // Reeling in after a bite moves to Take. The fish hangs from the hook, stays active and is
        // marked unfishable.
        Do("click Hero");
        var fish = fishing._catchedFish;
        Assert.Equal(State.Take, fishing.state);
        Assert.Contains("ReelIn", animator.triggers);
        Assert.False(fish.CanBeFished());
        Assert.Same(fishing.hookParentOfFish, fish.transform.parent);
        Assert.True(fish.gameObject.activeInHierarchy);
        // The hero's line comes after a short delay, so 0.6 s passes before his speech is read. It
        // must be one of the catch lines.
        Wait(0.6f);
        Assert.Contains(Says("Hero"), Texts(fishing.toSayWhenCatchingFish));

        // The third click stores the fish. Throw and ReelIn are gone, leaving only Restart, and
        // the fish is reparented under Boat.
        Do("click Hero");
        Assert.Equal(State.Idle, fishing.state);
        Assert.Equal(new[] { "Restart" }, animator.triggers);
        Assert.Equal(new[] { fish }, InventoryGui.instance.inventory);
        Assert.Same(Obj("Boat").transform, fish.transform.parent);

        // A second full catch is appended after the first, and the test checks that it sits at
        // local x 0.5 under Boat.
        var second = CatchFish();
        Assert.Equal(new[] { fish, second }, InventoryGui.instance.inventory);
        Assert.Equal(0.5f, second.transform.localPosition.x, 3);
    }

    [Fact]
    public void ReelingInBeforeABiteCatchesNothingAndTheHeroIsAngry()
    {
        Do("click ToSeaButton");
        // Two clicks with no wait reel in before any bite, so nothing is caught and the angry
        // particles play.
        Do("click Hero");
        Do("click Hero");
        var angry = Get<ParticleSystem>("AngryPs");
        Assert.Null(fishing._catchedFish);
        Assert.True(angry.isPlaying);
        Wait(0.6f);
        Assert.Contains(Says("Hero"), Texts(fishing.toSayWhenNotCatchingFish));

        // The next click stops the particles, adds nothing and returns to Idle.
        Do("click Hero");
        Assert.False(angry.isPlaying);
        Assert.Empty(InventoryGui.instance.inventory);
        Assert.Equal(State.Idle, fishing.state);
    }

    [Fact]
    public void TheFishingButtonWaitsWhileAnyFishingInhibitorIsHeld()
    {
        // The fishing button is on the Hero object. In town it is not interactable, and a click
        // leaves the state at Idle.
        var button = Get<Button>("Hero");
        Assert.False(button.interactable);
        Do("click Hero");
        Assert.Equal(State.Idle, fishing.state);

        Do("click ToSeaButton");
        Assert.True(button.interactable);
        // Any entry in fishingInhibitors disables the button, and the button itself serves as the
        // entry here. The 0.1 s waits let a later update apply each change before it is checked.
        InteractionManager.instance.fishingInhibitors.Add(button);
        Wait(0.1f);
        Assert.False(button.interactable);
        InteractionManager.instance.fishingInhibitors.Remove(button);
        Wait(0.1f);
        Assert.True(button.interactable);
    }

    [Fact]
    public void TheRopeBendsBetweenItsThrowRestAndPullingShapes()
    {
        var rope = Get<FishingRopeSim>("Rope");
        var line = Get<Polyline>("Rope");
        // Polyline points are local, so Y adds the line's own height. Between lerps from start to
        // end: with start at 1 and end at -4, Between(0.5) is -1.5, and the unclamped
        // Between(-0.2) is 2, above the start.
        float Y(int i) => line.points[i].point.y + line.transform.position.y;
        float Between(float shape) => Mathf.LerpUnclamped(rope.start.position.y, rope.end.position.y, shape);

        Assert.Equal(40, line.Count);
        // The rope starts with 40 points. After linePoints is set to 11 and an update runs, point
        // 0 is at start, point 10 at end, and point 5 halfway at the rest shape 0.5.
        Do("set Rope linePoints 11");
        Wait(0.05f);
        Assert.Equal(11, line.Count);
        Assert.Equal(rope.start.position.y, Y(0), 3);
        Assert.Equal(rope.end.position.y, Y(10), 3);
        Assert.Equal(Between(0.5f), Y(5), 3);

        Do("click ToSeaButton");
        Do("click Hero");
        // A quarter second into the cast the rope bows to shape -0.2, above its start. This is
        // checked to one decimal because the rope is mid-motion.
        Wait(0.25f);
        Assert.Equal(Between(-0.2f), Y(6), 1);
        Assert.True(Y(6) > rope.start.position.y);
        // Two seconds later the end has sunk below y 0 and the rope is back at the rest shape.
        Wait(2f);
        Assert.True(rope.end.position.y < 0f);
        Assert.Equal(Between(0.5f), Y(5), 3);

        // Reeling in bends the rope toward shape 0.8. Taking the fish returns it to 0.5 at once.
        Do("click Hero");
        Wait(0.25f);
        Assert.Equal(Between(0.8f), Y(5), 1);
        Do("click Hero");
        Assert.Equal(Between(0.5f), Y(5), 3);

        // With simulateFunky on, pressing Y gives the throw shape immediately. followMouseTest
        // sits at screen point (0,0) projected 10 units in front of the main camera.
        Do("set Rope simulateFunky true");
        Do("press Y");
        Assert.Equal(Between(-0.2f), Y(6), 3);
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10)), rope.followMouseTest.position);
    }

    [Fact]
    public void TheOceanRestocksWhenTooFewFishCanBeFished()
    {
        var ocean = OceanWithCrap.instance.crapInTheOcean;
        // The ocean starts with five fish, all inactive, and 1.5 s without a catch adds none.
        Assert.Equal(5, ocean.Count);
        Assert.All(ocean, f => Assert.False(f.gameObject.activeSelf));
        Wait(1.5f);
        Assert.Equal(5, ocean.Count);

        // With rareChance at 1, every added fish is a Goldfish. Catching three of the five leaves
        // two fishable, and within 1.1 s five more are added.
        Do("set Ocean rareChance 1");
        foreach (var caught in ocean.Take(3)) caught.InvokeCaught();
        Wait(1.1f);
        Assert.Equal(10, ocean.Count);
        Assert.All(ocean.Skip(5), f => Assert.Equal("Goldfish", f.uiName));
    }

    [Fact]
    public void TheBiteChanceGrowsWithTimeAndIsNoneWithNothingToCatch()
    {
        var ocean = OceanWithCrap.instance;
        // The bite chance is 0 after 0.5 s of waiting, so GetFish returns null. At 2.5 s the
        // chance is 0.5, and at 10 s GetFish returns a fishable fish.
        Assert.Equal(0f, ocean.GetFishChance(0.5f));
        Assert.Equal(0.5f, ocean.GetFishChance(2.5f), 3);
        Assert.Null(ocean.GetFish(0.5f));
        Assert.True(ocean.GetFish(10f).CanBeFished());

        // Once every fish is caught, the chance stays 0 even at 10 s.
        foreach (var fish in ocean.crapInTheOcean) fish.InvokeCaught();
        Assert.Equal(0f, ocean.GetFishChance(10f));
        Assert.Null(ocean.GetFish(10f));
    }

    [Fact]
    public void TheFishShopListsTheCatchAndBuysIt()
    {
        Do("click ToSeaButton");
        var first = CatchFish();
        var second = CatchFish();
        Do("click ToTownButton");
        // With fish in the inventory, the shop opens its sell UI rather than its no-fish UI.
        Do("click FishShop");
        var shop = Get<Shop_Fish>("FishShop");
        Assert.True(shop.shopUI.activeSelf);
        Assert.False(shop.noFishUI.activeSelf);
        Assert.Equal("10", shop.moneyDisplay.text);
        Assert.Contains(Says("FishShopkeeper"), Texts(shop.shopkeeperSayThing.greetingsToShop));
        // There is one row per inventory fish, in inventory order. Each row reads "Sell " plus the
        // fish name, shows the fish's price as plain text, and uses the fish's sprite.
        var rows = shop.sellFishItemsSpawned.Select(r => r.GetComponent<FishShopItemUI>()).ToList();
        Assert.Equal(new[] { "Sell " + first.uiName, "Sell " + second.uiName }, rows.Select(r => r.itemNameUI.text));
        Assert.Equal(new[] { first.price + "", second.price + "" }, rows.Select(r => r.priceUI.text));
        Assert.Same(first.uiSprite, rows[0].itemImage.sprite);

        // Clicking the first spawned row sells the first fish. Money and the display rise by its
        // price, the fish leaves the inventory, and its object is destroyed, so it compares equal
        // to null.
        Do("click SellRow(Clone)");
        Assert.Equal(10 + first.price, MoneyManager.instance.money);
        Assert.Equal((10 + first.price).ToString(), shop.moneyDisplay.text);
        Assert.Equal(new[] { second }, InventoryGui.instance.inventory);
        Assert.True(first == null);
        Do("click FishShopExit");
        Assert.False(shop.shopUI.activeSelf);
    }

    [Fact]
    public void AnOpenShopHoldsWalkingOffUntilItClosesOrTheHeroSetsOff()
    {
        var hero = Obj("Hero").transform;
        // With an empty inventory the shop shows its no-fish UI.
        Do("click FishShop");
        var shop = Get<Shop_Fish>("FishShop");
        Assert.True(shop.noFishUI.activeSelf);
        Wait(1f);
        var x = hero.position.x;
        // While the shop is open, a click on Pier lowers the hero's x within 0.5 s.
        Do("click Pier");
        Wait(0.5f);
        Assert.True(hero.position.x < x);

        // Setting off closes the shop and empties walkAroundInhibitors. Back in town the same Pier
        // click raises x instead.
        Do("click ToSeaButton");
        Assert.False(shop.shopUI.activeSelf);
        Assert.Empty(InteractionManager.instance.walkAroundInhibitors);
        Do("click ToTownButton");
        x = hero.position.x;
        Do("click Pier");
        Wait(0.5f);
        Assert.True(hero.position.x > x);
    }

    [Fact]
    public void TheHookShopSellsWhatTheMoneyCoversAndUnlocksAHate()
    {
        Do("click HookShop");
        var shop = Get<Shop_Hook>("HookShop");
        Assert.Equal("10", shop.moneyDisplay.text);
        Assert.Contains(Says("HookShopkeeper"), Texts(shop.shopkeeperSayThing.greetingsToShop));
        // The starting 10 covers BetterHook but not GoldenHook, so only BetterHook's button is
        // interactable.
        Assert.True(Get<Button>("BetterHook").interactable);
        Assert.False(Get<Button>("GoldenHook").interactable);

        var better = Get<HookShopItemUI>("BetterHook");
        // Buying spends all 10 and installs Better hook data. The renderer takes the item image's
        // colour at scale 1.5, the shop item is destroyed and dropped from hooksToBuy, and
        // HateHook joins the haters' list.
        Do("click BetterHook");
        var hook = PlayerHookManager.instance;
        Assert.Equal(0, MoneyManager.instance.money);
        Assert.Equal("0", shop.moneyDisplay.text);
        Assert.Equal(HookData.HookType.Better, hook.hookData.hookType);
        Assert.Equal(better.hookImg.color, hook.hookRenderer.color);
        Assert.Equal(1.5f, hook.hookRenderer.transform.localScale.x);
        Assert.True(better == null);
        Assert.DoesNotContain(better, shop.hooksToBuy);
        Assert.Contains(Get<Conversation>("HateHook"), PeekHateManager.instance.hates);

        Do("click HookShopExit");
        Assert.False(shop.shopUI.activeSelf);
        // A hook shop that was reopened also closes on setting off.
        Do("click HookShop");
        Do("click ToSeaButton");
        Assert.False(shop.shopUI.activeSelf);
    }
}
