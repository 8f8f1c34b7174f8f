/*
 * Drives the switch between town and sea, peeking, music, speech and conversations through host
 * commands and timed waits. The switcher manager holds the Town or Water state and raises an event
 * on each transition. The tests check that peeking, the HatersVolume mixer parameter, music
 * volumes and the legibility of hater lines each change with that state. Conversations keep a
 * playCount, which the tests read to tell whether and when one ran. Most wait lengths are chosen
 * to fall just before or just after a delay or threshold.
 */
using UnityEngine;
using Xunit;
using States = TownWaterSwitcherManager.States;

public class TownSeaStoryTests : GameTest
{
    static TownWaterSwitcherManager manager => TownWaterSwitcherManager.instance;

    /// <summary>
    /// The bool result is ignored, so a parameter that was never set reads as 0.
    /// </summary>
    static float HatersVolume()
    {
        Scenes.mixer.GetFloat("HatersVolume", out var value);
        return value;
    }

    [Fact]
    public void SettingOffSwitchesTheStateAndWhatShows()
    {
        // The counters show that each transition event fires once per real switch. A second ToSea
        // click while already at sea raises nothing.
        int toSea = 0, toTown = 0;
        manager.OnStartTransitionToSea.AddListener(() => toSea++);
        manager.OnStartTransitionToTown.AddListener(() => toTown++);
        Assert.True(Obj("Town").activeSelf);
        Assert.False(Obj("Sea").activeSelf);

        Do("click ToSeaButton");
        Assert.Equal((States.Water, 1, 0), (manager.state, toSea, toTown));
        Assert.False(Obj("Town").activeSelf);
        Assert.True(Obj("Sea").activeSelf);
        Do("click ToSeaButton");
        Assert.Equal(1, toSea);

        Do("click ToTownButton");
        Assert.Equal((States.Town, 1, 1), (manager.state, toSea, toTown));
        Assert.True(Obj("Town").activeSelf);
        Assert.False(Obj("Sea").activeSelf);
    }

    [Fact]
    public void PeekingAtSeaFollowsTheMouseButtonAndSwallowsTheClickThatEndsIt()
    {
        // In town, holding the mouse does not peek. Peeking stays 0 while HatersVolume is 1.
        Do("hold Mouse0");
        Wait(0.5f);
        Assert.Equal((0f, 1f), (manager.GetPeeking(), HatersVolume()));
        Do("release Mouse0");

        Do("click ToSeaButton");
        // At sea the haters start muted. After 0.5 s of holding, peeking is about halfway and the
        // mixer follows it. By 1.5 s peeking is capped at 1.
        Assert.Equal(0f, HatersVolume());
        Do("hold Mouse0");
        Wait(0.5f);
        Assert.InRange(manager.GetPeeking(), 0.45f, 0.55f);
        Assert.Equal(manager.GetPeeking(), HatersVolume(), 3);
        Wait(1f);
        Assert.Equal(1f, manager.GetPeeking());
        // Releasing drops both values to 0 at once.
        Do("release Mouse0");
        Assert.Equal((0f, 0f), (manager.GetPeeking(), HatersVolume()));

        // The click that ends a peek is swallowed. The first Hero click after release leaves
        // fishing Idle, and only the second one casts.
        Do("click Hero");
        Assert.Equal(FishingReelingControls.FishingState.Idle, fishing.state);
        Do("click Hero");
        Assert.Equal(FishingReelingControls.FishingState.Fish, fishing.state);
    }

    [Fact]
    public void AtSeaALineShowsAsDotsUntilThePeekReachesNineTenths()
    {
        var gull = Get<ChattingPerson>("HaterGull");
        Do("click ToSeaButton");
        // At sea a hater's line shows as dots until peeking passes 0.9. At the rate seen above,
        // 0.8 s of holding is still short, and 0.95 s is past the threshold.
        gull.SayMessage("Nice boat.", null, null);
        Wait(0.1f);
        Assert.Equal(". . .", Says("HaterGull"));
        Do("hold Mouse0");
        Wait(0.8f);
        Assert.Equal(". . .", Says("HaterGull"));
        Wait(0.15f);
        Assert.Equal("Nice boat.", Says("HaterGull"));
        Do("release Mouse0");

        Do("click ToTownButton");
        // In town the line shows as written.
        gull.SayMessage("Hi.", null, null);
        Wait(0.1f);
        Assert.Equal("Hi.", Says("HaterGull"));
    }

    [Fact]
    public void MusicCrossfadesSoATrackRisesOnlyOnceTheOthersAreSilent()
    {
        var town = Get<AudioSource>("TownMusic");
        var fish = Get<AudioSource>("FishingMusic");
        var peek = Get<AudioSource>("PeekingMusic");
        // After 1.1 s the town music is at full volume.
        Wait(1.1f);
        Assert.Equal(1f, town.volume);

        // Setting off fades the town music out over about a second. Fishing music stays at 0 until
        // the town track is silent, and then it rises.
        Do("click ToSeaButton");
        Wait(0.5f);
        Assert.InRange(town.volume, 0.4f, 0.6f);
        Assert.Equal(0f, fish.volume);
        Wait(1f);
        Assert.InRange(town.volume, 0f, 0.01f);
        Assert.InRange(fish.volume, 0.3f, 0.6f);

        // Three seconds of peeking silences the fishing music and brings the peeking music to 1.
        Do("hold Mouse0");
        Wait(3f);
        Assert.InRange(fish.volume, 0f, 0.01f);
        Assert.Equal(1f, peek.volume);
    }

    [Fact]
    public void ASpokenLineShowsForItsDurationAndANewLineReplacesIt()
    {
        var keeper = Get<ChattingPerson>("FishShopkeeper");
        var voice = Get<AudioSource>("FishShopkeeperSpeech");
        var clip = AudioClip.Create("hello", 44100, 1, 44100, false);
        // A line with a clip puts that clip on the speaker's speech source and plays it.
        keeper.SayMessage("Hello.", clip, null, duration: 1f);
        Wait(0.1f);
        Assert.Equal("Hello.", Says("FishShopkeeper"));
        Assert.Same(clip, voice.clip);
        Assert.True(voice.isPlaying);

        Wait(0.6f);
        // A new line replaces "Hello." before its 1 s duration ends. Without a duration, "Bye."
        // still shows 0.5 s later and is cleared by 3.1 s.
        keeper.SayMessage("Bye.", null, null);
        Wait(0.5f);
        Assert.Equal("Bye.", Says("FishShopkeeper"));
        Wait(2.6f);
        Assert.Equal("", Says("FishShopkeeper"));

        // Setting off clears a line that has not appeared yet.
        keeper.SayMessage("Wait!", null, null);
        Do("click ToSeaButton");
        Assert.Equal("", Says("FishShopkeeper"));
    }

    [Fact]
    public void AConversationSaysItsItemsInOrderAndTheSkipKeyCutsAWait()
    {
        var convo = Get<Conversation>("GullWelcome");
        // PlayConvo counts the play at once, but the first line waits for its pre-delay: it is
        // empty at 0.4 s and shown by 0.6 s.
        BacktalkingStoryManager.instance.PlayConvo(convo);
        Assert.Equal(1, convo.playCount);
        Wait(0.4f);
        Assert.Equal("", Says("HaterGull"));
        Wait(0.2f);
        Assert.Equal("Oh look, he's back.", Says("HaterGull"));
        // Its post-delay and clip, then the hero's pre-delay: 2.5 seconds.
        Wait(1.6f);
        Assert.Equal("", Says("Hero"));
        Wait(0.6f);
        Assert.Equal("Hello to you too.", Says("Hero"));
        // The reply leaves the hero's x scale negative.
        Assert.True(Obj("Hero").transform.localScale.x < 0f);

        Wait(3f);
        BacktalkingStoryManager.instance.PlayConvo(convo);
        Assert.Equal(2, convo.playCount);
        // The replay counts again. Space cuts the pre-delay, so the first line shows within 0.1 s
        // instead of 0.5 s.
        Do("press Space");
        Wait(0.1f);
        Assert.Equal("Oh look, he's back.", Says("HaterGull"));
    }

    [Fact]
    public void SeaArrivalPlaysEachTimeItsObjectIsEnabled()
    {
        // Each enable of SeaArrival's object plays it, so each trip to sea adds one play.
        var convo = Get<Conversation>("SeaArrival");
        Assert.Equal(0, convo.playCount);
        Do("click ToSeaButton");
        Assert.Equal(1, convo.playCount);
        Wait(0.6f);
        Assert.Equal("Ah, the open sea.", Says("Hero"));
        Do("click ToTownButton");
        Do("click ToSeaButton");
        Assert.Equal(2, convo.playCount);
    }

    [Fact]
    public void BackInTownPlaysTheHighestPriorityConversationAndDropsOneShots()
    {
        var welcome = Get<Conversation>("GullWelcome");
        var grumble = Get<Conversation>("CrabGrumble");
        var back = Get<StoryOnBackInTown>("BackInTown");
        Do("click ToSeaButton");
        Do("click ToTownButton");
        // Back in town the chosen conversation starts after about 2 s: it has not played at 1.9 s
        // and has by 2.1 s. GullWelcome then leaves randomConvo, so the next return plays
        // CrabGrumble, which stays listed.
        Wait(1.9f);
        Assert.Equal(0, welcome.playCount);
        Wait(0.2f);
        Assert.Equal(1, welcome.playCount);
        Assert.DoesNotContain(welcome, back.randomConvo);

        Do("click ToSeaButton");
        Do("click ToTownButton");
        Wait(2.1f);
        Assert.Equal((1, 1), (welcome.playCount, grumble.playCount));
        Assert.Contains(grumble, back.randomConvo);
    }

    [Fact]
    public void AtSeaTheHatersTalkByPriorityOnceTheirConditionsAreMet()
    {
        var smell = Get<Conversation>("HateSmell");
        var boat = Get<Conversation>("HateBoat");
        var still = Get<Conversation>("HateStill");
        // The haters say nothing in town.
        Wait(3.1f);
        Assert.Equal(0, smell.playCount);

        Do("click ToSeaButton");
        // At sea HateSmell plays by 3.1 s and is not kept in hates. HateBoat plays by 11.3 s while
        // HateStill has not, and HateStill plays by 17.3 s and stays in hates.
        Wait(3.1f);
        Assert.Equal((1, 0), (smell.playCount, boat.playCount));
        Assert.DoesNotContain(smell, PeekHateManager.instance.hates);
        Wait(8.2f);
        Assert.Equal((1, 0), (boat.playCount, still.playCount));
        Wait(6f);
        Assert.Equal(1, still.playCount);
        Assert.Contains(still, PeekHateManager.instance.hates);
    }
}
