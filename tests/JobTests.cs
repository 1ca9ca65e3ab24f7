// One test for each job of the game.
using System.Linq;
using EasyMobile;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    // What fog the camera renders with.
    class FogSeen : MonoBehaviour
    {
        public bool fog;
        /// <summary>
        /// Unity calls OnPreRender just before a camera renders, and only on scripts on that
        /// camera's object. So fog holds the RenderSettings.fog value that is in force while that
        /// camera draws.
        /// </summary>
        void OnPreRender() { fog = RenderSettings.fog; }
    }

    /// <summary>
    /// Enemies are told apart and ordered by the enemyScore of their EnemyCounter.
    /// </summary>
    static int Score(GameObject enemy) { return enemy.GetComponent<EnemyCounter>().enemyScore; }

    [Fact]
    public void SoloWavesCountDownSpawnScoreAndMoveOn()
    {
        // A 0.1-second launch stays inside the starting countdown, which still reads 3; Run(3)
        // carries past it.
        Play.Launch("solo", 0.1f);
        Assert.Equal("3", Play.Text("TimerText"));
        Play.Run(3);
        Assert.False(Play.Shown("TimerText"));
        // Five enemies are left in the wave but only four cars are on the field. The next kill
        // drops the count to 4 while the field stays at four, so a replacement comes in.
        Assert.Equal("5", Play.Text("EnemiesLeftText"));
        Assert.Equal(4, Play.Enemies.Length);

        // Hurting for 100 kills the car, and 0.02 seconds lets the death be processed. One
        // score-10 kill is expected to give 10 points and 50 coins.
        Play.Hurt(Play.Enemies.First(e => Score(e) == 10), 100);
        Play.Run(0.02f);
        Assert.Equal("4", Play.Text("EnemiesLeftText"));
        Assert.Equal(4, Play.Enemies.Length);
        Assert.Equal("10", Play.Text("TotalScoreText"));
        Assert.Equal("50", Play.Text("CoinText"));
        Play.Hurt(Play.Enemies.First(e => Score(e) == 10), 100);
        Play.Run(1);
        Assert.Equal("30", Play.Text("TotalScoreText"));

        // The interstitial count is taken before the wave is cleared, so the later check proves
        // that clearing the wave showed an ad.
        int ads = InterstitialAd.shown;
        // Killing every car left, lowest score first, clears the first wave and starts a
        // five-second break; Run(5.1f) waits it out.
        foreach (GameObject e in Play.Enemies.OrderBy(Score)) Play.Hurt(e, 100);
        Play.Run(0.1f);
        Assert.Equal("680", Play.Text("TotalScoreText"));
        Assert.True(InterstitialAd.shown > ads);
        Assert.Equal("5", Play.Text("BetweenWaveTimerText"));
        Play.Run(5.1f);
        Assert.False(Play.Shown("BetweenWaveTimerPanel"));
        Assert.Equal("6", Play.Text("EnemiesLeftText"));

        Play.Enemies[0].GetComponent<EnemyCounter>().enemyScore = 4;
        Play.Hurt(Play.Enemies[0], 100);
        Play.Run(0.1f);
        Assert.Equal(4, Play.Enemies.Length);
        // Waves 2 and 3 are cleared by hurting every car until none remain, which catches the
        // replacements that spawn between passes. Each break is then waited out, and after the
        // third wave the game over panel shows.
        for (int wave = 2; wave <= 3; wave++)
        {
            while (Play.Enemies.Length > 0)
            {
                foreach (GameObject e in Play.Enemies) Play.Hurt(e, 100);
                Play.Run(0.1f);
            }
            Play.Run(5.1f);
        }
        Assert.True(Play.Shown("GameOverPanel"));
    }

    [Fact]
    public void HoldingFireShootsAtTheLockedTargetUntilReleased()
    {
        // 3.1 seconds passes the three-second countdown seen in the first test, so enemies are on
        // the field.
        Play.Launch("solo", 3.1f);
        GameObject target = Play.Enemies[0];
        // The other enemies go 300 units or more along x, which leaves the target as the only car
        // near the player.
        Play.Away(Play.Enemies.Skip(1).ToArray());
        Play.Place(target, 0, 25);
        bulletFiring fire = Object.FindObjectOfType<bulletFiring>();
        // The fire button is held by calling its pointer-down handler directly with null event
        // data.
        fire.OnPointerDown(null);
        Play.Run(0.1f);
        GameObject[] bullets = Play.LiveBullets("Bullet");
        Assert.Equal(2, bullets.Length);
        foreach (GameObject b in bullets)
            Assert.True(Vector3.Dot(b.GetComponent<Rigidbody>().velocity.normalized, (target.transform.position - b.transform.position).normalized) > 0.99f);
        Play.Run(2.5f);
        Assert.True(target == null);
        Assert.Equal("4", Play.Text("EnemiesLeftText"));
        Assert.Contains(Play.Named("Explosion(Clone)"), e => e.GetComponent<ParticleSystem>().playCount > 0);
        fire.OnPointerUp(null);
        Play.Run(5.5f);
        Assert.Empty(Play.LiveBullets("Bullet"));
    }

    [Fact]
    public void CrosshairLocksOnTheEnemyAheadAndArrowPointsAtTheNearest()
    {
        Play.Launch("solo", 3.1f);
        GameObject[] enemies = Play.Enemies;
        // Two enemies stay near. enemies[0] is 30 units along +z, and enemies[1] is at (-20, -10),
        // about 22.4 units away, so enemies[1] is the nearer one.
        Play.Away(enemies.Skip(2).ToArray());
        Play.Place(enemies[0], 0, 30);
        Play.Place(enemies[1], -20, -10);
        Play.Run(1);
        crosshairBehaviour crosshair = crosshairBehaviour.S;
        Vector2 screen = crosshair.cam.WorldToScreenPoint(enemies[0].transform.position);
        Assert.True(((Vector2)crosshair.transform.position - screen).magnitude < 1);
        Assert.Same(enemies[0], crosshair.targetAimLocked());
        Transform arrow = arrowPointer.S.transform;
        Assert.True(Vector3.Dot(arrow.forward, (enemies[1].transform.position - arrow.position).normalized) > 0.99f);

        // At 30 units along -z the car leaves the aim, so nothing is locked and the crosshair
        // rests at (0, 50).
        Play.Place(enemies[0], 0, -30);
        Play.Run(1);
        Assert.Null(crosshair.targetAimLocked());
        Assert.Equal(new Vector2(0, 50), crosshair.GetComponent<RectTransform>().anchoredPosition);

        // enemies[0] goes 1200 units along -z and the others go 1600 or more along +z. The nearest
        // car is then far off behind the player.
        for (int i = 0; i < enemies.Length; i++) Play.Place(enemies[i], 0, i == 0 ? -1200 : 1500 + 100 * i);
        Play.Run(0.1f);
        Assert.True(Vector3.Dot(arrow.forward, (enemies[0].transform.position - arrow.position).normalized) > 0.99f);
    }

    [Fact]
    public void EnemiesFireWhenTheirRayMeetsThePlayer()
    {
        Play.Launch("solo", 3.1f);
        GameObject player = Play.Player;
        GameObject gunner = Play.Enemies.First(e => e.GetComponent<AIbulletFiring>() != null);
        GameObject rocketeer = Play.Enemies.First(e => e.GetComponent<AIrocketLauncher>() != null);
        Play.Away(Play.Enemies);
        Play.Run(0.5f);
        Assert.Empty(Play.LiveBullets("BulletAI"));
        // With a yaw of 180 the gunner faces -z, back toward the player, so its ray can meet the
        // player.
        Play.Place(gunner, 0, 20, 180);
        Play.Run(0.5f);
        // The player's floating damage is expected to read 5 after the gunner and 20 after the
        // rocketeer.
        Assert.Equal("5", Play.Damage(player));
        Play.Away(gunner);
        Play.Run(0.5f);
        Play.Place(rocketeer, 0, 20, 180);
        Play.Run(1);
        Assert.Equal("20", Play.Damage(player));

        // Play.Launch seeds Random with 7, so the bot's trap, quote, emoji and colour checked
        // below come out the same on each run.
        Play.Launch("bot", 0.1f);
        GameObject bot = Play.Enemies[0];
        Play.Place(bot, 0, 20, 180);
        Play.Run(0.1f);
        Assert.NotEmpty(Play.Named("Rocket(Clone)"));
        Assert.Equal(2, Play.LiveBullets("BulletAI").Length);
        Play.Away(bot);
        Play.Run(15);
        Assert.Single(Play.Named("TNTbig(Clone)").Concat(Play.Named("TNTsmall(Clone)")).Concat(Play.Named("Mine(Clone)")));
        // Child 4 holds the skin. Its child 0 is the mesh, expected red with no green; child 1 is
        // the quote and child 3 is the emoji.
        Transform skin = bot.transform.GetChild(4);
        Assert.Same(Resources.Load<Sprite>("Quotes/Hello"), skin.GetChild(1).GetComponent<SpriteRenderer>().sprite);
        Assert.Same(Resources.Load<Sprite>("Emojs/Smile"), skin.GetChild(3).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1f, skin.GetChild(0).GetComponent<MeshRenderer>().material.color.r);
        Assert.Equal(0f, skin.GetChild(0).GetComponent<MeshRenderer>().material.color.g);
    }

    [Fact]
    public void HealthShowsDamageAndEndsAtZero()
    {
        Play.Launch("solo", 3.1f);
        GameObject enemy = Play.Enemies[0];
        // Damage adds up. 40 shows as 40, and 40 + 59 = 99 leaves the car alive; one more point
        // reaches 100 and destroys it.
        Play.Hurt(enemy, 40);
        Assert.Equal("40", Play.Damage(enemy));
        Play.Run(1.1f);
        Assert.False(enemy.GetComponent<HealthControl>().m_FloatingDamage.gameObject.activeSelf);
        Play.Hurt(enemy, 59);
        Play.Run(0.02f);
        Assert.False(enemy == null);
        Play.Hurt(enemy, 1);
        Play.Run(0.02f);
        Assert.True(enemy == null);
        Assert.Equal("4", Play.Text("EnemiesLeftText"));
        Play.Hurt(Play.Player, 100);
        // The player's death stops time and shows the game over panel at once, before any frame
        // runs.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("GameOverPanel"));
    }

    [Fact]
    public void GameOverSavesCoinsReportsScoreAndRevivesTwice()
    {
        Play.Launch("solo", 3.1f);
        // Coins are set after launch. The 150 saved at game over is these 100 plus the 50 that one
        // kill earned in the first test.
        PlayerPrefs.SetInt("Coins", 100);
        int score = Score(Play.Enemies[0]);
        Play.Hurt(Play.Enemies[0], 100);
        Play.Run(0.1f);
        Play.Hurt(Play.Player, 100);
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(score, GameServices.BestScore("The DorroLix King"));
        // Watching an ad revives the player twice. Each time, time runs again, the game panel
        // returns and the car is set between 1.5 and 2 units high.
        for (int life = 0; life < 2; life++)
        {
            if (life > 0) Play.Hurt(Play.Player, 100);
            GameManager.instance.ButtonEvents("Watch_Ad");
            Play.Run(0.1f);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Play.Shown("GameOverPanel"));
            Assert.True(Play.Shown("GamePanel"));
            Assert.InRange(Play.Player.transform.position.y, 1.5f, 2f);
        }
        // A third request only adds the no-more-tries panel over game over, and that panel hides
        // within 1.5 seconds.
        Play.Hurt(Play.Player, 100);
        GameManager.instance.ButtonEvents("Watch_Ad");
        Play.Run(0.1f);
        Assert.True(Play.Shown("NoMoreTriesPanel"));
        Assert.True(Play.Shown("GameOverPanel"));
        Play.Run(1.5f);
        Assert.False(Play.Shown("NoMoreTriesPanel"));
    }

    [Fact]
    public void PauseRestartAndMainMenu()
    {
        Play.Launch("solo", 0.1f);
        // Pause toggles. The first call stops time and shows the pause panel and the bottom
        // banner, and the second call undoes all three.
        GameManager.instance.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("PausePanel"));
        Assert.True(BannerView.At(AdPosition.Bottom).isShown);
        GameManager.instance.Pause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("PausePanel"));
        Assert.False(BannerView.At(AdPosition.Bottom).isShown);

        GameManager before = GameManager.instance;
        int ads = InterstitialAd.shown;
        // Restart replaces GameManager.instance at once and shows one interstitial.
        GameManager.instance.ButtonEvents("Pause_Restart");
        Assert.NotSame(before, GameManager.instance);
        Assert.Equal(ads + 1, InterstitialAd.shown);
        Play.Run(0.1f);
        GameManager.instance.ButtonEvents("Pause_MainMenu");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(ads + 2, InterstitialAd.shown);
        Assert.True(BannerView.At(AdPosition.Bottom).isShown);
        Play.Run(0.1f);
        Assert.Equal("0", Play.Text("CoinsText"));
    }

    [Fact]
    public void FlipLiftsTheCarAndWaitsFiveSeconds()
    {
        Play.Launch("solo", 0.1f);
        // Flipping disables the button with a full cooldown fill, and the car is above 5 units
        // half a second later.
        GameManager.instance.flip();
        Button flip = GameManager.instance.flipButton.GetComponent<Button>();
        Image fill = GameManager.instance.flipButton.transform.GetChild(0).GetComponent<Image>();
        Assert.False(flip.interactable);
        Assert.Equal(1f, fill.fillAmount);
        Play.Run(0.5f);
        Assert.True(Play.Player.transform.position.y > 5);
        Play.Run(2);
        // At 2.5 of the five seconds the fill is 1 - 2.5 / 5 = 0.5. After 5.1 seconds the button
        // is usable again with an empty fill.
        Assert.InRange(fill.fillAmount, 0.48f, 0.52f);
        Play.Run(2.6f);
        Assert.True(flip.interactable);
        Assert.Equal(0f, fill.fillAmount);
    }

    [Fact]
    public void VolumeIsSavedAndRestoredOnTheNextScene()
    {
        Play.Launch("solo", 0.1f);
        // Setting the slider raises onValueChanged, which is expected to set the music volume.
        // After a restart the multiplayer slider reads the value back.
        GameManager.instance.volSliderSolo.value = 0.3f;
        Assert.Equal(0.3f, GameManager.instance.bgMusic.volume);
        GameManager.instance.ButtonEvents("Pause_Restart");
        Play.Run(0.1f);
        Assert.Equal(0.3f, GameManager.instance.volSliderMulti.value);
        Assert.Equal(0.3f, GameManager.instance.bgMusic.volume);
    }

    [Fact]
    public void ControlSchemeIsSaved()
    {
        Play.Launch("solo", 0.1f);
        GameManager.instance.SetControll(2);
        Assert.Equal(2, PlayerPrefs.GetInt("cntrl"));
    }

    [Fact]
    public void ExtraWeaponPickupArmsTheButtonAndTrapsHurtTheirTarget()
    {
        Play.Launch("solo", 3.1f);
        extraWeapon button = Object.FindObjectOfType<extraWeapon>();
        Assert.False(button.GetComponent<Button>().interactable);
        GameObject[] enemies = Play.Enemies;
        Play.Away(enemies);
        // Moving the mine pickup onto the player collects it. The weapon button becomes usable
        // with the mine sprite, and one mine pickup remains in the scene.
        Play.Named("MinePickup(Clone)")[0].transform.position = Play.Player.transform.position;
        Play.Run(0.02f);
        Assert.True(button.GetComponent<Button>().interactable);
        Assert.Same(button.MinePNG, button.GetComponent<Image>().sprite);
        Assert.Single(Play.Named("MinePickup(Clone)"));
        button.PlaceTrap();
        Assert.False(button.GetComponent<Button>().interactable);
        Play.Run(0.1f);
        GameObject mine = Play.Named("Mine(Clone)").Single();
        enemies[0].transform.position = mine.transform.position;
        Play.Run(0.1f);
        Assert.Equal("40", Play.Damage(enemies[0]));
        Assert.True(mine == null);

        Play.Named("BombPickup(Clone)")[0].transform.position = Play.Player.transform.position;
        Play.Run(0.02f);
        Assert.Same(button.BombPNG, button.GetComponent<Image>().sprite);
        // An enemy 15 units along +z from the placed bomb is expected to take 50 damage within
        // half a second.
        Play.Place(enemies[1], 0, 15);
        button.PlaceTrap();
        Play.Run(0.5f);
        Assert.Equal("50", Play.Damage(enemies[1]));
    }

    [Fact]
    public void CoinsAreCountedRespawnedAndSaved()
    {
        Play.Launch("solo", 0.5f);
        GameObject[] coins = Play.Named("Coin(Clone)");
        Assert.Equal(6, coins.Length);
        // WaveSpawner.coins is read first, so exactly one more coin is expected after the pickup,
        // both on screen and in the coins saved at game over.
        int before = WaveSpawner.coins;
        coins[0].transform.position = Play.Player.transform.position;
        Play.Run(0.02f);
        Assert.Equal((before + 1).ToString(), Play.Text("CoinText"));
        Assert.True(coins[0] == null);
        // The picked coin is destroyed, yet six coins remain, so a new one has taken its place.
        Assert.Equal(6, Play.Named("Coin(Clone)").Length);
        Play.Hurt(Play.Player, 100);
        Assert.Equal(before + 1, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void BotMatchBoardStreakTimerAndWin()
    {
        Play.Launch("bot", 0.1f);
        Play.Player.transform.position = new Vector3(500, 0, 500);
        string botName = Play.Text("Player1_N");
        Assert.Contains(Object.FindObjectOfType<WaveSpawner>().botNames, n => botName.StartsWith(n));
        Assert.Equal("You", Play.Text("Player2_N"));
        for (int kill = 1; kill <= 3; kill++)
        {
            Play.Hurt(Play.Enemies[0], 100);
            Play.Run(0.02f);
            Assert.Equal(kill.ToString(), Play.Text("Kills"));
            // The three-kill banner is expected only after the third kill, with 3.1 seconds
            // between kills.
            Assert.Equal(kill == 3, Play.Shown("ThreeKills"));
            Play.Run(3.1f);
        }
        Assert.Equal("You", Play.Text("Player1_N"));
        Assert.Equal("3", Play.Text("Player1_S"));
        // By this point 0.1 + 3 × (0.02 + 3.1) = 9.46 seconds have run. Another 81 seconds bring
        // the timer to 0:00, end the match and stop the bot's engine.
        Assert.Equal("1:21", Play.Text("MultiplayerTimer"));
        Play.Run(81);
        Assert.Equal("0:00", Object.FindObjectOfType<WaveSpawner>().multiplayerTimer.text);
        Assert.True(Play.Shown("EndMultiplayerGamePanel"));
        Assert.True(Play.Shown("Win"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(botName, Play.Text("Player2_N"));
        Assert.False(Play.Enemies[0].GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    [Fact]
    public void OnlineMatchSpawnsFiresScoresAndEndsWhenAlone()
    {
        Play.Launch("online", 0.1f);
        GameObject player = Play.Player, rival = Play.Rival;
        Assert.Equal(GameObject.Find("SpawnPoint0").transform.position, player.transform.position);
        Assert.Equal("Player1", PhotonNetwork.player.NickName);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, player.name);
        Assert.Equal(100f, PhotonNetwork.player.CustomProperties["HP"]);
        Assert.Equal(Scenes.RCC, rival.layer);
        Assert.Equal(6, Play.Named("Coin(Clone)").Length);
        Play.Run(1);
        Assert.Equal("1:29", Play.Text("MultiplayerTimer"));

        Play.Place(rival, 0, 30);
        Object.FindObjectOfType<bulletFiring>().OnPointerDown(null);
        Play.Run(0.5f);
        // Every live bullet names Player1 as its launcher, and the rival's HP in the second
        // player-list entry drops below 100.
        Assert.All(Play.LiveBullets("Bullet"), b => Assert.Equal("Player1", b.GetComponent<BulletBehaviour>().launcherName));
        Assert.True((float)PhotonNetwork.playerList[1].CustomProperties["HP"] < 100);
        Play.Run(2.1f);
        Object.FindObjectOfType<bulletFiring>().OnPointerUp(null);
        Assert.Equal("1", Play.Text("Kills"));
        Assert.Equal(1, PhotonNetwork.player.CustomProperties["Kills"]);
        Assert.Equal("Player1", Play.Text("Player1_N"));
        Assert.Equal("1", Play.Text("Player1_S"));

        // When the rival leaves, its car is destroyed and the local player, now alone, wins.
        PhotonNetwork.Leave(PhotonNetwork.playerList[1]);
        Assert.True(rival == null);
        Assert.True(Play.Shown("EndMultiplayerGamePanel"));
        Assert.True(Play.Shown("Win"));
        Assert.Equal("You", Play.Text("Player1_N"));
        Assert.Equal("1", Play.Text("Player1_S"));

        Play.Launch("duo", 0.1f);
        // In duo mode a teammate on team 1 with 2 kills joins, and ending the game is still a win.
        PhotonNetwork.Join("Player2", new ExitGames.Client.Photon.Hashtable { { "Name", "Mate" }, { "Kills", 2 }, { "Team", 1 } });
        Object.FindObjectOfType<WaveSpawner>().GameOver();
        Assert.True(Play.Shown("Win"));
    }

    [Fact]
    public void AdsBannersInterstitialsAndMenuCoinsVideo()
    {
        Play.Launch("menu", 0.1f);
        Assert.True(BannerView.At(AdPosition.Bottom).isShown);
        Assert.False(BannerView.At(AdPosition.Top).isShown);
        AdManager.instance.showBanner2();
        AdManager.instance.hideBanner();
        Assert.True(BannerView.At(AdPosition.Top).isShown);
        Assert.False(BannerView.At(AdPosition.Bottom).isShown);

        // Two interstitial requests with no time passing between them show one ad. After 0.1
        // seconds another request shows a second ad.
        AdManager.instance.showInterAD();
        AdManager.instance.showInterAD();
        Assert.Equal(1, InterstitialAd.shown);
        Play.Run(0.1f);
        AdManager.instance.showInterAD();
        Assert.Equal(2, InterstitialAd.shown);

        AdManager.instance.showRewardedAD();
        Play.Run(0.1f);
        Assert.Equal("50", Play.Text("CoinsText"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void MenuCameraFpsFogFollowAndPoolReuse()
    {
        Play.Launch("menu", 0.1f);
        Transform com = GameObject.Find("COM").transform;
        // A touch moving from x = 500 to x = 400, 100 pixels left, is expected to turn COM to a
        // yaw of 20 degrees.
        Input.touches = new[] { new Touch { position = new Vector2(500, 0), phase = TouchPhase.Began } };
        Play.Run(0.02f);
        Input.touches = new[] { new Touch { position = new Vector2(400, 0), phase = TouchPhase.Moved } };
        Play.Run(0.02f);
        Input.touches = new Touch[0];
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 20, 0), com.rotation) < 0.1f);
        Assert.False(RenderSettings.fog);
        Transform spinner = GameObject.Find("Loading").transform, button = GameObject.Find("PlayButton").transform;
        // After 25 frames of 0.02 seconds, that is 0.5 seconds, the spinner is expected a quarter
        // turn further about z.
        Quaternion turned = spinner.rotation * Quaternion.Euler(0, 0, -90);
        float left = 0, right = 0;
        for (int frame = 0; frame < 50; frame++)
        {
            Play.Run(0.02f);
            left = System.Math.Max(left, button.localRotation.z);
            right = System.Math.Min(right, button.localRotation.z);
            if (frame == 24) Assert.Equal(0, Quaternion.Angle(turned, spinner.rotation), 0.5f);
        }
        // A quaternion z beyond ±0.15 is a tilt of about 17 degrees (2 × arcsin 0.15) each way.
        Assert.True(left > 0.15f && right < -0.15f);

        Play.Launch("solo", 1);
        Assert.Equal("50", Play.Text("FPS"));
        // The fog flag is sampled as that camera renders, so it shows fog is on there even though
        // it was off in the menu.
        FogSeen seen = Object.FindObjectOfType<FogLayer>().gameObject.AddComponent<FogSeen>();
        Play.Player.transform.position = new Vector3(100, 0, 100);
        Play.Run(0.02f);
        Assert.True(seen.fog);
        Transform cam = CarCamera.instance.transform;
        // The camera sits 5 above and 12 behind the car at (100, 0, 100) and looks at it within
        // about 2.6 degrees. Comparing strings matches positions at ToString's precision.
        Assert.Equal(new Vector3(100, 5, 88).ToString(), cam.position.ToString());
        Assert.True(Vector3.Dot(cam.forward, (Play.Player.transform.position - cam.position).normalized) > 0.999f);
        GameObject first = bulletPooling.instance.spawnObject("Bullet", Vector3.zero, Quaternion.identity);
        // The pool hands out 20 different bullets and returns the first one on the 21st request.
        for (int i = 1; i < 20; i++) Assert.NotSame(first, bulletPooling.instance.spawnObject("Bullet", Vector3.zero, Quaternion.identity));
        Assert.Same(first, bulletPooling.instance.spawnObject("Bullet", Vector3.zero, Quaternion.identity));
    }
}
