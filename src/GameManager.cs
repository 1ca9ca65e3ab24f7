/*
 * Sets up a level for solo or networked play and runs its in-game controls: pause, end-of-game
 * coin saving and score reporting, rewarded-ad revives, the flip button's cooldown and music
 * volume. Awake creates the player car, either as a Photon network object with properties and team
 * sent to all clients, or as a local copy dressed from saved skin keys. Start then points the
 * camera at that car and resets time and volume. The static flags (isMultiplayer, isDuo,
 * botMultiplayer, playerID) must be set before the scene loads, since Awake and Pause branch on
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using EasyMobile;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten in each Awake, so it points at the newest GameManager.
    /// </summary>
    public static GameManager instance = null;

    GameObject _player;
    /// <summary>
    /// Statics keep their values across scene loads; Update polls rewarded, so setting it true
    /// anywhere triggers one revive on the next frame.
    /// </summary>
    public static bool isMultiplayer, isDuo, botMultiplayer, rewarded;
    public static int teamNum, playerID;
    string myNickName;

    Image reflipEffect;
    public Slider volSliderSolo, volSliderMulti;
    public AudioSource ReverseBeep, bgMusic;
    public Car_Features Car;

    [Space]
    public GameObject SpawnPoints, PausePanel, PauseButton, multiplayerPausePanel;
    [Space]
    public GameObject gameOverPanel, playPanel, AdNotReadyPanel, NoMoreTries;
    [Space]
    public RCC_UIController GasButton;

    public int rewardedAdLives = 2;

    /// <summary>
    /// Valid control schemes are 0 to 2; a missing key reads as 0, and a stored 3 or -1 is
    /// rewritten to 0 and returned as 0.
    /// </summary>
    int GetCurControll
    {
        get
        {
            int i = PlayerPrefs.GetInt("cntrl");
            if (i >= 3 || i <= -1)
            {
                i = 0;
                PlayerPrefs.SetInt("cntrl", 0);
            }
            return i;
        }
    }

    void Awake()
    {
        instance = this;
        // The first child Image of flipButton is the cooldown overlay; fill 0 hides it until a
        // flip.
        reflipEffect = flipButton.transform.GetChild(0).GetComponent<Image>();
        reflipEffect.fillAmount = 0;

        if (isMultiplayer)
        {
            // playerID indexes the spawn children directly, so SpawnPoints needs more than
            // playerID children.
            _player = PhotonNetwork.Instantiate("Player", SpawnPoints.transform.GetChild(playerID).transform.position, Quaternion.identity, 0);
            _player.GetComponent<PhotonView>().RPC("incrementID", PhotonTargets.All);
            PhotonNetwork.player.NickName = "Player" + playerID.ToString();
            myNickName = PhotonNetwork.player.NickName;

            ExitGames.Client.Photon.Hashtable PlayerCustomProperties = new ExitGames.Client.Photon.Hashtable();
            PlayerCustomProperties.Add("HP", _player.GetComponent<HealthControl>().m_StartingHealth);
            PlayerCustomProperties.Add("Kills", 0);
            // Falls back to the Photon nickname when no PlayerName is saved.
            PlayerCustomProperties.Add("Name", PlayerPrefs.GetString("PlayerName", PhotonNetwork.player.NickName));

            if (isDuo)
            {
                // IDs pair into teams: 1-2 team 1, 3-4 team 2, 5-6 team 3, 7-8 team 4; playerID 5
                // gives team 3. Any other ID keeps teamNum's earlier static value.
                if (playerID == 1 || playerID == 2)
                    teamNum = 1;
                else if (playerID == 3 || playerID == 4)
                    teamNum = 2;
                else if (playerID == 5 || playerID == 6)
                    teamNum = 3;
                else if (playerID == 7 || playerID == 8)
                    teamNum = 4;
                _player.GetComponent<PhotonView>().RPC("assignTeam", PhotonTargets.All, teamNum);
                _player.GetComponent<PhotonView>().RPC("findFriend", PhotonTargets.All, teamNum);
            }
            // Team is added once teamNum has been worked out from playerID above.
            if (isDuo) PlayerCustomProperties.Add("Team", teamNum);

            _player.GetComponent<PhotonView>().owner.SetCustomProperties(PlayerCustomProperties);

            _player.GetComponent<PhotonView>().RPC("ChangeName", PhotonTargets.All, SystemInfo.deviceUniqueIdentifier);

            // Missing keys are sent as empty strings so every client gets the same three
            // arguments.
            string q, e, m;
            if (PlayerPrefs.HasKey("TokQuote")) q = PlayerPrefs.GetString("TokQuote"); else q = string.Empty;
            if (PlayerPrefs.HasKey("TokEmoj")) e = PlayerPrefs.GetString("TokEmoj"); else e = string.Empty;
            if (PlayerPrefs.HasKey("TokMat")) m = PlayerPrefs.GetString("TokMat"); else m = string.Empty;
            _player.GetComponent<PhotonView>().RPC("playerSkin", PhotonTargets.All, q, e, m);
            Car = _player.GetComponent<Car_Features>();
        }
        else
        {
            // Random.Range with ints excludes 8, so one of spawn children 0 to 7 is used.
            _player = Instantiate(Resources.Load<GameObject>("Player"), SpawnPoints.transform.GetChild(Random.Range(0, 8)).position, Quaternion.identity);
            // The network script is dropped for solo play.
            Destroy(_player.GetComponent<PhotonPlayerScript>());

            // Child 4 holds the skin: child 1 the quote sprite, children 2 and 3 the emoji, child
            // 0 the mesh whose material is overwritten below.
            if (PlayerPrefs.HasKey("TokQuote"))
                _player.transform.GetChild(4).GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Quotes/" + PlayerPrefs.GetString("TokQuote"));

            if (PlayerPrefs.HasKey("TokEmoj"))
            {
                _player.transform.GetChild(4).GetChild(2).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Emojs/" + PlayerPrefs.GetString("TokEmoj"));
                _player.transform.GetChild(4).GetChild(3).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Emojs/" + PlayerPrefs.GetString("TokEmoj"));
            }

            if (PlayerPrefs.HasKey("TokMat"))
                _player.transform.GetChild(4).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.CopyPropertiesFromMaterial(Resources.Load<Material>("Mats/" + PlayerPrefs.GetString("TokMat")));

            Car = _player.GetComponent<Car_Features>();
        }
    }
    /// <summary>
    /// Stores any value; GetCurControll resets out-of-range values when read.
    /// </summary>
    public void SetControll(int i)
    {
        PlayerPrefs.SetInt("cntrl", i);
    }
    void Start()
    {
        // Volume defaults to 1 when never saved; the multiplayer slider mirrors the solo one.
        volSliderSolo.value = PlayerPrefs.GetFloat("volume", 1);
        volSliderMulti.value = volSliderSolo.value;

        if (isMultiplayer)
            _player.GetComponent<PhotonView>().RPC("findPlayers", PhotonTargets.All);

        // Time.timeScale persists across scene loads, so restarting from the paused state would
        // otherwise begin frozen at 0.
        Time.timeScale = 1;
        CarCamera.instance.playerCar = _player.transform;
        CarCamera.instance.SetCar();
    }
    void Update()
    {
        if (rewarded)
        {
            Time.timeScale = 1;
            // The revive spot is a random spawn point raised 2 units, and one of rewardedAdLives
            // is spent.
            Vector3 _spawnPos = SpawnPoints.transform.GetChild(Random.Range(0, 8)).position;
            _spawnPos.y += 2;
            _player.transform.position = _spawnPos;
            rewardedAdLives -= 1;
            gameOverPanel.SetActive(false);
            playPanel.SetActive(true);
            rewarded = false;
        }
    }
    /// <summary>
    /// Adds this run's WaveSpawner.coins to the saved total: 100 saved plus 25 earned stores 125.
    /// The score is reported only when game services are initialized.
    /// </summary>
    public void EndGame()
    {
        gameOverPanel.SetActive(true);
        playPanel.SetActive(false);

        int coins;
        if (PlayerPrefs.HasKey("Coins"))
        {
            coins = WaveSpawner.coins + PlayerPrefs.GetInt("Coins");
            PlayerPrefs.SetInt("Coins", coins);
        }
        else
        {
            PlayerPrefs.SetInt("Coins", WaveSpawner.coins);
        }
        if (GameServices.IsInitialized())
        {
            GameServices.ReportScore(WaveSpawner.totalScore, "The DorroLix King");
        }
    }
    /// <summary>
    /// _event comes from UI button bindings; unknown strings do nothing.
    /// </summary>
    public void ButtonEvents(string _event)
    {
        switch (_event)
        {
            case "Pause_Restart":
                AdManager.instance.showInterAD();
                SceneManager.LoadScene(SceneManager.GetActiveScene().name); break;
            case "Pause_MainMenu":
                if (isMultiplayer)
                    PhotonNetwork.Disconnect();
                AdManager.instance.showBanner();
                AdManager.instance.showInterAD();
                SceneManager.LoadScene("Menu");break;
            case "Watch_Ad":
                // Lives are checked before ad readiness, so with the default 2 a third request
                // shows the no-tries panel even if an ad is loaded.
                if (rewardedAdLives <= 0)
                {
                    StartCoroutine(NoTries());
                }
                else if (AdManager.instance.rewardedAdLoaded())
                {
                    AdManager.isRevive = true;
                    AdManager.instance.showRewardedAD(); 
                }
                else
                {
                    StartCoroutine(AdNotReady());
                }
                break;
        }
    }
    IEnumerator AdNotReady()
    {
        AdNotReadyPanel.SetActive(true);
        // Realtime wait so the message still hides while the game is paused at timeScale 0.
        yield return new WaitForSecondsRealtime(1.5f);
        AdNotReadyPanel.SetActive(false);
    }
    IEnumerator NoTries()
    {
        NoMoreTries.SetActive(true);
        yield return new WaitForSecondsRealtime(1.5f);
        NoMoreTries.SetActive(false);
    }
    /// <summary>
    /// Toggles: if either pause panel is open it closes, otherwise opens. Only solo play freezes
    /// time; multiplayer and bot games keep running behind the panel.
    /// </summary>
    public void Pause()
    {
        if (PausePanel.activeSelf || multiplayerPausePanel.activeSelf)
        {
            AdManager.instance.hideBanner();
            if (!isMultiplayer && !botMultiplayer)
            {
                Time.timeScale = 1;
                PausePanel.SetActive(false);
            }
            else
            {
                multiplayerPausePanel.SetActive(false);
            }
        }
        else
        {
            AdManager.instance.showBanner();
            if (!isMultiplayer && !botMultiplayer)
            {
                Time.timeScale = 0;
                PausePanel.SetActive(true);
            }
            else
            {
                multiplayerPausePanel.SetActive(true);
            }
        }
    }

    public GameObject flipButton;

    public void flip()
    {
        // An upward impulse of 15000, then the button locks until flipReload ends.
        _player.GetComponent<Rigidbody>().AddForce(new Vector3(0, 15000, 0), ForceMode.Impulse);
        StartCoroutine("flipReload");
    }
    IEnumerator flipReload()
    {
        flipButton.GetComponent<Button>().interactable = false;
        // Five-second cooldown with the overlay draining from 1 to 0; it uses scaled deltaTime, so
        // it halts while paused.
        for (float f = 5; f > 0; f -= Time.deltaTime)
        {
            reflipEffect.fillAmount = f / 5;
            yield return null;
        }
        reflipEffect.fillAmount = 0;
        flipButton.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Photon callback: if the leaver's nickname equals ours we go to the menu; otherwise crosshair
    /// targets are refreshed and the game ends once one or no players remain.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (otherPlayer.NickName == myNickName)
        {
            PhotonNetwork.Disconnect();
            AdManager.instance.showBanner();
            SceneManager.LoadScene("Menu");
        }
        else
        {
            FindObjectOfType<crosshairBehaviour>().reFindPlayers();
            if (PhotonNetwork.playerList.Length <= 1)
            {
                FindObjectOfType<WaveSpawner>().GameOver();
            }
        }
    }

    /// <summary>
    /// Slider callback; the saved value is what Start reads back.
    /// </summary>
    public void MusicSlider(float v)
    {
        bgMusic.volume = v;
        PlayerPrefs.SetFloat("volume", v);
    }
}
