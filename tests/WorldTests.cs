/*
 * Checks the world around the fishing loop. This covers walking to clicked places, a hater's
 * wander-and-wait cycle, wave layout and wobble, and text fading. It also covers scene loading,
 * editor debug buttons and the helper types. The GameTest classes play the scene through host
 * commands. HelperTests builds the helpers directly without starting the host.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void ClickingAPlaceWalksTheHeroThereWithTheWheelSound()
    {
        var hero = Obj("Hero").transform;
        var wheel = Get<AudioSource>("Hero");
        // One second after the Pier click, the hero is near x 1 on y 0 and facing right, with the
        // wheel sound at full volume.
        Do("click Pier");
        Wait(1f);
        Assert.InRange(hero.position.x, 0.9f, 1.1f);
        Assert.Equal((0f, 1f, 1f), (hero.position.y, wheel.volume, hero.localScale.x));

        // Walking left to Square flips the x scale to -1. Once he arrives at x -8, the wheel sound
        // is silent.
        Do("click Square");
        Wait(0.5f);
        Assert.Equal(-1f, hero.localScale.x);
        Wait(9f);
        Assert.Equal((-8f, 0f), (hero.position.x, wheel.volume));

        var heroChat = Get<ChattingPerson>("Hero");
        // Speaking toward HaterCrab sets the hero's x scale back to 1. A line with no target keeps
        // his facing.
        heroChat.SayMessage("Hey.", null, Obj("HaterCrab").transform);
        Assert.Equal(1f, hero.localScale.x);
        heroChat.SayMessage("Hm.", null, null);
        Assert.Equal(1f, hero.localScale.x);
    }

    [Fact]
    public void AHaterWandersWithinItsRadiusThenWaitsItsCooldown()
    {
        var gull = Obj("HaterGull");
        var ai = gull.GetComponent<PlantmanAI4>();
        // Fixing the cooldown at exactly 5 s makes its end predictable.
        gull.GetComponent<StateWander>().waitingTimeAfterDone = new Vector2(5f, 5f);
        Assert.Equal("Wander", ai.currentStateName);
        // The gull wanders within x -8 to -4 and has stopped by 2.5 s. Its state name is empty by
        // 3.1 s and still empty at 8.6 s, and it is back to Wander by 9.2 s.
        Wait(2.5f);
        Assert.InRange(gull.transform.position.x, -8f, -4f);
        Assert.Equal(0f, gull.GetComponent<FishingCharacterController2D>().moveDirection.x);

        Wait(0.6f);
        Assert.Equal("", ai.currentStateName);
        Wait(5.5f);
        Assert.Equal("", ai.currentStateName);
        Wait(0.6f);
        Assert.Equal("Wander", ai.currentStateName);
    }

    [Fact]
    public void NiceWaterLaysWavesAlongNegativeZInASineAndTheyWobbleAtSea()
    {
        var water = Get<NiceWater>("NiceWater");
        var old = water.wavesSpawned[0];
        // Respawning destroys the old waves. Four waves are spaced 25 apart in z from -100. Their
        // x follows a sine with amplitude 2 in quarter steps, giving 0, 2, 0, -2, and posPhase.x
        // alternates between 0 and 1.
        Do("set NiceWater waveCount 4");
        Do("set NiceWater xOffsetAmplitude 2");
        Do("button NiceWater SpawnSomeWaves");
        Assert.True(old == null);
        var waves = water.wavesSpawned.Select(w => w.transform).ToList();
        Assert.Equal(new[] { -100f, -75f, -50f, -25f }, waves.Select(w => w.position.z));
        Assert.Equal(new[] { 0f, 2f, 0f, -2f }, waves.Select(w => (float)System.Math.Round(w.position.x, 3)));
        Assert.Equal(new[] { 0f, 1f, 0f, 1f }, waves.Select(w => w.GetComponent<WobbleAnim>().posPhase.x));
        Assert.Equal(1.5f, waves[1].GetComponent<WobbleAnim>().posPhase.y);

        // At sea the wobble moves wave 1 from x 2 to 2.2 after 1.5 s and keeps turning it. With
        // localPos on, it writes localPosition instead, giving (0.2, 0.1, 0).
        Do("click ToSeaButton");
        Wait(1.5f);
        Assert.Equal(2.2f, waves[1].position.x, 3);
        var turn = waves[1].eulerAngles.z;
        Wait(0.2f);
        Assert.NotEqual(turn, waves[1].eulerAngles.z);
        waves[1].GetComponent<WobbleAnim>().localPos = true;
        Wait(0.1f);
        Assert.Equal(new Vector3(0.2f, 0.1f, 0f), waves[1].localPosition);

        // ClearAll empties the list and destroys the waves.
        Do("button NiceWater ClearAll");
        Assert.Empty(water.wavesSpawned);
        Assert.True(waves[0] == null);
    }

    [Fact]
    public void TextFadeSetsOnlyTheAlphaOfItsText()
    {
        var sign = Get<TextMesh>("Sign");
        sign.color = new Color(0.5f, 0.25f, 1f);
        // Only the alpha changes. RGB stays 0.5, 0.25, 1.
        Do("set Sign _alpha 0.25");
        Wait(0.05f);
        Assert.Equal(new Color(0.5f, 0.25f, 1f, 0.25f), sign.color);
    }

    [Fact]
    public void TheIntroLoadsTheSceneItNames()
    {
        // After start, Game is the only root object. Loading Intro replaces it on the next step,
        // and Intro loads Game one step later.
        Assert.Equal(new[] { "Game" }, Engine.AllObjects.Where(g => g.transform.parent == null).Select(g => g.name));
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Intro);
        Host.Step(1);
        Assert.Equal("Intro", Engine.AllObjects.First().name);
        Host.Step(1);
        Assert.Equal("Game", Engine.AllObjects.First().name);
    }

    [Fact]
    public void TheEditorsDebugButtonsAndFieldsWork()
    {
        var music = Get<MusicManager>("Music");
        music.musics.Clear();
        // GetFromChildren refills each list from child objects in hierarchy order.
        Do("button Music GetFromChildren");
        Assert.Equal(new[] { "TownMusic", "FishingMusic", "PeekingMusic" }, music.musics.Select(m => m.name));
        // SetMusic_Tavern targets the fishing music.
        Do("button Music SetMusic_Tavern");
        Assert.Same(music.fishingMusic, music.targetMusic);
        Do("button Music SetMusic_Town");
        Assert.Same(music.townMusic, music.targetMusic);

        var shop = Get<Shop_Hook>("HookShop");
        shop.hooksToBuy.Clear();
        Do("button HookShop GetFromChildren");
        Assert.Equal(new[] { "BetterHook", "GoldenHook" }, shop.hooksToBuy.Select(h => h.name));
        var back = Get<StoryOnBackInTown>("BackInTown");
        back.randomConvo.Clear();
        Do("button BackInTown GetFromChildren");
        Assert.Equal(new[] { "GullWelcome", "CrabGrumble" }, back.randomConvo.Select(c => c.name));

        var animator = Get<Animator>("Hero");
        // Triggers stay set until Restart clears them. The _throw and _reelIn fields fire their
        // triggers on the next update, and the Restart left by the button is still set beside
        // ReelIn.
        Do("button Hero Throw");
        Do("button Hero ReelIn");
        Assert.Equal(new[] { "ReelIn", "Throw" }, animator.triggers.OrderBy(t => t));
        Do("button Hero Restart");
        Assert.Equal(new[] { "Restart" }, animator.triggers);
        Do("set Hero _throw true");
        Wait(0.05f);
        Assert.Contains("Throw", animator.triggers);
        animator.ResetTrigger("Throw");
        Do("set Hero _reelIn true");
        Wait(0.05f);
        Assert.Equal(new[] { "ReelIn", "Restart" }, animator.triggers.OrderBy(t => t));

        Get<Image>("GoldenHookImage").color = new Color(1f, 0f, 0f);
        // SetDataFromUI copies the item image's colour into its hook data.
        Do("button GoldenHook SetDataFromUI");
        Assert.Equal(new Color(1f, 0f, 0f), Get<HookShopItemUI>("GoldenHook").hookData.hookColor);
    }
}

public class HelperTests
{
    [Fact]
    public void SmartRange2GivesItsValueInEachMode()
    {
        // A single value ignores t. Two values lerp: t 0.5 gives 15, and t 2 is clamped to 20. A
        // curve with key (1, 0.25) gives 12.5 at t 1. The true mode's 11.5625 at t 0.25 matches 10
        // + 10 × (3t² − 2t³). The false mode and an empty curve are linear, giving 12.5.
        Assert.Equal(3f, new SmartRange2(3f).Value(0.7f));
        Assert.Equal(15f, new SmartRange2(10f, 20f).Value(0.5f));
        Assert.Equal(20f, new SmartRange2(10f, 20f).Value(2f));
        Assert.InRange(new SmartRange2(10f, 20f).Value(), 10f, 20f);
        Assert.Equal(12.5f, new SmartRange2(10f, 20f, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.25f))).Value(1f));
        Assert.Equal(11.5625f, new SmartRange2(10f, 20f, true).Value(0.25f), 4);
        Assert.Equal(12.5f, new SmartRange2(10f, 20f, false).Value(0.25f), 4);
        Assert.Equal(12.5f, new SmartRange2(10f, 20f, new AnimationCurve()).Value(0.25f));
    }

    [Fact]
    public void RandomPicksOneElementAndDefaultForNone()
    {
        // An empty list yields default, which is null for strings.
        Assert.Null(new List<string>().Random());
        Assert.Contains(new[] { 1, 2, 3 }.Random(), new[] { 1, 2, 3 });
    }

    [Fact]
    public void AClonedHookIsIndependent()
    {
        // Clone copies the colour too, so changing the copy's green leaves the original's green at
        // 0.
        var hook = new HookData { hookColor = new Color(1f, 0f, 0f), hookType = HookData.HookType.Golden, hookScale = 2f };
        var copy = hook.Clone();
        copy.hookScale = 3f;
        copy.hookColor.g = 1f;
        Assert.Equal((2f, 0f, HookData.HookType.Golden), (hook.hookScale, hook.hookColor.g, copy.hookType));
    }
}
