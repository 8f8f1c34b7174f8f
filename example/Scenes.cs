// The host's part: the two scenes of the game built in code, wired as the editor would have them.
// Art and sound are blank placeholders (empty sprites, silent clips of a set length).
using System.Collections.Generic;
using Shapes;
using TMPro;
using ToyBoxHHH;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using States = TownWaterSwitcherManager.States;
using Id = FishCharacterID;

public static class Scenes
{
    /// <summary>
    /// These names are both the keys in scenesInBuild and the names of the scene root objects.
    /// </summary>
    public const string Intro = "Intro", Game = "Game";
    /// <summary>
    /// Kept static so Show can read HatersVolume. It is null until BuildGame runs.
    /// </summary>
    public static AudioMixer mixer;
    /// <summary>
    /// Speaker adds every character to this manager, so it must be assigned before the first
    /// Speaker call.
    /// </summary>
    static BacktalkingStoryManager story;

    public static void Register()
    {
        SceneManager.scenesInBuild[Intro] = BuildIntro;
        SceneManager.scenesInBuild[Game] = BuildGame;
    }

    /// <summary>
    /// Without a parent, the local position is the world position; z is always 0.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static void BuildIntro()
    {
        var scene = Obj(Intro, null);
        // The root stays inactive until sceneToLoad is set, so LoadNextScene has it from the
        // moment it is enabled.
        scene.SetActive(false);
        scene.AddComponent<LoadNextScene>().sceneToLoad = new SceneReference { sceneName = Game };
        scene.SetActive(true);
    }

    static void BuildGame()
    {
        // Wired while inactive, then activated: Awake and OnEnable run once everything is set.
        var scene = Obj(Game, null);
        scene.SetActive(false);
        var prefabs = Obj("Prefabs", scene);
        // Templates stay under an inactive parent, so they neither show nor run even after the
        // scene root is activated.
        prefabs.SetActive(false);
        Obj("Main Camera", scene).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        var managers = Obj("Managers", scene);
        var switcher = managers.AddComponent<TownWaterSwitcherManager>();
        managers.AddComponent<InteractionManager>();
        // Ten coins pay for the BetterHook at 10 but not the GoldenHook at 30.
        managers.AddComponent<MoneyManager>().money = 10;
        story = managers.AddComponent<BacktalkingStoryManager>();
        var peekHate = managers.AddComponent<PeekHateManager>();
        // The same mixer object goes to HatersVolumeMuffling and is read by Show.
        mixer = new AudioMixer { name = "Mixer" };
        managers.AddComponent<HatersVolumeMuffling>().mixerRef = mixer;

        var music = Obj("Music", managers).AddComponent<MusicManager>();
        // Each music is a child holding a silent 60-second clip at volume 0; all three are also
        // collected in musics.
        music.townMusic = Sound("TownMusic", music.gameObject, 60f, 0f);
        music.fishingMusic = Sound("FishingMusic", music.gameObject, 60f, 0f);
        music.peekingMusic = Sound("PeekingMusic", music.gameObject, 60f, 0f);
        music.musics = new List<SmartSound> { music.townMusic, music.fishingMusic, music.peekingMusic };

        var town = Obj("Town", scene);
        var sea = Obj("Sea", scene);
        // Sea starts inactive and Town active. Each VisibleTownWaterSwitch pairs one state with
        // the object it toggles.
        sea.SetActive(false);
        var townView = managers.AddComponent<VisibleTownWaterSwitch>();
        townView.visibilityState = States.Town;
        townView.toggleVisibility.Add(town);
        var seaView = managers.AddComponent<VisibleTownWaterSwitch>();
        seaView.visibilityState = States.Water;
        seaView.toggleVisibility.Add(sea);
        Obj("ToSeaButton", town, 10).AddComponent<Button>().onClick.AddListener(switcher.StartTransitionToSea);
        Obj("ToTownButton", sea, -10).AddComponent<Button>().onClick.AddListener(switcher.StartTransitionToTown);

        // The hero: the hero itself is the fishing button.
        var hero = Obj("Hero", scene);
        hero.AddComponent<Button>();
        hero.AddComponent<Animator>();
        hero.AddComponent<AnimatorRef>();
        var heroAnim = hero.AddComponent<CharacterAnimatorController>();
        heroAnim.pipeRef = Obj("Pipe", hero, 0.2f, 1.2f).AddComponent<ParticleSystem>();
        var heroWalk = hero.AddComponent<FishingCharacterController2D>();
        var fishing = hero.AddComponent<FishingReelingControls>();
        hero.AddComponent<AudioSource>().volume = 0f;
        hero.AddComponent<SmartSound>();
        hero.AddComponent<PlayerSounds>();
        // Registers the hero as FishCharacterID.Hero, with its speech bubble two units above it.
        fishing.heroChatting = Speaker(hero, Id.Hero, heroWalk);
        fishing.heroChatting.useDotsWhenNotPeeking = false;
        fishing.toSayWhenCatchingFish = new List<DialogueItemSO> { Line(Id.Hero, "Got one!"), Line(Id.Hero, "Look at this beauty!") };
        fishing.toSayWhenNotCatchingFish = new List<DialogueItemSO> { Line(Id.Hero, "Nothing..."), Line(Id.Hero, "Not even a boot.") };
        var angry = Obj("AngryPs", hero, 0, 1.5f);
        angry.AddComponent<AngryPs>();
        angry.AddComponent<ParticleSystem>();

        var rope = Obj("Rope", hero);
        rope.AddComponent<Polyline>();
        var ropeSim = rope.AddComponent<FishingRopeSim>();
        // RodTip and RopeEnd are local to Rope, which sits at the hero's origin, so the line runs
        // from (0.5, 1.5) to (1, 0.5) relative to the hero.
        ropeSim.start = Obj("RodTip", rope, 0.5f, 1.5f).transform;
        var ropeEnd = Obj("RopeEnd", rope, 1f, 0.5f);
        ropeSim.end = ropeEnd.transform;
        ropeSim.followMouseTest = Obj("MouseFollower", rope).transform;
        ropeSim.lineShapeYThrow = AnimationCurve.Linear(0, 0, 1, 1);
        // The rest curve dips to -0.2 at 0.6 of the length, while the pulling curve rises to 0.8
        // halfway.
        ropeSim.lineShapeYRest = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, -0.2f), new Keyframe(1, 1));
        ropeSim.lineShapeYFishIsPulling = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.8f), new Keyframe(1, 1));
        // HookParent is a child of RopeEnd, so anything parented to it moves with the rope's end.
        fishing.hookParentOfFish = Obj("HookParent", ropeEnd).transform;
        var hookManager = hero.AddComponent<PlayerHookManager>();
        hookManager.hookRenderer = Obj("Hook", ropeEnd).AddComponent<SpriteRenderer>();

        // SetLayoutBoat parents fish to this Boat at multiples of boatLayoutSpacing: the third
        // fish (i = 2) sits at local (1, 0, 0).
        Obj("Boat", scene, 0, -0.5f).AddComponent<InventoryGui>();
        var ocean = Obj("Ocean", scene, 3, -2);
        ocean.AddComponent<OceanWithCrap>();
        var population = ocean.AddComponent<OceanPopulationControl>();
        population.fishSpawnParent = ocean.transform;
        // Fish templates live under the inactive Prefabs object. GetFishPrice returns these prices
        // unchanged: 3, 5 and 20.
        population.basicFishes.Add(Fish("Herring", 3, prefabs));
        population.basicFishes.Add(Fish("Cod", 5, prefabs));
        population.rareFishes.Add(Fish("Goldfish", 20, prefabs));

        // The fish shop: its button walks the hero there and opens the shop.
        var fishShop = Obj("FishShop", town, -4);
        fishShop.AddComponent<Button>();
        var shopFish = fishShop.AddComponent<Shop_Fish>();
        // Place finds the Button added above and does not add a second one.
        shopFish.buttonToBringPlayerHere = Place(fishShop, heroWalk);
        var fishUI = Obj("FishShopUI", fishShop);
        shopFish.shopUI = fishUI;
        shopFish.exitShopButton = Obj("FishShopExit", fishUI).AddComponent<Button>();
        shopFish.moneyDisplay = Obj("FishShopMoney", fishUI).AddComponent<Text>();
        shopFish.noFishUI = Label("NoFishToSell", fishUI, "No fish to sell. Go catch some!").gameObject;
        // One Transform serves as both the list of fish UI and the parent for spawned sell rows.
        shopFish.fishUIList = shopFish.sellFishItemSpawnParent = Obj("SellList", fishUI).transform;
        // The sell row template begins with empty labels; prefix "Sell " goes in front of the item
        // name.
        var row = Obj("SellRow", prefabs);
        row.AddComponent<Button>();
        var rowUI = row.AddComponent<FishShopItemUI>();
        rowUI.prefix = "Sell ";
        rowUI.itemNameUI = Label("RowName", row, "");
        rowUI.priceUI = Label("RowPrice", row, "");
        rowUI.itemImage = Obj("RowImage", row).AddComponent<Image>();
        rowUI.whereToPutItem = Obj("RowSlot", row).transform;
        shopFish.sellFishItemPrefab = row;
        shopFish.shopkeeperSayThing = Shopkeeper("FishShopkeeper", fishShop, Id.FishShopkeeper,
            Line(Id.FishShopkeeper, "Fresh fish? I'll take it."), Line(Id.FishShopkeeper, "Show me what you caught."));

        var hookShop = Obj("HookShop", town, 4);
        hookShop.AddComponent<Button>();
        var shopHook = hookShop.AddComponent<Shop_Hook>();
        shopHook.buttonToBringPlayerHere = Place(hookShop, heroWalk);
        shopHook.playerHookManager = hookManager;
        var hookUI = Obj("HookShopUI", hookShop);
        shopHook.shopUI = hookUI;
        shopHook.exitShopButton = Obj("HookShopExit", hookUI).AddComponent<Button>();
        shopHook.moneyDisplay = Obj("HookShopMoney", hookUI).AddComponent<Text>();
        HookItem("BetterHook", hookUI, "Better hook", 10, new Color(0.2f, 0.4f, 1f), HookData.HookType.Better, 1.5f);
        HookItem("GoldenHook", hookUI, "Golden hook", 30, new Color(1f, 0.85f, 0f), HookData.HookType.Golden, 2f);
        // The two hook items are built under HookShopUI before GetFromChildren is called.
        shopHook.GetFromChildren();
        shopHook.shopkeeperSayThing = Shopkeeper("HookShopkeeper", hookShop, Id.HookShopkeeper,
            Line(Id.HookShopkeeper, "Hooks! Shiny hooks!"), Line(Id.HookShopkeeper, "A better hook, a better catch."));

        // Pier and Square have no other role than walk targets; Place gives each a Button.
        Place(Obj("Pier", town, 8), heroWalk);
        Place(Obj("Square", town, -8), heroWalk);
        var sign = Obj("Sign", town, 0, 3);
        sign.AddComponent<TextMesh>().text = "Harbour";
        sign.AddComponent<TextFade>()._alpha = 1f;

        var water = Obj("NiceWater", sea, 0, -1).AddComponent<NiceWater>();
        // The wave template is kept inactive under Prefabs.
        var wave = Obj("Wave", prefabs).AddComponent<WobbleAnim>();
        wave.pos = new Vector3(0.2f, 0.1f, 0f);
        wave.posSpeed = new Vector3(1f, 1f, 0f);
        wave.rot = new Vector3(0f, 0f, 5f);
        wave.rotSpeed = new Vector3(0f, 0f, 2f);
        water.wavePrefab = wave.gameObject;
        water.waveSpawnParent = water.transform;
        water.waveCount = 10;
        // SpawnSomeWaves runs while the scene root is still inactive.
        water.SpawnSomeWaves();

        // The haters are placed directly under the scene root, outside Town and Sea, so the view
        // switches never hide them.
        Hater("HaterGull", scene, -6, Id.HaterGull);
        Hater("HaterCrab", scene, 6, Id.HaterCrab);

        // The story.
        var stories = Obj("Story", scene);
        var arrival = Obj("SeaArrival", sea);
        // SeaArrival is a child of Sea, so it is enabled and disabled together with Sea.
        arrival.AddComponent<StoryOnEnable>().convo = Convo(arrival, 0, false, Say(Id.Hero, "Ah, the open sea."));
        var backInTown = Obj("BackInTown", stories).AddComponent<StoryOnBackInTown>();
        // GullWelcome has priority 1 and plays once; CrabGrumble has priority 0 and can repeat.
        backInTown.randomConvo.Add(Convo(Obj("GullWelcome", backInTown.gameObject), 1, true,
            Say(Id.HaterGull, "Oh look, he's back.", Id.Hero), Say(Id.Hero, "Hello to you too.", Id.HaterGull)));
        backInTown.randomConvo.Add(Convo(Obj("CrabGrumble", backInTown.gameObject), 0, false,
            Say(Id.HaterCrab, "Him again.", Id.Hero)));
        // Among the hates, PeekHateManager plays the highest-priority one whose conditions hold.
        // It drops HateSmell and HateBoat once they have played, while HateStill (priority 0, not
        // one-shot) is never removed.
        var smell = Convo(Obj("HateSmell", stories), 1, true,
            Say(Id.HaterGull, "He smells like old bait.", Id.HaterCrab), Say(Id.HaterCrab, "Always has.", Id.HaterGull));
        var boatHate = Convo(Obj("HateBoat", stories), 5, true, Say(Id.HaterGull, "And that boat is a bathtub.", Id.HaterCrab));
        boatHate.requirePlayedConvos.Add(smell);
        var still = Convo(Obj("HateStill", stories), 0, false, Say(Id.HaterCrab, "Look at him, still fishing.", Id.HaterGull));
        peekHate.hates.AddRange(new[] { smell, boatHate, still });
        // HateHook goes only into the buy-hook trigger's list, not into the peek hates.
        hookShop.AddComponent<StoryTrigger_BuyHook>().unlockStoriesOnBuyHook.Add(
            Convo(Obj("HateHook", stories), 3, true, Say(Id.HaterGull, "He bought a shiny hook. Won't help him.", Id.HaterCrab)));

        scene.SetActive(true);
    }

    static SmartSound Sound(string name, GameObject parent, float clipSeconds, float volume)
    {
        var go = Obj(name, parent);
        go.AddComponent<AudioSource>().volume = volume;
        var sound = go.AddComponent<SmartSound>();
        sound.clips.Add(Clip(name, clipSeconds));
        return sound;
    }

    /// <summary>
    /// Silent mono clip at 44,100 Hz: 60 seconds give 2,646,000 samples and 1 second gives 44,100.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static ChattingPerson Speaker(GameObject who, Id id, FishingCharacterController2D walker)
    {
        var speech = Obj(who.name + "Speech", who, 0, 2);
        var chat = who.AddComponent<ChattingPerson>();
        // The text and its background share one speech child, and CopySizeOfText is pointed at
        // that same text.
        chat.text = speech.AddComponent<TextMeshProUGUI>();
        chat.bgImg = speech.AddComponent<CopySizeOfText>();
        chat.bgImg.text = chat.text;
        speech.AddComponent<AudioSource>();
        chat.sound = speech.AddComponent<SmartSound>();
        chat.characterRef = walker;
        // GetCharacter returns the first entry with an id, so if an id is registered twice, the
        // later speaker is never found.
        story.characters.Add(new BacktalkingStoryManager.Character { id = id, chattingPerson = chat });
        return chat;
    }

    static DialogueItemSO Line(Id who, string text, Id facing = Id.None)
        => new DialogueItemSO { name = text, text = text, audio = Clip(text, 1f), whoSaysIt = who, facingChar = facing };

    static DialogueItem Say(Id who, string text, Id facing = Id.None)
        => new DialogueItem { preDelay = 0.5f, dialogueItemSO = Line(who, text, facing), postDelay = 0.5f };

    static Conversation Convo(GameObject go, int priority, bool onlyOnce, params DialogueItem[] items)
    {
        var convo = go.AddComponent<Conversation>();
        convo.priority = priority;
        convo.onlyPlayOnce = onlyOnce;
        // The items are copied into a new list.
        convo.dialogueItems = new List<DialogueItem>(items);
        return convo;
    }

    static ButtonToBringPlayerHere Place(GameObject place, FishingCharacterController2D player)
    {
        // ButtonToBringPlayerHere listens on its own object's Button, so one is added only when
        // missing.
        if (place.GetComponent<Button>() == null) place.AddComponent<Button>();
        var bring = place.AddComponent<ButtonToBringPlayerHere>();
        bring.player = player;
        return bring;
    }

    static ShopkeeperSayThing Shopkeeper(string name, GameObject shop, Id id, params DialogueItemSO[] greetings)
    {
        var keeper = Obj(name, shop, 0, 1);
        // Shopkeepers get a null walker because they never walk.
        Speaker(keeper, id, null);
        var say = keeper.AddComponent<ShopkeeperSayThing>();
        say.greetingsToShop.AddRange(greetings);
        return say;
    }

    static OceanFish Fish(string name, int price, GameObject prefabs)
    {
        var fish = Obj(name, prefabs).AddComponent<OceanFish>();
        fish.gameObject.AddComponent<SpriteRenderer>();
        fish.uiName = name;
        fish.price = price;
        fish.uiSprite = new Sprite { name = name + "Sprite" };
        return fish;
    }

    static void HookItem(string name, GameObject parent, string uiName, int price, Color color, HookData.HookType type, float scale)
    {
        var item = Obj(name, parent);
        item.AddComponent<Button>();
        var ui = item.AddComponent<HookShopItemUI>();
        ui.itemNameUI = Label(name + "Name", item, uiName);
        ui.priceUI = Label(name + "Price", item, price.ToString());
        ui.hookImg = Obj(name + "Image", item).AddComponent<Image>();
        ui.hookImg.color = color;
        ui.hookData = new HookData { hookType = type, hookScale = scale };
        // SetDataFromUI runs only after the labels, image and hookData are set.
        ui.SetDataFromUI();
    }

    static void Hater(string name, GameObject parent, float x, Id id)
    {
        var hater = Obj(name, parent, x);
        var walker = hater.AddComponent<FishingCharacterController2D>();
        hater.AddComponent<StateWander>();
        hater.AddComponent<PlantmanAI4>();
        Speaker(hater, id, walker);
    }
}
