// The engine's part of the game: the assets, the scenes Menu and Game with their fields set as
// the scene files would set them, and the launch in each mode.
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer numbers used both as layers and as mask bits: 1 &lt;&lt; Player is 512, the mask the
    /// AI cars fire at.
    /// </summary>
    public const int Pickups = 8, Player = 9, RCC = 10, Projectiles = 11;
    /// <summary>
    /// Program accepts only these names; menu loads the Menu scene and every other mode loads Game.
    /// </summary>
    public static readonly string[] Modes = { "menu", "solo", "bot", "online", "duo" };

    // A fresh launch in `mode`: layers, assets, mode flags, sign-in, the room, then the scene.
    public static void Launch(string mode)
    {
        // Comes first: PhotonNetwork and the ad stubs hook Engine.onReset to restore their state,
        // so each launch starts without the previous room, ads or counts.
        Engine.Reset();
        LayerMask.AddLayer("Pickups", Pickups);
        LayerMask.AddLayer("Player", Player);
        LayerMask.AddLayer("RCC", RCC);
        LayerMask.AddLayer("Projectiles", Projectiles);
        // Projectiles pass through one another instead of colliding.
        Physics.IgnoreLayerCollision(Projectiles, Projectiles);
        // The builders are registered under the names LoadScene uses below.
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Game", Game);
        // online and duo count as multiplayer, duo also sets isDuo, bot sets botMultiplayer; menu
        // and solo leave all three false.
        GameManager.isMultiplayer = mode == "online" || mode == "duo";
        GameManager.isDuo = mode == "duo";
        GameManager.botMultiplayer = mode == "bot";
        // These statics outlive a scene, so they are set back here; incrementID, for one, raises
        // playerID.
        GameManager.playerID = 0;
        GameManager.teamNum = 0;
        GameManager.rewarded = false;
        GameServices.Init();
        PhotonPlayer other = null;
        // In multiplayer a rival named Player3 joins before the scene loads, with Kills 0 and in
        // duo Team 2, so the room already lists it.
        if (GameManager.isMultiplayer)
        {
            ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
            properties.Add("Name", "Rival");
            properties.Add("Kills", 0);
            if (GameManager.isDuo) properties.Add("Team", 2);
            other = PhotonNetwork.Join("Player3", properties);
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(mode == "menu" ? "Menu" : "Game");
        // The rival's car waits until after LoadScene because it is placed at child 2 of
        // SpawnPoints, which the Game scene builds; in menu mode other stays null.
        if (other != null)
        {
            // The other player's client instantiates its car, which reaches this room.
            GameObject car = PhotonNetwork.Spawn(other, "Player", GameObject.Find("SpawnPoints").transform.GetChild(2).position, Quaternion.identity);
            // Team 2 matches the Team property the rival joined with in duo.
            car.GetComponent<PhotonView>().RPC("assignTeam", PhotonTargets.All, 2);
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        // Children of a UI parent get a RectTransform so they stay UI elements; anything else gets
        // a plain Transform.
        GameObject g = parent != null && parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // false keeps the local transform, so a new child sits at its parent's origin.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // Panels and labels made inactive stay hidden, and Program.Hud skips them and everything
        // under them.
        g.SetActive(active);
        return g;
    }

    static GameObject Make(string name, GameObject parent, Vector3 position)
    {
        GameObject g = Make(name, parent);
        // The position is local to the parent, or world when there is none.
        g.transform.localPosition = position;
        return g;
    }

    static Text Label(string name, GameObject parent, bool active = true)
    {
        return Make(name, parent, active).AddComponent<Text>();
    }

    static AudioSource Sound(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<AudioSource>();
    }

    static T Asset<T>(string path) where T : Object, new()
    {
        // The name drops the folder: Quotes/Hello gives Hello; a path with no slash gives IndexOf
        // -1 and keeps the whole path.
        T asset = new T { name = path.Substring(path.IndexOf('/') + 1) };
        // Registering under the full path lets Resources.Load find it, as playerSkin does with
        // Quotes/ plus the quote name.
        Resources.Add(path, asset);
        return asset;
    }

    static GameObject Explosion()
    {
        GameObject exp = Make("Explosion");
        exp.AddComponent<ParticleSystem>();
        exp.AddComponent<AudioSource>();
        return Engine.Prefab(exp);
    }

    static GameObject Projectile(string name, float radius)
    {
        GameObject p = Make(name);
        // Projectiles live on their own layer so the collision rule in Launch keeps them apart.
        p.layer = Projectiles;
        p.AddComponent<Rigidbody>().useGravity = false;
        SphereCollider collider = p.AddComponent<SphereCollider>();
        collider.radius = radius;
        // A trigger collider reports overlaps to the behaviours instead of bouncing off cars.
        collider.isTrigger = true;
        return p;
    }

    static GameObject Bomb(string name, BombBehaviour.TargetLayer target, float damage, GameObject exp)
    {
        GameObject bomb = Projectile(name, 0.3f);
        BombBehaviour behaviour = bomb.AddComponent<BombBehaviour>();
        behaviour.targetlayer = target;
        behaviour.damage = damage;
        behaviour.Exp = exp;
        return Engine.Prefab(bomb);
    }

    static GameObject Trap(string name, bool tnt, float damage, GameObject exp)
    {
        GameObject trap = Make(name);
        // TNT puts its behaviour and collider on a child named Charge, which is the child 0 that
        // PhotonPlayerScript reads; the mine keeps them on the root.
        GameObject charge = tnt ? Make("Charge", trap) : trap;
        SphereCollider collider = charge.AddComponent<SphereCollider>();
        collider.radius = 1.5f;
        collider.isTrigger = true;
        // tntBehaviour derives from mineBehaviour, so both are set through the base type.
        mineBehaviour behaviour = tnt ? charge.AddComponent<tntBehaviour>() : charge.AddComponent<mineBehaviour>();
        behaviour.damage = damage;
        behaviour.Exp = exp;
        return Engine.Prefab(trap);
    }

    static GameObject Pickup(string name, EntityTag weapon, GameObject effect)
    {
        GameObject pickup = Make(name);
        pickup.layer = Pickups;
        SphereCollider collider = pickup.AddComponent<SphereCollider>();
        collider.radius = 1f;
        collider.isTrigger = true;
        // Coins get coinBehaviour; every other EntityTag becomes a weaponBehaviour carrying that
        // weapon.
        if (weapon == EntityTag.coin)
            pickup.AddComponent<coinBehaviour>().pickupEffect = effect;
        else
        {
            weaponBehaviour behaviour = pickup.AddComponent<weaponBehaviour>();
            behaviour.weapon = weapon;
            behaviour.pickupEffect = effect;
        }
        // Also registered under its own name, such as Coin, for Resources.Load.
        Resources.Add(name, pickup);
        return Engine.Prefab(pickup);
    }

    // A car: children 0 weapon emitter, 1 and 2 bullet emitters, 3 body, 4 skin holder (mesh,
    // quote, two emojis), and its floating damage, with the collider on the root.
    static GameObject Car(string name, string tag, int layer)
    {
        GameObject car = Make(name);
        car.tag = tag;
        car.layer = layer;
        // The root carries the physics, mass 1000 and a 2-unit sphere, which the traps reach
        // through other.transform.root.
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<SphereCollider>().radius = 2f;
        car.AddComponent<RCC_CarControllerV3>();
        HealthControl health = car.AddComponent<HealthControl>();
        // Emitters sit 3 units ahead and 1 up; the bullet pair is 0.8 to each side, the weapon
        // emitter centred.
        Make("WeaponEmitter", car, new Vector3(0, 1, 3));
        Make("BulletEmitter1", car, new Vector3(-0.8f, 1, 3));
        Make("BulletEmitter2", car, new Vector3(0.8f, 1, 3));
        Make("Body", car);
        GameObject skin = Make("Skin", car);
        Make("Mesh", skin).AddComponent<MeshRenderer>();
        Make("Quote", skin).AddComponent<SpriteRenderer>();
        Make("Emoj1", skin).AddComponent<SpriteRenderer>();
        Make("Emoj2", skin).AddComponent<SpriteRenderer>();
        // Damage text floats 3 units above the car and its animation clip lasts one second.
        GameObject damage = Make("FloatingDamage", car, new Vector3(0, 3, 0));
        damage.AddComponent<Animator>().clip = new AnimationClip { length = 1f };
        damage.AddComponent<Text>();
        // HealthControl shows hits through this FloatingDamage, which plays the Animator on the
        // same object.
        health.m_FloatingDamage = damage.AddComponent<FloatingDamage>();
        health.m_FloatingDamage.damageAnim = damage.GetComponent<Animator>();
        return car;
    }

    static void Menu()
    {
        Make("AdManager").AddComponent<AdManager>();
        // The canvas is made with a RectTransform itself so Make gives every child under it one.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        Make("PlayButton", canvas).AddComponent<ButtonTweenAnim>();
        Make("Loading", canvas).AddComponent<LoadingRotator>();
        Make("MenuManager").AddComponent<MenuManager>().coinsText = Label("CoinsText", canvas);
        GameObject com = Make("COM");
        GameObject cam = Make("Camera", com, new Vector3(0, 3, -10));
        cam.AddComponent<Camera>();
        cam.AddComponent<FogLayer>();
        // The menu camera hangs 10 back and 3 up from COM, the point MenuCameraScript is given.
        cam.AddComponent<MenuCameraScript>().COM = com.transform;
    }

    static void Game()
    {
        // One explosion template serves as Exp for bombs, traps and bullets and as the pickup
        // effect.
        GameObject exp = Explosion();
        // Skin assets under the paths playerSkin loads: playerSkin with Hello, Smile and Red finds
        // all three.
        foreach (string path in new[] { "Quotes/Hello", "Emojs/Smile" }) Asset<Sprite>(path);
        Asset<Material>("Mats/Red").color = new Color(1, 0, 0);
        // The AI's rocket hits the Player layer for 20; the player's bomb hits RCC for 50.
        GameObject rocket = Bomb("Rocket", BombBehaviour.TargetLayer.Player, 20, exp);
        GameObject bomb = Bomb("Bomb", BombBehaviour.TargetLayer.RCC, 50, exp);
        GameObject tntBig = Trap("TNTbig", true, 60, exp), tntSmall = Trap("TNTsmall", true, 30, exp), mine = Trap("Mine", false, 40, exp);

        // The player car is tagged and layered Player, which pickups and enemy fire test.
        GameObject player = Car("Player", "Player", Player);
        player.AddComponent<Car_Features>();
        player.AddComponent<PhotonView>();
        PhotonPlayerScript network = player.AddComponent<PhotonPlayerScript>();
        network.Bomb = bomb;
        network.TNTbig = tntBig;
        network.TNTsmall = tntSmall;
        network.Mine = mine;
        // Registered as Player so PhotonNetwork.Spawn and Instantiate can load it by name.
        Resources.Add("Player", Engine.Prefab(player));

        // Enemies are tagged Enemy on the RCC layer; enemyScore is 10 for the gunner and 20 for
        // the rocketeer.
        GameObject gunner = Car("Gunner", "Enemy", RCC);
        EnemyCounter counter = gunner.AddComponent<EnemyCounter>();
        counter.enemyScore = 10;
        AIbulletFiring gun = gunner.AddComponent<AIbulletFiring>();
        // Children 1 and 2 are the bullet emitters, child 0 the weapon emitter, as Car builds
        // them.
        gun.Bullet_Emitter_1 = gunner.transform.GetChild(1).gameObject;
        gun.WhatToFireAt = 1 << Player;
        gun.Bullet_Forward_Force = 60;
        GameObject rocketeer = Car("Rocketeer", "Enemy", RCC);
        rocketeer.AddComponent<EnemyCounter>().enemyScore = 20;
        AIrocketLauncher launcher = rocketeer.AddComponent<AIrocketLauncher>();
        launcher.Rocket_Emitter = rocketeer.transform.GetChild(0).gameObject;
        launcher.Rocket = rocket;
        launcher.Rocket_Forward_Force = 40;
        launcher.WhatToFireAt = 1 << Player;
        // The bot carries every weapon and no EnemyCounter.
        GameObject bot = Car("Bot", "Enemy", RCC);
        AItoktok ai = bot.AddComponent<AItoktok>();
        ai.Rocket_Emitter = bot.transform.GetChild(0).gameObject;
        ai.Bullet_Emitter_1 = bot.transform.GetChild(1).gameObject;
        ai.Bullet_Emitter_2 = bot.transform.GetChild(2).gameObject;
        ai.Rocket = rocket;
        ai.TNTbig = tntBig;
        ai.TNTsmall = tntSmall;
        ai.Mine = mine;
        ai.Rocket_Forward_Force = 40;
        ai.Bullet_Forward_Force = 60;
        ai.WhatToFireAt = 1 << Player;

        // Bullet and BulletAI are the pool tags; FireOnline asks for Bullet.
        GameObject bullet = Projectile("Bullet", 0.2f);
        bullet.AddComponent<BulletBehaviour>().Exp = exp;
        GameObject bulletAI = Projectile("BulletAI", 0.2f);
        bulletAI.AddComponent<AIBulletBehaviour>().Exp = exp;

        // Scene objects, in the order their Awake runs.
        Make("AdManager").AddComponent<AdManager>();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject gamePanel = Make("GamePanel", canvas);
        GameObject com = Make("CameraRig");
        GameObject cam = Make("Camera", com);
        Camera camera = cam.AddComponent<Camera>();
        // CarCamera sits on the camera; it moves only once a playerCar is set.
        cam.AddComponent<CarCamera>();
        cam.AddComponent<FogLayer>().isFog = true;
        crosshairBehaviour crosshair = Make("Crosshair", gamePanel).AddComponent<crosshairBehaviour>();
        crosshair.cam = camera;
        crosshair.aimSpeed = 20;
        // The crosshair starts 50 units above the panel's centre.
        crosshair.transform.localPosition = new Vector3(0, 50, 0);
        Make("FireButton", gamePanel).AddComponent<bulletFiring>().Bullet_Forward_Force = 100;
        GameObject extra = Make("ExtraWeaponButton", gamePanel);
        extra.AddComponent<Image>();
        extra.AddComponent<Button>();
        extraWeapon weapons = extra.AddComponent<extraWeapon>();
        weapons.TNTbig = tntBig;
        weapons.TNTsmall = tntSmall;
        weapons.Mine = mine;
        weapons.Bomb = bomb;
        weapons.TNTbigPNG = new Sprite { name = "TNTbig" };
        weapons.TNTsmallPNG = new Sprite { name = "TNTsmall" };
        weapons.MinePNG = new Sprite { name = "Mine" };
        weapons.BombPNG = new Sprite { name = "Bomb" };
        weapons.Bomb_Forward_Force = 30;
        GameObject flip = Make("FlipButton", gamePanel);
        flip.AddComponent<Button>();
        Make("FlipFill", flip).AddComponent<Image>();
        GameObject pause = Make("PauseButton", gamePanel);
        pause.AddComponent<Button>();
        Label("FPS", gamePanel).gameObject.AddComponent<FPScounter>();
        // The arrow is a child of the camera, 6 ahead and 2 below, so it moves with the view.
        Make("Arrow", cam, new Vector3(0, -2, 6)).AddComponent<arrowPointer>();

        GameObject pausePanel = Make("PausePanel", canvas, false);
        Slider volSolo = Make("Volume", pausePanel).AddComponent<Slider>();
        GameObject multiplayerPausePanel = Make("MultiplayerPausePanel", canvas, false);
        Slider volMulti = Make("Volume", multiplayerPausePanel).AddComponent<Slider>();
        GameObject betweenWave = Make("BetweenWaveTimerPanel", canvas, false);
        GameObject endMultiplayer = Make("EndMultiplayerGamePanel", canvas, false);
        GameObject winLose = Make("WinLoseGame", endMultiplayer);
        foreach (string result in new[] { "Lose", "Win", "Draw" }) Make(result, winLose, false);
        GameObject board = Make("ScoreBoard", canvas);
        GameObject killCounter = Make("KillCounter", gamePanel, false);
        // Kills starts at 0, but KillCounter is inactive, so Program.Hud shows it only once it is
        // turned on.
        Label("Kills", killCounter).text = "0";

        WaveSpawner spawner = Make("WaveSpawner").AddComponent<WaveSpawner>();
        // Order matches EntityTag, 0 coin to 4 bomb, so the index weaponBehaviour passes to
        // ReSpawnPickup points at its own kind; Quantity gives 6 coins and one of each weapon.
        spawner.pickups = new[] { Pickup("Coin", EntityTag.coin, exp), Pickup("TNTbigPickup", EntityTag.TNTbig, exp),
            Pickup("TNTsmallPickup", EntityTag.TNTsmall, exp), Pickup("MinePickup", EntityTag.mine, exp), Pickup("BombPickup", EntityTag.bomb, exp) };
        spawner.Quantity = new[] { 6, 1, 1, 1, 1 };
        spawner.enemies = new[] { Engine.Prefab(gunner), Engine.Prefab(rocketeer) };
        spawner.Bot = Engine.Prefab(bot);
        spawner.Waves = new[] { Wave(3, 2), Wave(4, 2), Wave(5, 3) };
        spawner.StartTime = 3;
        spawner.TimeBetweenWaves = 5;
        spawner.SoloMultiplayerTime = 90;
        spawner.DuoMultiplayerTime = 120;
        spawner.spawnRadius = 60;
        spawner.botNames = new[] { "Rex", "Nitro", "Blaze" };
        spawner.TimerText = Label("TimerText", gamePanel);
        spawner.EnemiesLeftText = Label("EnemiesLeftText", gamePanel);
        spawner.totalScoreText = Label("TotalScoreText", gamePanel);
        spawner.coinText = Label("CoinText", gamePanel);
        spawner.multiplayerTimer = Label("MultiplayerTimer", gamePanel, false);
        spawner.betweenWaveTimerText = Label("BetweenWaveTimerText", betweenWave);
        spawner.player1_N = Label("Player1_N", board);
        spawner.player1_S = Label("Player1_S", board);
        spawner.player2_N = Label("Player2_N", board);
        spawner.player2_S = Label("Player2_S", board);
        spawner.betweenWaveTimerPanel = betweenWave;
        spawner.gamePanel = gamePanel;
        spawner.endMultiplayerGamePanel = endMultiplayer;
        spawner.killCounter = killCounter;
        spawner.winLoseGame = winLose;
        spawner.threeKills = Make("ThreeKills", gamePanel, false);
        spawner.fiveKills = Make("FiveKills", gamePanel, false);
        spawner.eightKills = Make("EightKills", gamePanel, false);
        GameObject audio = Make("Audio");
        spawner.StartBeep = Sound("StartBeep", audio);
        spawner.EndBeep = Sound("EndBeep", audio);
        spawner.cheerSFX = Sound("Cheer", audio);
        spawner.booSFX = Sound("Boo", audio);

        bulletPooling pooling = Make("BulletPool").AddComponent<bulletPooling>();
        pooling.pools = new System.Collections.Generic.List<bulletPooling.pool> {
            new bulletPooling.pool { Tag = "Bullet", prefab = Engine.Prefab(bullet), size = 20 },
            new bulletPooling.pool { Tag = "BulletAI", prefab = Engine.Prefab(bulletAI), size = 30 } };

        GameObject spawnPoints = Make("SpawnPoints");
        // Eight spawn points on a 30-unit circle, 45 degrees apart: i = 2 gives 90 degrees and
        // about (0, 0, 30), where the rival car starts.
        for (int i = 0; i < 8; i++)
        {
            float angle = i * Mathf.Deg2Rad * 45;
            Make("SpawnPoint" + i, spawnPoints, new Vector3(30 * (float)System.Math.Cos(angle), 0, 30 * (float)System.Math.Sin(angle)));
        }
        spawner.SpawnPoints = spawnPoints;

        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.volSliderSolo = volSolo;
        manager.volSliderMulti = volMulti;
        // Both pause panels' volume sliders drive the same MusicSlider.
        volSolo.onValueChanged.AddListener(manager.MusicSlider);
        volMulti.onValueChanged.AddListener(manager.MusicSlider);
        manager.ReverseBeep = Sound("ReverseBeep", audio);
        manager.bgMusic = Sound("Music", audio);
        manager.SpawnPoints = spawnPoints;
        manager.PausePanel = pausePanel;
        manager.PauseButton = pause;
        manager.multiplayerPausePanel = multiplayerPausePanel;
        manager.gameOverPanel = Make("GameOverPanel", canvas, false);
        manager.playPanel = gamePanel;
        manager.AdNotReadyPanel = Make("AdNotReadyPanel", canvas, false);
        manager.NoMoreTries = Make("NoMoreTriesPanel", canvas, false);
        manager.GasButton = Make("GasButton", gamePanel).AddComponent<RCC_UIController>();
        manager.flipButton = flip;
    }

    /// <summary>
    /// params lets Wave(3, 2) pass the array {3, 2} as numOfEnemies.
    /// </summary>
    static WaveSpawner.Wave Wave(params int[] numOfEnemies)
    {
        return new WaveSpawner.Wave { numOfEnemies = numOfEnemies };
    }
}
