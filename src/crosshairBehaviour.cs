/*
 * Moves a UI crosshair toward the nearest target in front of the local player and reports that
 * target to the shooting code. A target list is filled on demand: reFindEnemies gathers objects
 * tagged Enemy, and reFindPlayers gathers other players, or only players on another team in duo
 * mode. Each Update picks a target from that list, and targetAimLocked returns the result of the
 * most recent Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class crosshairBehaviour : MonoBehaviour {
    private static crosshairBehaviour _S;

    /// <summary>
    /// The setter only assigns when nothing is stored yet, but Awake writes the field directly, so
    /// the newest instance always becomes S.
    /// </summary>
    public static crosshairBehaviour S
    {
        get { return _S; }
        set
        {
            if (_S == null)
            {
                _S = value;
            }
        }
    }
    private List<GameObject> Enemies = new List<GameObject>();
    public Camera cam;
    public float aimSpeed = 5f;
    GameObject Player;
    int closestIndex;
    bool enemyExist;
    RectTransform crossRect;
    bool found;
    WaveSpawner waveSpawnerScript;
    private void Awake()
    {
        _S = this;
        
    }
    // Use this for initialization
    void Start () {
        waveSpawnerScript = FindObjectOfType<WaveSpawner>();
        crossRect = GetComponent<RectTransform>();  
        if (GameManager.isMultiplayer)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in players)
            {
                // Stops at the first player whose PhotonView belongs to this client; reFindPlayers
                // needs this Player set when in duo mode.
                if (player.GetComponent<PhotonView>().isMine) {
                    Player = player;
                    return;
                }
            }
        }
        else { Player = GameObject.FindGameObjectWithTag("Player"); }

    }
	
	// Update is called once per frame
	void Update () {
        // found is reset every frame, so targetAimLocked returns a target only if the last Update
        // saw one.
        found = false;
        if (enemyExist)
        {
            // Compared against squared distances, so only targets closer than about 316 units (the
            // square root of 100000) can be picked.
            float MinDist = 100000f;
            Vector3 DirFromPlayer;
            float DistFromPlayer;
            for(int i=0;i<Enemies.Count;i++)
            {
                 DirFromPlayer = Player.transform.InverseTransformPoint(Enemies[i].transform.position);
                
                // InverseTransformPoint gives the target's position in the player's local axes: it
                // must be more than 5 units ahead and within 20 units to either side. For example,
                // local (10, 0, 30) qualifies, while (25, 0, 30) is too far to the side.
                if (DirFromPlayer.z > 5f &&(DirFromPlayer.x<20f && DirFromPlayer.x > -20f))
                {
                    DistFromPlayer = (Enemies[i].transform.position - Player.transform.position).sqrMagnitude;
                    if (DistFromPlayer < MinDist)
                    {
                        found = true;
                        MinDist = DistFromPlayer;
                        closestIndex = i;
                    }
                }
            }
            if (found)
            {
                // Moves at most aimSpeed screen pixels per frame toward the target's screen
                // position, so the crosshair slides rather than jumps.
                transform.position = Vector2.MoveTowards(transform.position, cam.WorldToScreenPoint(Enemies[closestIndex].transform.position), aimSpeed);
            }
            else {
              // With no valid target, the crosshair moves back toward the anchored rest point (0,
              // 50) at the same speed.
              crossRect.anchoredPosition=Vector2.MoveTowards(crossRect.anchoredPosition, new Vector2(0f,50f), aimSpeed);
            }
        }
        else {
           crossRect.anchoredPosition = Vector2.MoveTowards(crossRect.anchoredPosition, new Vector2(0f, 50f), aimSpeed);
            }
    }
    public void reFindEnemies()
    {
        GameObject[] temp = GameObject.FindGameObjectsWithTag("Enemy");
        Enemies.Clear();
        if (temp.Length > 0)
        {
            // The whole list is replaced with the current search result; an empty result turns
            // aiming off until the next search.
            Enemies = new List<GameObject>(temp);
            enemyExist = true;
        }
        else
        {
            enemyExist = false;
        }
    }
    public void reFindPlayers()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Enemies.Clear();  
        if (GameManager.isDuo)
        {
            foreach (GameObject player in players)
            {
                // In duo mode, teammates are excluded by comparing myTeam with the local player's
                // team, and the client's own player is never included.
                if (!player.GetComponent<PhotonView>().isMine && player.GetComponent<PhotonPlayerScript>().myTeam != Player.GetComponent<PhotonPlayerScript>().myTeam)
                {
                    Enemies.Add(player);
                }
            }
        }
        else
        {
            foreach (GameObject player in players)
            {
                if (!player.GetComponent<PhotonView>().isMine)
                {
                    Enemies.Add(player);
                }
            }
        }
        if (Enemies.Count > 0)
        {
            enemyExist = true;
        }
        else
        {
            enemyExist = false;
        }
    }
    public GameObject targetAimLocked()
    {
        if (found)
        {
            return Enemies[closestIndex];
        }
        return null;
    }
}
