// The engine's part: the two levels of the game, "Loader" and "Main", built out of blank
// placeholder objects as the scene files would hold them, with the inspector values and the
// cross-links set by hand. Every other unset object field gets a placeholder child.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The single product registered with Unibiller below and listed by ShopManager as
    /// non-consumable.
    /// </summary>
    public const string NoAdsProduct = "com.syrivex.and.finger_touch.iap.noads";

    /// <summary>
    /// Trap kinds in TrapsManager's numbering, with the part fields that can hit the cow. An
    /// empty list gives the kind a hitting Body child instead.
    /// </summary>
    static readonly KeyValuePair<Type, string[]>[] trapKinds =
    {
        Kind(typeof(Shark)),
        Kind(typeof(NemoTrap), "nemo"),
        Kind(typeof(Octopus)),
        Kind(typeof(SmallFish1), "fishGropu1", "fishGropu2"),
        Kind(typeof(Jellyfish), "jellyfish", "jellyfish2"),
        Kind(typeof(DoubleBlowfish), "blowfish"),
        Kind(typeof(SpikeFish)),
        Kind(typeof(SwordFish), "swordFish"),
        Kind(typeof(BlowFishTrap), "blowFish"),
        Kind(typeof(JellyfishRound), "bushAnim"),
        Kind(typeof(Bush), "bush"),
        Kind(typeof(Star), "star"),
        Kind(typeof(Turtle), "turtle"),
        Kind(typeof(Seahorse), "seahorse"),
        Kind(typeof(BigRotateTrap), "LeftSide", "RightSide"),
        Kind(typeof(StarsVert), "starFish")
    };

    /// <summary>
    /// Pairs a trap script type with the names of its fields that BuildTraps gives 0.8 by 0.8 box
    /// colliders; each named field must hold a Transform or a Transform array, or the cast there
    /// throws.
    /// </summary>
    static KeyValuePair<Type, string[]> Kind(Type type, params string[] hitting)
    {
        return new KeyValuePair<Type, string[]>(type, hitting);
    }

    public static void Register()
    {
        // Hands the two builders over by name; no object is made here.
        EngineHost.RegisterLevel("Loader", BuildLoader);
        EngineHost.RegisterLevel("Main", BuildMain);
        Unibiller.SetInventory(new PurchasableItem(NoAdsProduct, 0.99m, "USD"));
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        // Position is local, so x and y are offsets from the parent, and z is always 0;
        // deactivating right away is how windows start hidden.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Part<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component
    {
        return Make(name, parent, x, y, active).AddComponent<T>();
    }

    static TextMesh Text(string name, Transform parent, string text = "")
    {
        TextMesh mesh = Part<TextMesh>(name, parent);
        mesh.text = text;
        return mesh;
    }

    /// <summary>
    /// The object is named after its action; popup is the window tied to the action, its own window
    /// for the quitPopup buttons and the no-internet window for twitter and noAds.
    /// </summary>
    static ButtonsMgr Button(string action, Transform parent, SoundManager sm, GameObject popup = null)
    {
        GameObject go = Make(action, parent);
        ButtonsMgr button = go.AddComponent<ButtonsMgr>();
        button.action = action;
        button.SM = sm;
        button.popup = popup;
        return button;
    }

    /// <summary>
    /// Gives every unset engine-object field of the script (and each empty slot of such an array)
    /// a blank placeholder child named after the field. Array slots sit on a ring of the given
    /// radius, so parts don't start on top of each other.
    /// </summary>
    static void Fill(Component script, float ring = 1)
    {
        // Only public instance fields are visited, so private and static fields keep whatever they
        // hold.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // For an array field the element type decides, so a Transform[] is filled slot by
            // slot.
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (!IsEngineType(type))
            {
                continue;
            }
            if (field.FieldType.IsArray)
            {
                // Slots are filled in place and never resized, so the array must already exist
                // with its length set by the script.
                Array slots = (Array)field.GetValue(script);
                for (int i = 0; i < slots.Length; i++)
                {
                    if (slots.GetValue(i) == null)
                    {
                        // Slot i of n sits at angle 2πi/n: with 4 slots and ring 2 they land at
                        // (2,0), (0,2), (-2,0) and (0,-2) around the script's object.
                        double angle = 2 * Math.PI * i / slots.Length;
                        slots.SetValue(Placeholder(type, field.Name + i, script.transform, (float)Math.Cos(angle) * ring, (float)Math.Sin(angle) * ring), i);
                    }
                }
            }
            else if (field.GetValue(script) == null)
            {
                // A single field's placeholder goes at the script's own position.
                field.SetValue(script, Placeholder(type, field.Name, script.transform, 0, 0));
            }
        }
    }

    static bool IsEngineType(Type type)
    {
        // Game script types have no namespace, so fields such as a SoundManager reference never
        // get a placeholder and stay null unless set by hand.
        return type == typeof(GameObject) || type == typeof(Texture) || (typeof(Component).IsAssignableFrom(type) && type.Namespace == "UnityEngine");
    }

    static object Placeholder(Type type, string name, Transform parent, float x, float y)
    {
        // A texture needs no scene object, so it is made bare and only named.
        if (type == typeof(Texture))
        {
            Texture texture = new Texture();
            texture.name = name;
            return texture;
        }
        GameObject go = Make(name, parent, x, y);
        if (type == typeof(GameObject) || type == typeof(Transform))
        {
            // Plain objects come with a SpriteRenderer and an Animator; a Transform field gets the
            // new object's transform.
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            return type == typeof(GameObject) ? (object)go : go.transform;
        }
        // Any other engine component is added as itself, e.g. a TextMesh field gets a TextMesh on
        // a child named after the field.
        return go.AddComponent(type);
    }

    static GameObject Prefab(GameObject go)
    {
        // Returns the same object so the call fits inline in an assignment.
        EngineHost.KeepAsPrefab(go);
        return go;
    }

    // ------------------------------------------------------------------ level 0

    static void BuildLoader()
    {
        Loader loader = Part<Loader>("Loader", null);
        // The loading text sits under the loading window, so Watch reports it while that window is
        // open.
        loader.loadingScreen = Make("LoadingWindow", loader.transform);
        loader.loadingText = Text("LoadingText", loader.loadingScreen.transform);

        AdManager adManager = Part<AdManager>("AdManager", null);
        adManager.interstitialAdUnitId = "example-interstitial";
        Part<AdController>("AdController", null);

        SoundManager sound = Part<SoundManager>("SoundManager", null);
        sound.musicVol = 0.6f;
        sound.distanceLineSoundVol = 1f;
        sound.recordSoundVol = 1f;
        sound.bubblesStartSoundVol = 1f;
        sound.dieSoundVol = 1f;
        sound.waterloopVol = 1f;
        Fill(sound);

        Part<Achievements>("Achievements", null);
        AchievementPopup popups = Part<AchievementPopup>("AchievementPopup", null);
        for (int i = 0; i < popups.popups.Length; i++)
        {
            // One hidden popup per AchievID in index order, 6 units up; the "Popup " name is what
            // makes Watch and Show count it as a window.
            popups.popups[i] = Make("Popup " + (AchievID)i, popups.transform, 0, 6, false);
        }

        Part<UnityAnalyticsIntegration>("UnityAnalytics", null);
        MatSDK mat = Part<MatSDK>("MatSDK", null);
        mat.MAT_ADVERTISER_ID = "example-advertiser";
        mat.MAT_CONVERSION_KEY = "example-key";
        mat.MAT_PACKAGE_NAME = "com.syrivex.and.finger_touch";

        DeathPointsManager deathPoints = Part<DeathPointsManager>("DeathPointsManager", null);
        deathPoints.deathPoint = Prefab(Make("DeathPoint", null));

        // The quit popup reads Escape before the windows that close on it, so it sees them open.
        QuitPopup quit = Part<QuitPopup>("QuitPopup", null);
        // Windows start inactive under their script's object, apart from NoInternetWindow, which
        // starts at the root and is moved under NoInternetPopup further down.
        quit.popup = Make("QuitWindow", quit.transform, 0, 0, false);
        Button("exit", quit.popup.transform, sound);
        Button("quitPopup", quit.popup.transform, sound, quit.popup);

        UI ui = Part<UI>("UI", null);
        ui.startText = Text("StartText", ui.transform, "TOUCH THE COW").gameObject;
        ui.pausePopup = Make("PauseWindow", ui.transform, 0, 0, false);
        ui.pauseText = Text("PauseText", ui.pausePopup.transform);
        // Made before its popup script because the twitter and noAds buttons below need it as
        // their popup.
        GameObject noInternet = Make("NoInternetWindow", null, 0, 0, false);
        GameObject thanks = Make("TwitterThanksWindow", ui.transform, 0, 0, false);
        Button("quitPopup", thanks.transform, sound, thanks);

        ui.UIStart = Make("UIStart", ui.transform);
        Transform buttons = ui.UIStart.transform;
        Button("ranking", buttons, sound);
        Button("achievements", buttons, sound);
        // Twitter also holds the thanks window, whose own button closes it.
        ButtonsMgr twitter = Button("twitter", buttons, sound, noInternet);
        twitter.thanksPopup = thanks;
        ButtonsMgr noAds = Button("noAds", buttons, sound, noInternet);
        noAds.text = Text("NoAdsText", noAds.transform, "NO ADS");
        noAds.tick = Make("NoAdsTick", noAds.transform, 0, 0, false);
        // Both sound icons start active as children of the button.
        ButtonsMgr mute = Button("sound", buttons, sound);
        mute.sound = Make("SoundOn", mute.transform);
        mute.noSound = Make("SoundOff", mute.transform);

        // Built before Fill, so achievementsWindow is already set and Fill only gives placeholders
        // to UI's other unset engine fields.
        ui.achievementsWindow = BuildAchievementsWindow(ui, sound);
        Fill(ui);

        NoInternetPopup offline = Part<NoInternetPopup>("NoInternetPopup", null);
        noInternet.transform.parent = offline.transform;
        offline.popup = noInternet;
        // The text and close button go straight under the window, so Watch reports the text
        // whenever it opens.
        Text("NoInternetText", noInternet.transform, "NO INTERNET CONNECTION");
        Button("quitPopup", noInternet.transform, sound, noInternet);

        TwitterWaitingPopup waiting = Part<TwitterWaitingPopup>("TwitterWaitingPopup", null);
        waiting.popup = Make("TwitterWaitingWindow", waiting.transform, 0, 0, false);
        waiting.text = Text("TwitterWaitingText", waiting.popup.transform);

        TwitterFailPopup failed = Part<TwitterFailPopup>("TwitterFailPopup", null);
        failed.popup = Make("TwitterFailWindow", failed.transform, 0, 0, false);
        failed.popupWaiting = waiting.popup;

        // QuitPopup is linked last because it needs every window that Escape may close, the
        // loading screen included, to exist already.
        quit.achievements = ui.achievementsWindow;
        quit.noInternetPopup = noInternet;
        quit.loadingScreeen = loader.loadingScreen;
        quit.twitterWaiting = waiting.popup;
        quit.twitterFailed = failed.popup;

        ShopManager shop = Part<ShopManager>("ShopManager", null);
        shop.noAddsButtons = noAds;
        shop.nonConsumableItems = new List<string> { NoAdsProduct };
    }

    static GameObject BuildAchievementsWindow(UI ui, SoundManager sound)
    {
        // Widgets are laid out top-down, each 2 units below the last, starting at y 0.
        GameObject window = Make("AchievementsWindow", ui.transform, 0, 0, false);
        Swipe swipe = Part<Swipe>("AchievementsPanel", window.transform);
        swipe.achievementsPopup = window;
        Transform panel = swipe.transform;
        float y = 0;
        // Each type numbers its own widgets from achNum 0: the 5+6+2+2+2+3 widgets take y 0 down
        // to -38, leaving y at -40, the four distance widgets take -40 to -46, and the statistics
        // sit at -48.
        y = Widgets<AchPlayXGames>(panel, 5, y);
        y = Widgets<AchTotalMeters>(panel, 6, y);
        y = Widgets<AchDontMove>(panel, 2, y);
        y = Widgets<AchLeftEdge>(panel, 2, y);
        y = Widgets<AchRightEge>(panel, 2, y);
        y = Widgets<AchDieOn>(panel, 3, y);
        for (int i = 0; i < 4; i++, y -= 2)
        {
            AchDistance widget = Part<AchDistance>("AchDistance" + i, panel, 0, y);
            widget.achNum = i;
            Fill(widget);
            // Fill puts every placeholder directly under the widget, so the amount text is moved
            // under the amount object afterwards.
            widget.amountText.transform.parent = widget.amount.transform;
        }
        AchievementStatistics statistics = Part<AchievementStatistics>("AchievementStatistics", panel, 0, y);
        Fill(statistics);
        Button("achievementsClose", window.transform, sound);
        return window;
    }

    static float Widgets<T>(Transform panel, int count, float y) where T : MonoBehaviour
    {
        for (int i = 0; i < count; i++, y -= 2)
        {
            T widget = Part<T>(typeof(T).Name + i, panel, 0, y);
            // Each widget type needs a public field named achNum, set by reflection because T only
            // promises a MonoBehaviour.
            typeof(T).GetField("achNum").SetValue(widget, i);
            Fill(widget);
        }
        return y;
    }

    // ------------------------------------------------------------------ level 1

    static void BuildMain()
    {
        GameController gc = Part<GameController>("GameController", null);
        // StartPoint at y -4 is the parent of the distance and record lines below, so their y
        // values are relative to it.
        gc.startPoint = Make("StartPoint", null, 0, -4).transform;
        for (int i = 0; i < gc.track.Length; i++)
        {
            // The track array's length comes from GameController; pieces are stacked 10 apart from
            // y 0 upward.
            gc.track[i] = Part<SpriteRenderer>("Track" + i, null, 0, i * 10).transform;
        }

        GameObject cow = Make("Cow", null, 0, -4);
        // The cow's collider is what meets the edge colliders and the trap parts' colliders.
        cow.AddComponent<BoxCollider2D>();
        Drag drag = cow.AddComponent<Drag>();
        drag.player = Make("CowSprite", cow.transform);
        drag.player.AddComponent<Animator>();
        // The bottom bubbles sit at the root below the screen, not under the cow, so they stay
        // where they are as the cow moves.
        drag.bubbleParticleBot = new GameObject[] { Make("BubblesBot0", null, -2, -8, false), Make("BubblesBot1", null, 2, -8, false) };
        drag.bubbleParticlePlayer = Make("BubblesPlayer", cow.transform, 0, 0, false);
        drag.bubbleParticlePlayer.AddComponent<ParticleSystem>();
        drag.bubbleParticleChoke = Make("BubblesChoke", cow.transform, 0, 0, false);
        drag.ring = Make("Ring", cow.transform, 0, 0, false);
        gc.player = cow;

        MissionEnd end = Part<MissionEnd>("MissionEndWindow", null);
        Fill(end);
        // Filled first so the bubble placeholder exists to be hidden before the window is kept as
        // a prefab; Fill(gc) comes after, when both window fields are set.
        end.bubble.SetActive(false);
        gc.missionEndWindow = Prefab(end.gameObject);
        MissionEndNewRecord record = Part<MissionEndNewRecord>("NewRecordWindow", null);
        Fill(record);
        record.bubble.SetActive(false);
        gc.missionEndNewRecordWindow = Prefab(record.gameObject);
        Fill(gc);

        Fill(Part<TrackMove>("TrackMove", null));
        BuildTraps(gc.startPoint);

        DistanceText distanceText = Part<DistanceText>("DistanceText", null, 0, 7);
        for (int i = 0; i < 2; i++)
        {
            distanceText.distanceText[i] = Text("Distance" + i, distanceText.transform);
            distanceText.distanceText[i].gameObject.SetActive(false);
        }

        // As children of StartPoint, DistanceLine ends up at world y 46 and the record, session,
        // previous and average lines at -104.
        DistanceLine distanceLine = Part<DistanceLine>("DistanceLine", gc.startPoint, 0, 50);
        distanceLine.distanceText = Text("DistanceLineText", distanceLine.transform, "100");
        distanceLine.particleD = Make("ParticleD", distanceLine.transform, 0, 0, false);
        distanceLine.particleU = Make("ParticleU", distanceLine.transform, 0, 0, false);

        RecordLine recordLine = Part<RecordLine>("RecordLine", gc.startPoint, 0, -100);
        recordLine.text = Text("RecordLineText", recordLine.transform);
        Fill(recordLine);
        Part<SessionLine>("SessionLine", gc.startPoint, 0, -100);
        Part<PreviousLine>("PreviousLine", gc.startPoint, 0, -100);
        Part<AverageLine>("AverageLine", gc.startPoint, 0, -100);

        GameObject edgeL = Make("EdgeL", null, -5.5f, 0);
        // The tags tell the two edges apart; each collider is 1 wide and 16 tall, so the inner
        // faces are at x -5 and 5.
        edgeL.tag = "EdgeL";
        edgeL.AddComponent<BoxCollider2D>().size = new Vector2(1, 16);
        GameObject edgeR = Make("EdgeR", null, 5.5f, 0);
        edgeR.tag = "EdgeR";
        edgeR.AddComponent<BoxCollider2D>().size = new Vector2(1, 16);

        Fill(Part<StartRingsMove>("StartRings", null, 0, -4));
        Part<RenderQueue>("Foam", null, 0, -8).gameObject.AddComponent<SpriteRenderer>();
        UIFloatingElement corner = Part<UIFloatingElement>("ScoreCorner", null, 3, 7);
        corner.side = UIFloatingElement.UIFloatSide.Right;
        corner.type = UIFloatingElement.UIFloatType.Relative;
        Part<UIFloatingElement>("DistanceCorner", null, -3, 7).type = UIFloatingElement.UIFloatType.Proportional;
        Part<RestartBtn>("RestartBtn", null, -4, 7);
        GameObject fps = Make("HUDFPS", null, -4, 7.5f);
        // The FPS object carries a GUIText, which is why Show lists it and Watch, looking only at
        // TextMesh, does not.
        fps.AddComponent<GUIText>();
        fps.AddComponent<HUDFPS>();
    }

    /// <summary>
    /// One prefab per kind; the pooled kinds also get two copies in the scene, kept at the
    /// waiting point until TrapsManager deals them out.
    /// </summary>
    static void BuildTraps(Transform startPoint)
    {
        TrapsManager traps = Part<TrapsManager>("TrapsManager", null);
        // Sixteen matches the entries of trapKinds, whose order gives each kind its index in trap.
        traps.trapsNum = 16;
        // The tallest kind, 15.7 high, starts just above the top of the screen.
        traps.startTrapY = 16;
        // Pooled copies wait at y -100, well off screen.
        traps.waitingPoint = Make("WaitingPoint", null, 0, -100).transform;
        // Maps each pooled kind to TrapsManager's own arrays, which are filled in place; Octopus
        // has no entry and gets only its prefab.
        Dictionary<Type, GameObject[]> pools = new Dictionary<Type, GameObject[]>
        {
            { typeof(StarsVert), traps.starFishVert }, { typeof(BigRotateTrap), traps.bigRotateTrap },
            { typeof(Turtle), traps.turtle }, { typeof(Seahorse), traps.seahorse }, { typeof(Star), traps.star },
            { typeof(Bush), traps.bush }, { typeof(JellyfishRound), traps.jellyfishRound },
            { typeof(BlowFishTrap), traps.blowFishTrap }, { typeof(SwordFish), traps.swordFish },
            { typeof(SpikeFish), traps.spikeFish }, { typeof(DoubleBlowfish), traps.doubleBlowfish },
            { typeof(Jellyfish), traps.jellyfish }, { typeof(SmallFish1), traps.smallFish1 },
            { typeof(NemoTrap), traps.nemoTrap }, { typeof(Shark), traps.shark }
        };
        for (int i = 0; i < trapKinds.Length; i++)
        {
            Type kind = trapKinds[i].Key;
            GameObject prefab = Make(kind.Name, null);
            prefab.AddComponent<Animator>();
            Component script = prefab.AddComponent(kind);
            // Each kind needs a static float field width; a quarter of it is the ring radius for
            // its array parts, so width 8 spreads them 2 from the centre.
            float width = (float)kind.GetField("width").GetValue(null);
            Fill(script, width / 4);
            // Kinds with no listed parts get a Body child whose collider keeps its default size.
            if (trapKinds[i].Value.Length == 0)
            {
                Make("Body", prefab.transform).AddComponent<BoxCollider2D>();
            }
            foreach (string name in trapKinds[i].Value)
            {
                // Read after Fill, so the field holds a placeholder if nothing else set it.
                object part = kind.GetField(name).GetValue(script);
                foreach (Transform tr in part is Transform[] ? (Transform[])part : new Transform[] { (Transform)part })
                {
                    tr.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
                }
            }
            // The kind's position in trapKinds is its index here.
            traps.trap[i] = Prefab(prefab);

            GameObject[] pool;
            if (pools.TryGetValue(kind, out pool))
            {
                for (int n = 0; n < pool.Length; n++)
                {
                    // Copies are made from the finished prefab, colliders and placeholders
                    // included, and given the kind's plain name.
                    pool[n] = (GameObject)UnityEngine.Object.Instantiate(prefab);
                    pool[n].name = kind.Name;
                    pool[n].transform.parent = traps.waitingPoint;
                    // A zero local position puts every copy exactly on the waiting point.
                    pool[n].transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
