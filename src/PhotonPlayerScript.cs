/*
 * Runs the per-car network messages: RPCs bump a shared static counter, set the car's team, name
 * and skin, pass the timer, scoreboard and pickup respawns to the WaveSpawner, and build bullets,
 * bombs and traps at the car's child emitters on each client that receives them. Shots and bombs
 * made here target the RCC layer and carry the owner's nickname as launcher, while a trap's target
 * depends on whether this client owns the car. Several RPCs read the PhotonView that Awake caches.
 */
using UnityEngine;

/// <summary>
/// Network side of a player car: its team, and the RPCs every client runs on it.
/// </summary>
public class PhotonPlayerScript : MonoBehaviour {
    public int myTeam;
    public GameObject Bomb;
    public GameObject TNTbig;
    public GameObject TNTsmall;
    public GameObject Mine;
    PhotonView photonView;

    void Awake()
    {
        photonView = GetComponent<PhotonView>();
        // Cars of other players are on RCC, the layer this client's shots and traps aim at.
        if (GameManager.isMultiplayer && !photonView.isMine)
            gameObject.layer = LayerMask.NameToLayer("RCC");
    }

    [PunRPC]
    void incrementID()
    {
        // Each receiving client increments its own static, so the value counts how often this RPC
        // arrived on that client.
        GameManager.playerID++;
    }

    [PunRPC]
    void assignTeam(int team)
    {
        myTeam = team;
    }

    [PunRPC]
    void findFriend(int team)
    {
        // The team argument is not used; this does the same as findPlayers.
        crosshairBehaviour.S.reFindPlayers();
    }

    [PunRPC]
    void findPlayers()
    {
        crosshairBehaviour.S.reFindPlayers();
    }

    [PunRPC]
    void ChangeName(string newName)
    {
        gameObject.name = newName;
    }

    [PunRPC]
    void playerSkin(string q, string e, string m)
    {
        // Child 4 is the skin holder, whose children are 0 mesh, 1 quote, 2 and 3 emojis.
        Transform skin = transform.GetChild(4);
        // A part is replaced only when its name is given; the one emoji name fills both emoji
        // renderers.
        if (q != string.Empty)
            skin.GetChild(1).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Quotes/" + q);
        if (e != string.Empty)
        {
            skin.GetChild(2).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Emojs/" + e);
            skin.GetChild(3).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Emojs/" + e);
        }
        if (m != string.Empty)
            skin.GetChild(0).GetComponent<MeshRenderer>().material.CopyPropertiesFromMaterial(Resources.Load<Material>("Mats/" + m));
    }

    [PunRPC]
    void gameTimer(float t)
    {
        FindObjectOfType<WaveSpawner>().changeTime(t);
    }

    [PunRPC]
    void FireOnline(Vector3 dir, float force, int emitter)
    {
        Transform e = transform.GetChild(emitter);
        GameObject bullet = bulletPooling.instance.spawnObject("Bullet", e.position, Quaternion.LookRotation(dir));
        bullet.GetComponent<BulletBehaviour>().targetlayer = BulletBehaviour.TargetLayer.RCC;
        bullet.GetComponent<BulletBehaviour>().launcherName = photonView.owner.NickName;
        bullet.GetComponent<Rigidbody>().velocity = dir * force;
    }

    [PunRPC]
    void BombOnline(float force)
    {
        Transform e = transform.GetChild(0);
        GameObject bomb = Instantiate(Bomb, e.position, e.rotation);
        bomb.GetComponent<Rigidbody>().velocity = e.forward * force;
        bomb.GetComponent<BombBehaviour>().targetlayer = BombBehaviour.TargetLayer.RCC;
        bomb.GetComponent<BombBehaviour>().launcherName = photonView.owner.NickName;
    }

    [PunRPC]
    void extraWeapon(int weapon)
    {
        // On this client another player's trap waits for this client's car.
        mineBehaviour.TargetLayer target = photonView.isMine ? mineBehaviour.TargetLayer.RCC : mineBehaviour.TargetLayer.Player;
        // weapon uses EntityTag numbers: 1 TNTbig, 2 TNTsmall, 3 mine; any other value spawns
        // nothing.
        switch (weapon)
        {
            case 1:
                // TNT prefabs keep their tntBehaviour on child 0, the mine keeps it on its root.
                Instantiate(TNTbig, transform.position, Quaternion.identity).transform.GetChild(0).GetComponent<tntBehaviour>().targetlayer = target;
                break;
            case 2:
                Instantiate(TNTsmall, transform.position, Quaternion.identity).transform.GetChild(0).GetComponent<tntBehaviour>().targetlayer = target;
                break;
            case 3:
                Instantiate(Mine, transform.position, Quaternion.identity).GetComponent<mineBehaviour>().targetlayer = target;
                break;
        }
    }

    // Every client's board follows the players' published Kills.
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        FindObjectOfType<WaveSpawner>().UpdateScoreBoard();
    }

    [PunRPC]
    void respawnPick(int item)
    {
        FindObjectOfType<WaveSpawner>().ReSpawnPickup(item);
    }
}
