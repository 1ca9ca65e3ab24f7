// The rules the jobs rest on: mode branches, deaths and respawns, and the error paths.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void BotMatchDeathsRespawnBothCars()
    {
        Play.Launch("bot", 0.1f);
        GameObject bot = Play.Enemies[0];
        // The player is moved to (500, 0, 500) before the bot is hurt, and its score row is
        // checked afterwards.
        Play.Player.transform.position = new Vector3(500, 0, 500);
        Play.Hurt(bot, 100);
        // Killing the bot credits the player's row: Player1_N reads "You" and Player1_S goes from
        // nothing to "1".
        Assert.Equal("You", Play.Text("Player1_N"));
        Assert.Equal("1", Play.Text("Player1_S"));
        // Even with the bot placed again, it must fire nothing during the second after its death.
        Play.Place(bot, 0, 20, 180);
        Play.Run(1);
        Assert.Empty(Play.LiveBullets("BulletAI"));
        // A second hit while the bot is down must not raise the score; after 2.2 more seconds the
        // bot must be back, 29 to 34 units from the origin.
        Play.Hurt(bot, 100);
        Play.Run(2.2f);
        Assert.Equal("1", Play.Text("Player1_S"));
        Assert.InRange(bot.transform.position.magnitude, 29, 34);
        Play.Place(bot, 0, 20, 180);
        Play.Run(0.1f);
        // Once respawned, the bot fires within 0.1 seconds of being placed.
        Assert.NotEmpty(Play.LiveBullets("BulletAI"));

        Play.Player.transform.position = new Vector3(500, 0, 500);
        // The player's death scores for the bot's row, hides GamePanel and starts a countdown at
        // "3". After 3.1 seconds play resumes with the car 5 to 60 units from the origin.
        Play.Hurt(Play.Player, 100);
        Assert.Equal("1", Play.Text("Player2_S"));
        Assert.False(Play.Shown("GamePanel"));
        Assert.Equal("3", Play.Text("BetweenWaveTimerText"));
        Play.Run(3.1f);
        Assert.True(Play.Shown("GamePanel"));
        Assert.False(Play.Shown("BetweenWaveTimerPanel"));
        Assert.InRange(Play.Player.transform.position.magnitude, 5, 60);
    }

    [Fact]
    public void OnlineOwnCarRespawnsAndRivalTrapsWaitForIt()
    {
        Play.Launch("online", 0.1f);
        GameObject player = Play.Player, rival = Play.Rival;
        // Argument 3 makes the rival drop exactly one mine, which must target the Player layer.
        rival.GetComponent<PhotonView>().RPC("extraWeapon", PhotonTargets.All, 3);
        GameObject mine = Play.Named("Mine(Clone)").Single();
        Assert.Equal(mineBehaviour.TargetLayer.Player, mine.GetComponent<mineBehaviour>().targetlayer);
        player.transform.position = mine.transform.position;
        Play.Run(0.1f);
        // Driving onto the mine leaves 60 HP, so the mine took 40 of 100.
        Assert.Equal(60f, PhotonNetwork.player.CustomProperties["HP"]);
        // The remaining 60 HP is lost here. The respawn restores 100 HP, and Kills stays 0 for
        // this client.
        Play.Hurt(player, 60);
        Assert.False(Play.Shown("GamePanel"));
        Play.Run(3.1f);
        Assert.True(Play.Shown("GamePanel"));
        Assert.Equal(100f, PhotonNetwork.player.CustomProperties["HP"]);
        Assert.Equal(0, PhotonNetwork.player.CustomProperties["Kills"]);

        extraWeapon button = Object.FindObjectOfType<extraWeapon>();
        Play.Place(rival, 0, 15);
        // Weapon 4, placed by this client's button with the rival 15 units off, must leave the
        // rival (second in playerList) at 50 HP.
        button.weaponPicked = 4;
        button.PlaceTrap();
        Play.Run(0.5f);
        Assert.Equal(50f, PhotonNetwork.playerList[1].CustomProperties["HP"]);
    }

    [Fact]
    public void DuoSparesTeammates()
    {
        Play.Launch("duo", 0.1f);
        // Both teamNum and the car's myTeam are 1 here, so the later assignTeam 1 puts the rival
        // on the same side.
        Assert.Equal(1, GameManager.teamNum);
        Assert.Equal(1, Play.Player.GetComponent<PhotonPlayerScript>().myTeam);
        GameObject rival = Play.Rival;
        Play.Place(rival, 0, 25);
        Play.Run(0.1f);
        Assert.Same(rival, crosshairBehaviour.S.targetAimLocked());

        // After the rival joins team 1 and findPlayers runs, the crosshair must no longer lock
        // onto it.
        rival.GetComponent<PhotonView>().RPC("assignTeam", PhotonTargets.All, 1);
        rival.GetComponent<PhotonView>().RPC("findPlayers", PhotonTargets.All);
        Play.Run(0.1f);
        Assert.Null(crosshairBehaviour.S.targetAimLocked());
        // Three seconds of firing at a teammate give no kill and never set the rival's HP
        // property.
        Object.FindObjectOfType<bulletFiring>().OnPointerDown(null);
        Play.Run(3);
        Assert.Equal("0", Play.Text("Kills"));
        Assert.Null(PhotonNetwork.playerList[1].CustomProperties["HP"]);
    }

    [Fact]
    public void ReviveRefusedWhenTheAdIsNotReady()
    {
        Play.Launch("solo", 3.1f);
        Play.Hurt(Play.Player, 100);
        // The button is pressed twice with no ad ready, and the result is checked for both
        // presses.
        GameManager.instance.ButtonEvents("Watch_Ad");
        GameManager.instance.ButtonEvents("Watch_Ad");
        Assert.True(Play.Shown("AdNotReadyPanel"));
        Play.Run(0.1f);
        // The refusal keeps GameOverPanel hidden and leaves rewardedAdLives at 1. The
        // AdNotReadyPanel closes by itself within 1.5 seconds.
        Assert.False(Play.Shown("GameOverPanel"));
        Assert.Equal(1, GameManager.instance.rewardedAdLives);
        Play.Run(1.5f);
        Assert.False(Play.Shown("AdNotReadyPanel"));
    }

    [Fact]
    public void NextVideoLoadsOnceTheRevivingOneCloses()
    {
        Play.Launch("solo", 3.1f);
        Play.Hurt(Play.Player, 100);
        // The first video revives the player. After a second death, the next video must already be
        // loaded: no panel appears and rewardedAdLives drops to 0.
        GameManager.instance.ButtonEvents("Watch_Ad");
        Play.Run(0.1f);
        Play.Hurt(Play.Player, 100);
        GameManager.instance.ButtonEvents("Watch_Ad");
        Assert.False(Play.Shown("AdNotReadyPanel"));
        Play.Run(0.1f);
        Assert.Equal(0, GameManager.instance.rewardedAdLives);
    }

    [Fact]
    public void CoinsVideoAfterAReviveGivesCoins()
    {
        Play.Launch("solo", 3.1f);
        Play.Hurt(Play.Player, 100);
        GameManager.instance.ButtonEvents("Watch_Ad");
        Play.Run(0.1f);
        GameManager.instance.ButtonEvents("Pause_MainMenu");
        Play.Run(0.1f);
        int coins = PlayerPrefs.GetInt("Coins");
        // After a revive, a rewarded ad shown from the menu pays coins rather than a life: Coins
        // and CoinsText rise by 50 and GameManager.rewarded ends false.
        AdManager.instance.showRewardedAD();
        Play.Run(0.1f);
        Assert.Equal(coins + 50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal((coins + 50).ToString(), Play.Text("CoinsText"));
        Assert.False(GameManager.rewarded);
    }

    [Fact]
    public void PickupsIgnoreWhatIsNoPlayerCar()
    {
        Play.Launch("solo", 3.1f);
        GameObject coin = Play.Named("Coin(Clone)")[0];
        coin.transform.position = Play.Enemies[0].transform.position;
        Play.Named("BombPickup(Clone)")[0].transform.position = Play.Enemies[1].transform.position;
        Play.Run(0.1f);
        // Unity's == reports destroyed objects as null, so this shows the coin survived contact
        // with an enemy.
        Assert.False(coin == null);
        Assert.Single(Play.Named("BombPickup(Clone)"));
        Assert.Equal(0, WaveSpawner.coins);

        Play.Launch("bot", 0.1f);
        coin = Play.Named("Coin(Clone)")[0];
        coin.transform.position = Play.Enemies[0].transform.position;
        Play.Named("MinePickup(Clone)")[0].transform.position = Play.Enemies[0].transform.position;
        Play.Run(0.1f);
        // In a bot match the coin at the bot's position is gone (six coins remain), yet no coins
        // are counted. The mine pickup stays, and the extra weapon button stays disabled.
        Assert.True(coin == null);
        Assert.Equal(6, Play.Named("Coin(Clone)").Length);
        Assert.Single(Play.Named("MinePickup(Clone)"));
        Assert.Equal(0, WaveSpawner.coins);
        Assert.False(Object.FindObjectOfType<extraWeapon>().GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void MatchesKeepTimeRunningOnPauseAndHaveNoArrow()
    {
        Play.Launch("bot", 0.1f);
        Assert.False(Play.Shown("Arrow"));
        GameManager.instance.Pause();
        // Pausing a match keeps timeScale at 1 and shows the multiplayer panel. A second call
        // closes it again.
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Shown("MultiplayerPausePanel"));
        Assert.False(Play.Shown("PausePanel"));
        GameManager.instance.Pause();
        Assert.False(Play.Shown("MultiplayerPausePanel"));
    }

    [Fact]
    public void BotMatchEndsInDrawOrLoss()
    {
        Play.Launch("bot", 0.1f);
        Play.Player.transform.position = new Vector3(500, 0, 500);
        // Ending with no deaths gives a draw; after one player death it gives a loss. Neither
        // result pays coins.
        Object.FindObjectOfType<WaveSpawner>().GameOver();
        Assert.True(Play.Shown("Draw"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));

        Play.Launch("bot", 0.1f);
        Play.Player.transform.position = new Vector3(500, 0, 500);
        Play.Hurt(Play.Player, 100);
        Play.Run(3.1f);
        Object.FindObjectOfType<WaveSpawner>().GameOver();
        Assert.True(Play.Shown("Lose"));
        Assert.False(Play.Shown("Win"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void LeavingOnline()
    {
        Play.Launch("online", 0.1f);
        // Both the menu button and the local player leaving the room disconnect from Photon and
        // load the Menu scene.
        GameManager.instance.ButtonEvents("Pause_MainMenu");
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Play.Launch("online", 0.1f);
        PhotonNetwork.Leave(PhotonNetwork.player);
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
