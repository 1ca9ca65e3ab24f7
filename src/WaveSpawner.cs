/*
 * Drives a match in one of three modes picked in Start from GameManager flags: solo waves of
 * spawned enemies, a timed duel against one spawned bot, or a timed Photon room match. In wave
 * mode, countdown coroutines call IncEnemy to count a wave and then SpawnWave, which keeps at most
 * four enemies alive. Each DecEnemy refills a slot, and at zero it raises the static newWave flag,
 * which Update consumes to score the wave and start the next countdown. Timed modes tick
 * MultiplayerTimer once a second; in the bot duel, changeTime calls GameOver at zero, which ranks
 * kills, picks win, draw or loss, and banks coins into PlayerPrefs. Score, coins and newWave are
 * static, so Start resets them for each match.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using EasyMobile;

public class WaveSpawner : MonoBehaviour {
	/// <summary>
	/// Per-wave enemy counts: numOfEnemies[i] is how many of enemies[i] the wave holds, so it needs
	/// at least enemies.Length entries. SpawnWave decrements entries as it spawns, so the array
	/// holds only what is still to come.
	/// </summary>
	[Serializable]
	public class Wave
	{
		public int[] numOfEnemies;

	    	

	}

	/// <summary>
	/// Set by DecEnemy when a wave's last enemy dies; the next Update handles the wave end and
	/// clears it.
	/// </summary>
	public static bool newWave = false;
	public GameObject[] pickups;
	/// <summary>
	/// Quantity[i] is how many copies of pickups[i] to place; the two arrays are parallel.
	/// </summary>
	public int[] Quantity;
	public GameObject[] enemies;
	public GameObject Bot;
	public Wave[] Waves;
	public GameObject SpawnPoints;
	int currentWave = 0;
	public float StartTime = 0f;
	public float TimeBetweenWaves = 0f;
	/// <summary>
	/// Enemies of the current wave not yet killed, spawned or not; IncEnemy fills it before
	/// SpawnWave runs.
	/// </summary>
	int enemiesLeft = 0;
	/// <summary>
	/// Running sum of kill scores in the current wave; DecEnemy adds the whole sum to totalScore on
	/// each kill, so later kills in a wave are worth more.
	/// </summary>
	int enemyKilledScore = 0;

	//1 min=60s - multiplayer game time
	public float SoloMultiplayerTime = 0f;
	public float DuoMultiplayerTime = 0f;


	public Text TimerText;
	public Text EnemiesLeftText;
	public GameObject endWavePanel;
	public GameObject betweenWaveTimerPanel;

	public GameObject gamePanel;
	public GameObject endMultiplayerGamePanel;

	public GameObject killCounter;
	public Text betweenWaveTimerText;
	public Text totalScoreText;
	public Text coinText;
	public Text multiplayerTimer;

	public Text player1_N;
	public Text player1_S;
	public Text player2_N;
	public Text player2_S;

	public GameObject winLoseGame;

	public GameObject threeKills;
	public GameObject fiveKills;
	public GameObject eightKills;


	/// <summary>
	/// Local player's kills in both timed modes; addKill also publishes it as the Kills property.
	/// </summary>
	int onlineKills =0;
	int currentEnemies = 0;
	/// <summary>
	/// Enemies spawned and still alive in the current wave; SpawnWave stops once it passes 3,
	/// capping live enemies at four.
	/// </summary>
	int waitEnemies = 0;



	public static int totalScore = 0;
	public static int coins = 0;

	//UI References
	public AudioSource StartBeep;
	public AudioSource EndBeep;
	public AudioSource cheerSFX;
	public AudioSource booSFX;

	/// <summary>
	/// Seconds since SpawnWave started the current wave, used by the clear-time bonus in Update.
	/// </summary>
	float waveTime;
	string botName;

	bool waveStarted = false;

	GameObject playerP;

	public string[] botNames;

	// Use this for initialization
	void Start () {

		// Static fields keep their values across scene loads, so each match starts from zero here.
		currentWave=0;
		enemiesLeft=0;
		newWave = false;
		coins = 0;
		totalScore = 0;


		if (!GameManager.isMultiplayer){

			if (GameManager.botMultiplayer){
				
				// Integer Random.Range excludes its upper bound, so the name is a botNames entry
				// followed by a number from 50 to 5999.
				botName=botNames[UnityEngine.Random.Range(0,botNames.Length)]+UnityEngine.Random.Range(50,6000).ToString();
				EnemiesLeftText.gameObject.SetActive (false);
				killCounter.SetActive(true);
				totalScoreText.gameObject.SetActive(false);
				multiplayerTimer.gameObject.SetActive(true);
				SpawnPickups();
				// RandomNavmeshLocation returns the origin when sampling fails, so the bot then
				// drops in 4 units above it.
				Vector3 spawnPosition =RandomNavmeshLocation(spawnRadius);
				spawnPosition.y+=4.0f;
				Instantiate(Bot,spawnPosition, Quaternion.identity);
				crosshairBehaviour.S.reFindEnemies();
				UpdateScoreBoardBot();
				StartCoroutine (MultiplayerTimer (SoloMultiplayerTime));
			} else{
				playerP = GameObject.FindGameObjectWithTag("Player");
				// Solo wave mode: a StartTime countdown, then the first wave.
				StartCoroutine (StartTimer (StartTime));
				SpawnPickups();
			}
		}

		if (GameManager.isMultiplayer) {
			killCounter.SetActive (true);
			UpdateScoreBoard ();
			totalScoreText.gameObject.SetActive (false);
			multiplayerTimer.gameObject.SetActive (true);

			// Only the master client places room-owned pickups and runs the clock, so each happens
			// once per room.
			if (PhotonNetwork.player.IsMasterClient) {

				SpawnPickupsOnline ();
				if (GameManager.isDuo) {
					StartCoroutine (MultiplayerTimer (DuoMultiplayerTime));
				} else {
					StartCoroutine (MultiplayerTimer (SoloMultiplayerTime));
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if (waveStarted) {
			waveTime += Time.deltaTime;
		}

		if (newWave) {

			cheerSFX.Play();

			// Checked before currentWave is incremented, so an ad shows after clearing waves 0, 3,
			// 6 and so on.
			if (currentWave % 3 == 0) {
				AdManager.instance.showInterAD ();
			}
			currentEnemies = 0;
			waitEnemies = 0;
			// Integer math: currentWave * 25 is divided by the whole seconds of waveTime, at least
			// one. Example: wave 4 cleared in 20.7s adds 500 + 100/20 = 505.
			totalScore += 500 + currentWave * 25 / Mathf.Max (1, (int)waveTime);
			enemyKilledScore = 0;
			totalScoreText.text = totalScore.ToString ();

			newWave = false;
			waveStarted = false;
			currentWave++;
			waveTime = 0f;
			// Clearing the last wave ends the run as a death does.
			if (currentWave == Waves.Length) {
				GameManager.instance.EndGame ();
				return;
			}
			//Start next wave by timer
			betweenWaveTimerPanel.SetActive (true);
			EnemiesLeftText.gameObject.SetActive (false);
			StartCoroutine (NextWaveTimer (TimeBetweenWaves));
		}
	}

	/// <summary>
	/// Instead of looping, each call shows t, waits a second and starts a fresh coroutine with t
	/// minus one. StartTime 3 shows 3, 2, 1 with a beep each, then spawns. IncEnemy must count the
	/// whole wave before SpawnWave, because SpawnWave decrements the counts it spawns.
	/// </summary>
	IEnumerator StartTimer(float t){

		if(t<=0){
			TimerText.text = t.ToString ();
			TimerText.gameObject.SetActive (false);
			for (int i = 0; i < enemies.Length; i++) {
				for (int j = 0; j < Waves[currentWave].numOfEnemies [i]; j++) {
					IncEnemy ();
				}
			}

			SpawnWave ();
			EndBeep.Play();

		} else{
			StartBeep.Play();
			TimerText.text = t.ToString ();
			yield return new WaitForSeconds (1.0f);
			t--;
			StartCoroutine (StartTimer(t));
		}

	}

	/// <summary>
	/// Same recursion as StartTimer, but it beeps only at 3 or less: TimeBetweenWaves 5 shows 5 to
	/// 1 and beeps on 3, 2, 1. At zero it hides the panel, counts the wave and spawns it.
	/// </summary>
	IEnumerator NextWaveTimer(float t){

		if(t<=0){
			//Play next wave
			betweenWaveTimerText.text = t.ToString ();
			betweenWaveTimerPanel.SetActive (false);
			EnemiesLeftText.gameObject.SetActive (true);
			for (int i = 0; i < enemies.Length; i++) {
				for (int j = 0; j < Waves[currentWave].numOfEnemies [i]; j++) {
					IncEnemy ();
				}
			}

			SpawnWave ();
			EndBeep.Play();
		} else{
			if (t <= 3) {
				StartBeep.Play();
			}
			betweenWaveTimerText.text = t.ToString ();
			yield return new WaitForSeconds (1.0f);
			t--;

			StartCoroutine (NextWaveTimer(t));


		}
	}

	/// <summary>
	/// Respawn countdown shown on the between-wave panel for currentlyDead; at zero it only hides
	/// the panel.
	/// </summary>
	IEnumerator respawningTimer(float t){

		if(t<=0){
			betweenWaveTimerText.text = t.ToString ();
			betweenWaveTimerPanel.SetActive (false);

		} else{
			betweenWaveTimerText.text = t.ToString ();
			yield return new WaitForSeconds (1.0f);
			t=t-1.0f;

			StartCoroutine (respawningTimer(t));


		}
	}

	/// <summary>
	/// Waits before decrementing, so the first value sent is t minus one; after sending 0, the next
	/// tick goes negative and stops. Bot mode updates the local display. Room mode sends the value
	/// to all clients through the gameTimer RPC on the first object found tagged Player.
	/// </summary>
	public IEnumerator MultiplayerTimer(float t){
		yield return new WaitForSeconds (1.0f);
		t = t - 1f;
		if (t >= 0) {
			if (GameManager.botMultiplayer) {
				changeTime (t);
			} else {
				GameObject.FindGameObjectWithTag ("Player").GetComponent<PhotonView> ().RPC ("gameTimer", PhotonTargets.All, t);
			}
			StartCoroutine (MultiplayerTimer (t));
		}
	}
	/// <summary>
	/// 125 seconds shows as 2:05. GameOver fires only when t equals zero exactly, which the timer
	/// reaches when it starts from a whole number of seconds.
	/// </summary>
	public void changeTime(float t){
		int minutes = Mathf.FloorToInt (t / 60f);
		int seconds = Mathf.FloorToInt (t - minutes * 60);
		multiplayerTimer.text = string.Format ("{0:0}:{1:00}", minutes, seconds);

		if (t == 0) {
			GameOver ();

		}
	}

	/// <summary>
	/// With numOfEnemies {3, 2}: three of type 0 spawn (waitEnemies 3), one of type 1 (waitEnemies
	/// 4), then the check stops the loop, leaving {0, 1}. The next kill drops waitEnemies to 3, and
	/// the call from DecEnemy spawns the last one.
	/// </summary>
	void SpawnWave() {

		waveStarted = true;
		for (int i = 0; i < enemies.Length; i++) {
			for (int j = Waves [currentWave].numOfEnemies [i]; j > 0; j--) {
				// break leaves only this type's loop; each later type hits the same check at once.
				if (waitEnemies>3)
					break;
				waitEnemies++;
				currentEnemies++;
				Vector3 spawnPosition = RandomNavmeshLocation(spawnRadius);
					spawnPosition.y=spawnPosition.y+6.0f;
				Instantiate(enemies[i], spawnPosition, Quaternion.identity);
				Waves [currentWave].numOfEnemies [i]--;

			}
		}
		crosshairBehaviour.S.reFindEnemies();
	}

	public float spawnRadius = 240f;
	/// <summary>
	/// Places each pickup prefab at random navmesh points around this object, keeping the prefab's
	/// own rotation.
	/// </summary>
	void SpawnPickups() {



		for (int i = 0; i < Quantity.Length; i++) {
			for (int j = 0; j < Quantity[i]; j++) {
					Vector3 spawnPosition = RandomNavmeshLocation(spawnRadius);


				Instantiate(pickups[i], spawnPosition, pickups[i].transform.rotation);
			}
		}

	}

	void SpawnPickupsOnline() {



		for (int i = 0; i < Quantity.Length; i++) {
			for (int j = 0; j < Quantity[i]; j++) {
					Vector3 spawnPosition = RandomNavmeshLocation(spawnRadius);


				// Created as a networked room object by prefab name, so clients receive the same
				// pickups instead of placing their own.
				PhotonNetwork.InstantiateSceneObject(pickups[i].name, spawnPosition, pickups[i].transform.rotation,0,null);
			}
		}




	}

	/// <summary>
	/// In a room only the master client places the pickup; other clients do nothing here.
	/// </summary>
	public void ReSpawnPickup(int item) {




		Vector3 spawnPosition = RandomNavmeshLocation(spawnRadius);
		if (GameManager.isMultiplayer) {
			if (PhotonNetwork.player.IsMasterClient) {
				PhotonNetwork.InstantiateSceneObject (pickups [item].name, spawnPosition, pickups [item].transform.rotation, 0, null);
			}
		} else {
			Instantiate (pickups [item], spawnPosition, pickups [item].transform.rotation);
		}

	}
	/// <summary>
	/// Picks a random point in a sphere of the given radius around this object and snaps it to the
	/// nearest navmesh point within that radius, using area mask 1. If nothing is found it returns
	/// Vector3.zero, and callers then apply their height offsets above the world origin.
	/// </summary>
	public Vector3 RandomNavmeshLocation(float radius) {



		Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * radius;
		randomDirection += transform.position;
		UnityEngine.AI.NavMeshHit hit;
		Vector3 finalPosition = Vector3.zero;
		if (UnityEngine.AI.NavMesh.SamplePosition(randomDirection, out hit, radius, 1)) {
			finalPosition = hit.position;
		}
		return finalPosition;
	}

	public void IncEnemy(){
		enemiesLeft++;
		EnemiesLeftText.text = enemiesLeft.ToString ();
	}
	/// <summary>
	/// Scores 10, 10, 10 add 10, 20 and 30, a total of 60. At zero it only sets newWave, and Update
	/// finishes the wave on the next frame. Otherwise it frees a live slot and calls SpawnWave,
	/// which brings in one more enemy if any are left.
	/// </summary>
	public void DecEnemy(int enemyScore){
		enemyKilledScore += enemyScore;
		totalScore += enemyKilledScore;
		totalScoreText.text = totalScore.ToString ();
		enemiesLeft--;
		if(enemiesLeft <= 0){
			newWave = true;
		} else {
			waitEnemies--;
			SpawnWave ();
		}

		crosshairBehaviour.S.reFindEnemies();

		EnemiesLeftText.text = enemiesLeft.ToString ();
	}

	/// <summary>
	/// Coins counted for this match; GameOver adds them to the saved total.
	/// </summary>
	public void coinCollector(){
		coins++;
		coinText.text = coins.ToString ();
	}
	public void coinFromEnemy(int c){
		coins+=c;
		coinText.text = coins.ToString ();
	}



	/// <summary>
	/// Ranks the first object tagged Enemy against the local player by kills and fills both slots.
	/// The two names must differ, since Dictionary.Add throws on a repeated key.
	/// </summary>
	public void UpdateScoreBoardBot(){

		GameObject b=GameObject.FindGameObjectWithTag("Enemy");
		Dictionary<string, int> dict = new Dictionary<string, int>();
		int botKills=b.GetComponent<AItoktok> ().getKills();

		dict.Add(botName,botKills);
		dict.Add(PlayerPrefs.GetString("PlayerName", "You"),onlineKills);

		var resultDict = dict.OrderByDescending(pair => pair.Value).Take(2).ToDictionary(pair => pair.Key, pair => pair.Value);
		player1_N.text = resultDict.ElementAt(0).Key;
		player2_N.text = resultDict.ElementAt(1).Key;
		player1_S.text = resultDict.ElementAt(0).Value.ToString();
		player2_S.text = resultDict.ElementAt(1).Value.ToString();
	}


	/// <summary>
	/// Reads the Name and Kills properties of every room player; each needs both set as a string
	/// and an int, or the casts throw. ElementAt(1) needs at least two players, and only the top
	/// two are shown.
	/// </summary>
	public void UpdateScoreBoard(){

		PhotonPlayer[] players = PhotonNetwork.playerList;
		Dictionary<string, int> dict = new Dictionary<string, int>();

		for (int i = 0; i < players.Length; i++) {
			dict.Add((string)players [i].CustomProperties ["Name"], (int)players [i].CustomProperties ["Kills"]);
		}

		var resultDict = dict.OrderByDescending(pair => pair.Value).Take(players.Length).ToDictionary(pair => pair.Key, pair => pair.Value);
		player1_N.text = resultDict.ElementAt(0).Key;
		player2_N.text = resultDict.ElementAt(1).Key;
		player1_S.text = resultDict.ElementAt(0).Value.ToString();
		player2_S.text = resultDict.ElementAt(1).Value.ToString();
	}

	public void GameOver(){
		AdManager.instance.showInterAD ();
		if (GameManager.isMultiplayer) {
			// Stops every vehicle tagged Player so no one keeps scoring after time runs out.
			GameObject[] cars = GameObject.FindGameObjectsWithTag ("Player");
			for (int i = 0; i < cars.Length; i++) {
				cars [i].GetComponent<RCC_CarControllerV3> ().KillEngine ();
			}

			gamePanel.SetActive (false);

			endMultiplayerGamePanel.SetActive(true);

			PhotonPlayer[] players = PhotonNetwork.playerList;
			Dictionary<string, int> dict = new Dictionary<string, int>();

			string[] sortedPlayers = new string[ players.Length];
			int[] sortedKills = new int[ players.Length];

			int myTeamScore=0;
			int enemyTeamScore=0;

			for (int i = 0; i < players.Length; i++) {


				// In duo, your own entry is labelled You and counts toward myTeamScore; each other
				// player joins a side by comparing their Team property with GameManager.teamNum.
				if (GameManager.isDuo) {
					if (players [i].NickName == PhotonNetwork.player.NickName) {
						sortedPlayers [i] = "You";
						sortedKills [i] = getPlayerKills ();
						myTeamScore = myTeamScore + sortedKills [i];

					} else {
						if((int)players [i].CustomProperties ["Team"] == GameManager.teamNum){
							sortedPlayers [i] = (string)players [i].CustomProperties ["Name"];
							sortedKills [i] = (int)players [i].CustomProperties ["Kills"];
							myTeamScore = myTeamScore + sortedKills [i];
						} else {
							sortedPlayers [i] = (string)players [i].CustomProperties ["Name"];
							sortedKills [i] = (int)players [i].CustomProperties ["Kills"];
							enemyTeamScore = enemyTeamScore + sortedKills [i];
						}
					}

				} else {
					if (players [i].NickName == PhotonNetwork.player.NickName) {
						sortedPlayers [i] = PlayerPrefs.GetString ("PlayerName", "You");
						sortedKills [i] = getPlayerKills ();
					} else {
						sortedPlayers [i] = (string)players [i].CustomProperties ["Name"];
						sortedKills [i] = (int)players [i].CustomProperties ["Kills"];
					}
				}
				dict.Add(sortedPlayers[i],sortedKills[i]);
			}

			var resultDict = dict.OrderByDescending(pair => pair.Value).Take(players.Length).ToDictionary(pair => pair.Key, pair => pair.Value);


			// In duo a win is judged by the team totals, otherwise by the top entry's name matching
			// the saved name.
			if (GameManager.isDuo ? myTeamScore > enemyTeamScore : resultDict.First ().Key == PlayerPrefs.GetString ("PlayerName", "You")) {
				winLoseGame.transform.GetChild (1).gameObject.SetActive (true);
				coinFromEnemy (100);
				cheerSFX.Play ();
			}
			else if(GameManager.isDuo ? myTeamScore == enemyTeamScore : getPlayerKills () == resultDict.First ().Value){
				winLoseGame.transform.GetChild (2).gameObject.SetActive (true);
				cheerSFX.Play ();
			}
			else {
				winLoseGame.transform.GetChild (0).gameObject.SetActive (true);
				booSFX.Play ();
			}

			// Only the first two ranked entries reach the board; the switch ignores later ones.
			int i2=0;
			foreach(KeyValuePair<string,int> item in resultDict){
				switch (i2) {
				case 0:
					player1_N.text = item.Key;
					player1_S.text = item.Value.ToString ();
					break;
				case 1:
					player2_N.text = item.Key;
					player2_S.text = item.Value.ToString ();
					break;
				}
				i2++;
			}
		} else if (GameManager.botMultiplayer) {
			
			GameObject bot=GameObject.FindGameObjectWithTag("Enemy");
			bot.GetComponent<RCC_CarControllerV3> ().KillEngine ();
			gamePanel.SetActive (false);

			endMultiplayerGamePanel.SetActive(true);


			Dictionary<string, int> dict = new Dictionary<string, int>();
			int botKills=bot.GetComponent<AItoktok> ().getKills();
			dict.Add(botName,botKills);
			dict.Add(PlayerPrefs.GetString("PlayerName", "You"),onlineKills);

			var resultDict = dict.OrderByDescending(pair => pair.Value).Take(2).ToDictionary(pair => pair.Key, pair => pair.Value);

				// A win needs your name at the top; otherwise equal kills count as a draw, and
				// anything else as a loss.
				if (resultDict.First ().Key == PlayerPrefs.GetString ("PlayerName", "You")) {
					winLoseGame.transform.GetChild (1).gameObject.SetActive (true);
					coinFromEnemy (100);
					cheerSFX.Play ();
				}
				else if(botKills==onlineKills){
					winLoseGame.transform.GetChild (2).gameObject.SetActive (true);
					cheerSFX.Play ();
				}
				else {
					winLoseGame.transform.GetChild (0).gameObject.SetActive (true);
					booSFX.Play ();
				}

			int i2=0;
			foreach(KeyValuePair<string,int> item in resultDict){
				switch (i2) {
				case 0:
					player1_N.text = item.Key;
					player1_S.text = item.Value.ToString ();
					break;
				case 1:
					player2_N.text = item.Key;
					player2_S.text = item.Value.ToString ();
					break;
				}
				i2++;
			}

		}else if (GameServices.IsInitialized()) {
			GameServices.ReportScore (totalScore, "The DorroLix King", null);
		} 

		// Runs in every mode: this match's coins are added to the saved Coins total, or become it
		// if none is saved yet.
		if (PlayerPrefs.HasKey("Coins")) {
			int coinsTotal=coins+PlayerPrefs.GetInt("Coins");
			PlayerPrefs.SetInt("Coins",coinsTotal);
		} else {
			PlayerPrefs.SetInt("Coins",coins);
		}



	}

	public Vector3 respawnBot(){


		// Integer Random.Range(0, 8) picks child 0 to 7, so SpawnPoints needs at least eight
		// children.
		Vector3 rez = SpawnPoints.transform.GetChild (UnityEngine.Random.Range (0, 8)).transform.position;
		rez.y = rez.y + 3.0f;

		return rez;

	}
	/// <summary>
	/// True starts a t-second respawn countdown and hides the game panel; false brings the game
	/// panel back.
	/// </summary>
	public void currentlyDead(bool x ,int t){
		if (x) {
			booSFX.Play ();
			gamePanel.SetActive (false);
			betweenWaveTimerPanel.SetActive (true);
			StartCoroutine (respawningTimer(t));
		} else {
			gamePanel.SetActive (true);
		}
	}

	/// <summary>
	/// Samples the navmesh within 25 units of a random spawn point; if that fails, the result is
	/// the origin, still raised to y 3.
	/// </summary>
	public Vector3 respawnPlayer(){
		Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * 25.0f;
		randomDirection += SpawnPoints.transform.GetChild (UnityEngine.Random.Range (0, 8)).position;
		UnityEngine.AI.NavMeshHit hit;
		Vector3 finalPosition = Vector3.zero;
		if (UnityEngine.AI.NavMesh.SamplePosition(randomDirection, out hit, 25, 1)) {
			finalPosition = hit.position;
		}
		finalPosition.y = finalPosition.y + 3.0f;
		return finalPosition;
	}

	/// <summary>
	/// Counts a kill locally in the bot duel; banners fire only when the count equals 3, 5 or 8
	/// exactly.
	/// </summary>
	public void addKillBot(){
		cheerSFX.Play ();
		onlineKills++;
		killCounter.transform.GetChild (0).GetComponent<Text> ().text = onlineKills.ToString ();
		if (onlineKills == 3) {
			StartCoroutine (KillStreakPanel (0));
		} else if (onlineKills == 5) {
			StartCoroutine (KillStreakPanel (1));
		} else if (onlineKills == 8) {
			StartCoroutine (KillStreakPanel (2));
		}
	}

	/// <summary>
	/// Like addKillBot, but also publishes Kills so that UpdateScoreBoard and GameOver on other
	/// clients read the new count.
	/// </summary>
	public void addKill(){
		cheerSFX.Play ();
		onlineKills++;
		killCounter.transform.GetChild (0).GetComponent<Text> ().text = onlineKills.ToString ();
		ExitGames.Client.Photon.Hashtable prop = new ExitGames.Client.Photon.Hashtable ();
		prop.Add ("Kills", onlineKills);

		PhotonNetwork.player.SetCustomProperties (prop, null, false);

		if (onlineKills == 3) {
			StartCoroutine (KillStreakPanel (0));
		} else if (onlineKills == 5) {
			StartCoroutine (KillStreakPanel (1));
		} else if (onlineKills == 8) {
			StartCoroutine (KillStreakPanel (2));
		}
	}

	/// <summary>
	/// Unboxes the published Kills property, so it throws unless that property holds an int.
	/// </summary>
	public int getPlayerKills(){
		return (int)PhotonNetwork.player.CustomProperties ["Kills"];
	}

	/// <summary>
	/// Shows the banner for index 0, 1 or 2 (3, 5 or 8 kills) for two seconds; any other index
	/// shows nothing but still waits.
	/// </summary>
	IEnumerator KillStreakPanel(int x){
		switch (x) {
		case 0:
			threeKills.SetActive (true);
			break;
		case 1:
			fiveKills.SetActive (true);
			break;
		case 2:
			eightKills.SetActive (true);
			break;
	}


		yield return new WaitForSeconds (2f);
		switch (x) {
		case 0:
			threeKills.SetActive (false);
			break;
		case 1:
			fiveKills.SetActive (false);
			break;
		case 2:
			eightKills.SetActive (false);
			break;
		}
	}

}
