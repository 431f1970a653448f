// The host's part of Unity's editor: the Splash and Game scenes built in code, wired as the editor
// would have wired them, with blank placeholder art (materials with the named colours, audio clips
// with a length, curves with a few keys).
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Session passes Splash to Engine.Load and registers Game in Engine.Scenes under "Game", so
    /// these builders run when a scene loads; the helpers each return the object they build, so
    /// that calls nest, as in Off(Obj(...)) or Prefab(Off(...)).
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x, y, z are relative to the parent; with no
        // parent they are the world position.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Deactivates and returns the same object, so it can wrap a builder and still be stored in a
    /// field. Session.Find ranks active objects ahead of inactive ones of the same name, so objects
    /// switched off here are picked only when no active namesake exists.
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Registers the object with Engine.MakePrefab and returns it. Scripts are handed these objects
    /// as templates: explosion, bullet, roads, trail and the piece arrays.
    /// </summary>
    static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }

    /// <summary>A box collider the size of its scale.</summary>
    static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, int layer = 0, string tag = "Untagged")
    {
        var go = Obj(name, parent, at.x, at.y, at.z);
        go.transform.localScale = size;
        go.layer = layer;
        go.tag = tag;
        // Only layer 8 gives a solid collider; every other layer gives a trigger. So HelixPiece
        // boxes (layer 8) are solid, while buttons (layer 5), coins, zones and even the
        // "Obstacle"-tagged boxes (layer 0) are triggers.
        go.AddComponent<MeshCollider>().isTrigger = layer != 8;
        return go;
    }

    /// <summary>
    /// Clips default to half a second; only the music track is given a longer one, 30 seconds.
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }

    static AudioSource Sound(GameObject go, string clip = null)
    {
        var a = go.AddComponent<AudioSource>();
        // Without a name the source gets no clip. The ball's and GameManager's sources are built
        // this way, with their clips held in separate fields (jumpClip, dieClip, scoreClips).
        if (clip != null) a.clip = Clip(clip);
        return a;
    }

    /// <summary>
    /// Ten side names, which Mat turns into ten "_&lt;side&gt;Color" properties.
    /// </summary>
    static string[] sides = { "Top", "Bottom", "FrontTop", "FrontBottom", "BackTop", "BackBottom", "RightTop", "RightBottom", "LeftTop", "LeftBottom" };

    /// <summary>A placeholder material with every property the shaders' scripts read, in one hue.</summary>
    static Material Mat(string name, float hue = 0.5f)
    {
        var m = new Material(name);
        // Hue drives red up and green down. For hue 0.2 the colour is (0.2, 0.8, 0.5, 1), _Color2
        // swaps to (0.8, 0.2, 0.5, 1), _Exponent is 1.2, _Intensity 0.2 and _Direction (0, 1, 0.2,
        // 0).
        var c = new Color(hue, 1 - hue, 0.5f, 1);
        foreach (var s in sides) m.SetColor("_" + s + "Color", c);
        m.SetColor("_Color", c);
        m.SetColor("_Color1", c);
        m.SetColor("_Color2", new Color(1 - hue, hue, 0.5f, 1));
        m.SetFloat("_Exponent", 1 + hue);
        m.SetFloat("_Intensity", hue);
        m.SetVector("_Direction", new Vector4(0, 1, hue, 0));
        return m;
    }

    /// <summary>
    /// Five materials, name0 to name4, with hues 0, 0.2, 0.4, 0.6 and 0.8. For example, "helix3"
    /// has hue 0.6.
    /// </summary>
    static Material[] Presets(string name) { return Enumerable.Range(0, 5).Select(i => Mat(name + i, i / 5f)).ToArray(); }

    static TextMesh Text(string name, Transform parent, float x, float y)
    {
        var go = Obj(name, parent, x, y);
        // The renderer is added next to the TextMesh, so it can be fetched from the text's object,
        // as ScoreColor's mr_plusScore is below.
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<TextMesh>();
    }

    /// <summary>A tappable button on layer 5 with one sprite.</summary>
    static GameObject Button(string name, Transform parent, float x, float y, float z = 0)
    {
        // The 1.8 by 0.9 by 0.1 box sits on layer 5, so Box makes it a trigger. global::Button is
        // needed because inside Scenes the bare name Button means this method; global::Splash and
        // global::Coin are written the same way for the same reason.
        var go = Box(name, parent, new Vector3(x, y, z), new Vector3(1.8f, 0.9f, 0.1f), 5);
        var sprite = Obj(name + "Sprite", go.transform);
        sprite.AddComponent<SpriteRenderer>();
        go.AddComponent<global::Button>().childs = new[] { sprite };
        return go;
    }

    static Animation Anim(GameObject go) { return go.AddComponent<Animation>(); }

    public static void Splash()
    {
        // The Splash scene holds only this camera, tagged MainCamera (the tag Unity's Camera.main
        // looks for), and the logo object.
        var cam = Obj("Splash Camera", null, 0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var logo = Obj("Splash");
        logo.AddComponent<SpriteRenderer>();
        logo.AddComponent<global::Splash>();
    }

    public static void Game()
    {
        // The ball, its helpers and the ground it starts on.
        var ball = Obj("Player", null, 0, 1, -2.5f);
        // The ball is named "Player", the name GameObject.Find uses in Session.Tap's neighbour
        // Find and in Session.Touch.
        ball.layer = 15;
        ball.tag = "Player";
        var player = ball.AddComponent<Player>();
        // The body starts kinematic, so Session.Touch answers "not in play" until a script clears
        // isKinematic.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        player.myCol = ball.AddComponent<SphereCollider>();
        Sound(ball);
        // Coordinator starts at the ball's position (0, 1, -2.5). Coordinator2 is one unit further
        // along z as its child, and Coordinator3 sits at the ball's own centre as the ball's
        // child.
        var coordinator = Obj("Coordinator", null, 0, 1, -2.5f);
        player.Coordinator = coordinator.transform;
        player.Coordinator2 = Obj("Coordinator2", coordinator.transform, 0, 0, 1).transform;
        player.Coordinator3 = Obj("Coordinator3", ball.transform).transform;
        player.shadow = Obj("Shadow");
        player.shadow.AddComponent<SpriteRenderer>();
        player.skinP = Obj("SkinParent").transform;
        player.jumpForce = 300;
        player.jumpForceUP = 500;
        player.jumpForceMode = ForceMode.Force;
        player.immortal = false;
        player.raycastLength = 0.5f;
        player.timeScale = 0.7f;
        player.jumpClip = Clip("jump");
        player.dieClip = Clip("die");
        var helix = Obj("Helix");
        helix.tag = "Helix";
        // This solid slab is 3 by 0.1 by 3, at y 0.5 under the ball at y 1.
        Box("HelixPiece", helix.transform, new Vector3(0, 0.5f, -2.5f), new Vector3(3, 0.1f, 3), 8);
        var joint = Obj("PlayerJoint").AddComponent<PlayerJoint>();
        joint.player = ball.transform;

        // The camera, with the UI panels it carries.
        var kamera = Obj("Main Camera", null, 0, 2.47f, -28.33f);
        // Tagged MainCamera, so Camera.main, through which Session.Tap projects taps, can find
        // this camera.
        kamera.tag = "MainCamera";
        var camera = kamera.AddComponent<Camera>();
        var zoomer = kamera.AddComponent<CameraZoomer>();
        zoomer.player = ball;
        // The curves are keys only. curve rises from 0 to 1 at 1.75 and falls back to 0 at 3.5;
        // curve2 climbs to 8 at 1.2 and holds 8 until 4.
        zoomer.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1.75f, 1), new Keyframe(3.5f, 0));
        zoomer.curve2 = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1.2f, 8), new Keyframe(4, 8));
        // UI is a child 15 units ahead of the camera, so every panel under it moves with the
        // camera.
        var ui = Obj("UI", kamera.transform, 0, 0, 15).transform;

        // Eight skins, each an unlocked object and its locked placeholder, on the slider.
        var sliderObj = Obj("CharacterSlider", null, 0, 3.3f, -18);
        var slider = sliderObj.AddComponent<CharacterSlider>();
        slider.allSkins = Obj("AllSkins", sliderObj.transform);
        var store = Obj("SkinStore", sliderObj.transform).transform;
        slider.activeSkins = new GameObject[8];
        slider.inactiveSkins = new GameObject[8];
        // For each index i, two inactive objects are built under SkinStore: Skin i (forPlay true)
        // goes into activeSkins[i], and LockedSkin i (forPlay false) goes into inactiveSkins[i].
        // Both arrays therefore line up slot by slot.
        for (int i = 0; i < 8; i++)
            for (int locked = 0; locked < 2; locked++)
            {
                var skin = Off(Obj((locked == 1 ? "LockedSkin" : "Skin") + i, store));
                var sk = skin.AddComponent<Skin>();
                sk.forPlay = locked == 0;
                sk.ColSize = 0.5f;
                Obj("Mesh", skin.transform).AddComponent<MeshRenderer>();
                if (locked == 1) slider.inactiveSkins[i] = skin; else slider.activeSkins[i] = skin;
            }
        slider.Explode = Off(Obj("SkinExplode", sliderObj.transform));
        slider.animus = Anim(sliderObj);
        slider.AniFloat = 20;
        // Neither of these two buttons has a parent or a field holding it; they can be reached
        // only by name.
        Button("TwitterLike", null, 100, 100, 100);
        Button("PublisherLike", null, 100, 100, 100);

        // Pieces of the tower that the ball meets.
        var mat = Mat("PlayerMat");
        var helixMat = Mat("HelixMat");
        var explosion = Prefab(Obj("Explosion"));
        var death = explosion.AddComponent<DeathExplode>();
        death.playerMat = mat;
        death.explosionMat = Mat("ExplosionMat");
        death.blur = Obj("Blur", explosion.transform).AddComponent<ParticleSystem>();
        var coinEffect = Prefab(Obj("CoinEffect"));
        coinEffect.AddComponent<ParticleSystem>();
        var world = Obj("World").transform;
        // The three zones are layer 0 triggers at the same spot, x 3. Each has its own name, so
        // Session's enter command picks them apart by name, not by distance.
        foreach (var zone in new[] { "Springer", "AutoSpringer", "AutoSpringer2" })
        {
            var z = Box(zone, world, new Vector3(3, 0, -2.5f), Vector3.one);
            z.AddComponent<Springer_Script>();
            Anim(z);
            Sound(z, "spring");
        }
        // PreTriangle and DeathTrigger carry no script, only a name and a trigger collider, for
        // Session's enter and exit commands to address.
        Box("PreTriangle", world, new Vector3(3, 0, -2.5f), Vector3.one);
        var trap = Box("Trap", world, new Vector3(4, 0, -2.5f), Vector3.one);
        trap.AddComponent<TrapTriangle>();
        Anim(trap);
        Box("DeathTrigger", world, new Vector3(5, 0, -2.5f), Vector3.one);
        Box("Obstacle", world, new Vector3(6, 0, -2.5f), Vector3.one, 0, "Obstacle");
        var tutorialZone = Box("TutorialZone", world, new Vector3(2, 0, -2.5f), Vector3.one);
        var tutorial = tutorialZone.AddComponent<Tutorial>();
        tutorial.FingerAnim = Off(Obj("Finger", tutorialZone.transform));
        tutorial.Animus = Anim(tutorialZone);
        tutorial.es = iTween.EaseType.linear;
        // Coin returns its holder switched off; only this free-standing coin is turned on here.
        Coin(world, coinEffect, 1, 1, -2.5f).SetActive(true);
        var bullet = Prefab(Obj("Bullet"));
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<SphereCollider>();
        bullet.AddComponent<Bullet>().explode = explosion;
        // The Shooter boxes built in this loop stay in World. gm.shooters instead receives
        // ShooterPiece0 and ShooterPiece1, two empty prefabs. Object here is UnityEngine.Object,
        // since only System.Linq is imported from System.
        var shooters = new Object[2];
        for (int i = 0; i < 2; i++)
        {
            // The two shooters sit at x -3 and x -4.
            var s = Box("Shooter", world, new Vector3(-3 - i, 0, -2.5f), Vector3.one);
            var shooter = s.AddComponent<Shooter>();
            shooter.force = 400;
            shooter.bullet = bullet;
            shooter.shootClip = Clip("shoot");
            shooter.Cannon = Obj("Cannon", s.transform).transform;
            shooter.flashLight = Off(Obj("Flash", s.transform));
            Anim(s);
            shooters[i] = Prefab(Obj("ShooterPiece" + i));
        }
        var ring = Prefab(Obj("RingPiece"));
        Obj("Ring", world).AddComponent<MakeClone>().cloner = ring;
        Obj("Roller", world).AddComponent<Roll>().rotation = new Vector3(0, 90, 0);
        Obj("Cube", world, 0, 0, -1).AddComponent<spinCube>();
        var bob = Obj("Bobber", world).AddComponent<Skin_Animus1>();
        bob.es = iTween.EaseType.easeInOutSine;
        bob.time = 1;
        bob.y = 0.3f;
        // The Label text gets a TextSortingOrder with order 5.
        Text("Label", world, 0, 0).gameObject.AddComponent<TextSortingOrder>().order = 5;

        // Roads and the score gate above each one.
        var quad = Prefab(Obj("Quad"));
        // The gate is a child of the Quad prefab, which is given to GameManager below as gm.quad.
        var door = Box("ScoreDoor", quad.transform, Vector3.zero, new Vector3(3, 0.1f, 3));
        var gate = door.AddComponent<ScoreColor>();
        gate.mr = door.AddComponent<MeshRenderer>();
        gate.mat2 = mat;
        gate.mat4 = helixMat;
        gate.scoreObj = Obj("ScoreObj", door.transform);
        gate.text = Text("ScoreText", door.transform, 0, 0);
        gate.plusScore = Text("PlusScore", door.transform, 0, 0);
        // This works because Text added a MeshRenderer next to the TextMesh.
        gate.mr_plusScore = gate.plusScore.GetComponent<MeshRenderer>();
        gate.plusScore.gameObject.SetActive(false);
        gate.Flag = Off(Obj("Flag", door.transform));
        gate.FlagAnim = Anim(gate.Flag);
        gate.Hurray = Off(Obj("Hurray", door.transform));
        gate.BestText = Off(Obj("BestText", door.transform));
        // BestRend is a renderer added to Flag, not to BestText.
        gate.BestRend = gate.Flag.AddComponent<MeshRenderer>();
        gate.audio1 = Sound(door, "hurray");
        var roads = new Object[6];
        for (int i = 0; i < 6; i++)
        {
            // Each road is deactivated before it is registered as a prefab.
            var road = Prefab(Off(Obj("Road" + i)));
            road.tag = "Helix";
            var r = road.AddComponent<Road>();
            // Scores alternate over Road0 to Road5 as 1, 2, 1, 2, 1, 2.
            r.score = 1 + i % 2;
            Box("HelixPiece", road.transform, new Vector3(0, 0, -2.5f), new Vector3(3, 0.1f, 3), 8);
            Box("Obstacle", road.transform, new Vector3(2, 0.3f, -2.5f), Vector3.one, 0, "Obstacle");
            // Each road's coins array holds the two inactive coin holders at x -1 and x 1, not the
            // coins inside them.
            r.coins = new[] { Coin(road.transform, coinEffect, -1, 0.5f, -2.5f), Coin(road.transform, coinEffect, 1, 0.5f, -2.5f) };
            roads[i] = road;
        }

        // The managers, MenuManager last: its Start needs the slider started.
        var managers = Obj("Managers");
        managers.AddComponent<RandomManager>();
        var gm = managers.AddComponent<GameManager>();
        gm.kamera = kamera;
        gm.roadCamDistance = 30;
        gm.roadsDad = Obj("Roads");
        gm.tubes = Obj("Tubes").transform;
        // Road0 and Road1 go to stage 1, Road2 and Road3 to stage 2, and Road4 and Road5 to stage
        // 3. stage3Weights has two entries, as many as stage3Roads has.
        gm.stage1Roads = roads.Take(2).ToArray();
        gm.stage2Roads = roads.Skip(2).Take(2).ToArray();
        gm.stage3Roads = roads.Skip(4).ToArray();
        gm.stage3Weights = new float[] { 3, 1 };
        gm.phantomes = new[] { Prefab(Obj("Phantom")) };
        gm.springers = new[] { Prefab(Obj("SpringerPiece")) };
        gm.autospringers = new[] { Prefab(Obj("AutoSpringerPiece")) };
        gm.shooters = shooters;
        gm.quad = quad;
        gm.explosion = explosion;
        var trail = Prefab(Obj("Trail"));
        trail.AddComponent<Trailor>();
        gm.TrailCopy = trail;
        gm.TrailMat = Mat("TrailMat");
        gm.sound = Sound(managers);
        // Four clips, score0 to score3.
        gm.scoreClips = Enumerable.Range(0, 4).Select(i => Clip("score" + i)).ToArray();
        gm.PlayerMat = mat;
        gm.HelixMat = helixMat;
        gm.CapMat = Mat("CapMat");
        gm.InverseMat = Mat("InverseMat");
        gm.BackMat = Mat("BackMat");
        gm.playerMats = Presets("player");
        gm.helixMats = Presets("helix");
        gm.capMats = Presets("cap");
        gm.inverseMats = Presets("inverse");
        gm.backMats = Presets("back");
        // The three tutorial objects and MainStart start switched off under UI.
        gm.Tutorial1 = Off(Obj("Tutorial1", ui));
        gm.Tutorial2 = Off(Obj("Tutorial2", ui));
        gm.Tutorial3 = Off(Obj("Tutorial3", ui));
        gm.MainStart = Off(Obj("MainStart", ui));

        var music = managers.AddComponent<MusicController>();
        music.track = Clip("track", 30);
        music.maxVolume = 0.5f;
        music.Audio1 = Sound(Obj("Music1", managers.transform));
        music.Audio2 = Sound(Obj("Music2", managers.transform));
        // Each music source gets its own low-pass filter, bypass1 for Audio1 and bypass2 for
        // Audio2.
        music.bypass1 = music.Audio1.gameObject.AddComponent<AudioLowPassFilter>();
        music.bypass2 = music.Audio2.gameObject.AddComponent<AudioLowPassFilter>();
        managers.AddComponent<Telbetor_Services>();

        // The panels: menu, skins and game over, sliding in from above and below.
        var mainUp = Obj("MainUp", ui);
        var mainDown = Obj("MainDown", ui);
        var skinUp = Obj("SkinUp", ui);
        var skinDown = Obj("SkinDown", ui);
        var overUp = Obj("OverUp", ui);
        var overDown = Obj("OverDown", ui);
        var mm = managers.AddComponent<MenuManager>();
        var gifts = managers.AddComponent<Gifts>();
        var giftPlace = Obj("GiftPlace", overDown.transform);
        // Both gift buttons are named "Gifts". Gifts.AskGift turns on at most one of them, so "tap
        // Gifts" reaches whichever is active.
        gifts.NewSkinGift = Off(Button("Gifts", giftPlace.transform, -1, 0));
        gifts.CoinsGift = Off(Button("Gifts", giftPlace.transform, 1, 0));
        gifts.giftCoins = 20;
        // The coins gift returns 300 seconds of game time after it is taken. For example, taken at
        // Time.time 10, it is offered again from 310.
        gifts.giftWait = 300;
        // The gift effect sits two units nearer the camera than the panels and starts switched
        // off.
        var giftEffect = Obj("CoinsGiftEffect", ui, 0, 0, -2);
        giftEffect.AddComponent<ParticleSystem>();
        var effect = giftEffect.AddComponent<CoinsGiftEffect>();
        effect.Coin = Prefab(Obj("GiftCoin"));
        effect.flashlight = Obj("Flash", giftEffect.transform).AddComponent<SpriteRenderer>();
        gifts.CoinsGiftEffect = Off(giftEffect);

        mm.mainUp = mainUp; mm.mainDown = mainDown;
        mm.skinUp = skinUp; mm.skinDown = skinDown;
        mm.overUp = overUp; mm.overDown = overDown;
        mm.kamera = kamera;
        mm.time = 0.5f;
        mm.es1 = iTween.EaseType.easeOutBack;
        mm.es2 = iTween.EaseType.easeInQuad;
        // Both sound buttons share one spot and both start switched off.
        mm.soundMute = Off(Button("soundMute", mainUp.transform, -2, 3));
        mm.soundUnMute = Off(Button("soundUnMute", mainUp.transform, -2, 3));
        Button("NoAds", mainUp.transform, 0, 3);
        Button("Help", mainUp.transform, 2, 3);
        mm._highScore1 = Text("Best", mainUp.transform, 0, 4.5f);
        Button("Play", mainDown.transform, 0, -1.5f);
        Button("Skins", mainDown.transform, -2, -3);
        Button("RateUs", mainDown.transform, 0, -3);
        Button("Twitter", mainDown.transform, 2, -3);
        Button("Facebook", mainDown.transform, -2, -4.2f);
        Button("Cubway", mainDown.transform, 0, -4.2f);
        Button("JalrotraPage", mainDown.transform, 2, -4.2f);
        Button("JalrotraFacebook", mainDown.transform, -1, -5.4f);
        Button("JalrotraTwitter", mainDown.transform, 1, -5.4f);
        Button("Play2", skinDown.transform, 0, -4);
        Button("JalrotraLike", skinDown.transform, 2.2f, -4);

        mm.BstObj = Obj("BestObj", overUp.transform).transform;
        mm._highScore2 = Text("OverBest", mm.BstObj, 0, 0);
        mm._score1 = Text("Score", overUp.transform, 0, 3.5f);
        mm.LdrRtsObj = Obj("LdrRts", overUp.transform).transform;
        Button("Leaderboards", mm.LdrRtsObj, 0, 0);
        mm.ScoreFlag = Obj("ScoreFlag", overUp.transform);
        // The best score popup starts switched off and holds the ShareBestScore button.
        mm.BestScorePopUp = Off(Obj("BestScorePopUp", overUp.transform, 2.5f, 1));
        Button("ShareBestScore", mm.BestScorePopUp.transform, 0, 0);
        // MenuManager keeps the Replay button's transform, not the button object.
        mm.Replay = Button("Replay", overDown.transform, 0, 0).transform;
        Button("Home", overDown.transform, -2.5f, -1);
        Button("Skins2", overDown.transform, 2.5f, -1);
        mm.GiftPlace = giftPlace.transform;

        // The popup sits one unit nearer the camera than the panels. Its Purchase and Restore
        // buttons lead to Telbetor_Services, whose billing answers unpaid unless its paid field is
        // set.
        mm.NoAdsPopUp = Off(Obj("NoAdsPopUp", ui, 0, 0, -1));
        Button("Purchase", mm.NoAdsPopUp.transform, -1.5f, 0);
        Button("Restore", mm.NoAdsPopUp.transform, 1.5f, 0);
        Button("CloseNoAds", mm.NoAdsPopUp.transform, 0, -1.2f);
        mm.NoAdsRestoreAnim = Anim(mm.NoAdsPopUp);
        mm.NoAdsRestoreObj = Off(Obj("NoAdsRestored", mm.NoAdsPopUp.transform));
        mm.HelpPopUp = Off(Obj("HelpPopUp", ui, 0, 0, -1));
        Button("NoHelp", mm.HelpPopUp.transform, 0, 0);

        // There are two coin counters, one on the main panel and one on the game over panel.
        mm.CoinsTexts = new[] { Text("Coins", mainUp.transform, 2, 4.5f), Text("OverCoins", overDown.transform, 0, -4) };
        mm.GotCoinAnimation = Anim(Obj("CoinCounter", ui));
        mm.bonusText = Text("BonusText", overUp.transform, 0, -2);
        mm.buttonSound = Sound(managers, "click");
        mm.coinSound = Sound(managers, "coin");
        // Fader sits 3 units nearer the camera than the panels, and OverFader 2.5 units nearer.
        mm.fader = Obj("Fader", ui, 0, 0, -3).AddComponent<SpriteRenderer>();
        mm.fader2 = Obj("OverFader", ui, 0, 0, -2.5f).AddComponent<SpriteRenderer>();
        mm.particles1 = Obj("Particles1", ui).AddComponent<ParticleSystem>();
        mm.particles2 = Obj("Particles2", ui).AddComponent<ParticleSystem>();
    }

    /// <summary>A coin under a holder, which it destroys once picked up.</summary>
    static GameObject Coin(Transform parent, GameObject effect, float x, float y, float z)
    {
        // The holder starts switched off, and the coin is a 0.5 by 0.5 by 0.1 trigger.
        var holder = Off(Obj("CoinHolder", parent, x, y, z));
        var coin = Box("Coin", holder.transform, Vector3.zero, new Vector3(0.5f, 0.5f, 0.1f));
        var c = coin.AddComponent<global::Coin>();
        c.coineffect = effect;
        c.rotate = new Vector3(0, 90, 0);
        Sound(coin, "coin");
        Obj("CoinMesh", coin.transform).AddComponent<MeshRenderer>();
        // The holder, not the coin, is returned, so callers store and switch holders.
        return holder;
    }
}
