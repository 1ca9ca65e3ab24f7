/*
 * Runs a UI button that places one chosen extra weapon at the local player. Setting weaponPicked
 * and then calling changeSprite shows that weapon's sprite and enables the button. PlaceTrap then
 * spawns the weapon, either locally or through a Photon RPC to all clients, resets the choice and
 * disables the button again. Start finds the player and uses its first child as the bomb emitter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class extraWeapon : MonoBehaviour {
    public GameObject TNTsmall;
    public GameObject TNTbig;
    public GameObject Mine;
    public GameObject Bomb;

    public Sprite TNTsmallPNG;
    public Sprite TNTbigPNG;
    public Sprite MinePNG;
    public Sprite BombPNG;

    GameObject Player;
    GameObject Temporary_Bomb_Handler;
    /// <summary>
    /// Weapon codes: 0 none, 1 big TNT, 2 small TNT, 3 mine, 4 bomb.
    /// </summary>
    public int weaponPicked;


    GameObject Weapon_Emitter;
    public float Bomb_Forward_Force;

    void Start () {
        if (GameManager.isMultiplayer)
        {
            var playersInGame = GameObject.FindGameObjectsWithTag("Player");
            foreach(GameObject p in playersInGame)
            {
                // This picks the player whose PhotonView owner has the local player's nickname; if
                // none matches, Player stays null.
                if(p.GetComponent<PhotonView>().owner.NickName == PhotonNetwork.player.NickName)
                {
                    Player = p;
                    Weapon_Emitter = Player.transform.GetChild(0).transform.gameObject;
                    break;
                }
            }
        }
        else
        {
            Player = GameObject.FindGameObjectWithTag("Player");
            // The player's first child sets the bomb's spawn position, rotation and launch
            // direction.
            Weapon_Emitter = Player.transform.GetChild(0).transform.gameObject;
        }

        // The button stays disabled until changeSprite enables it.
        GetComponent<Button>().interactable = false;
    }
    public void PlaceTrap()
    {
        if (GameManager.isMultiplayer)
        {
            // The bomb has its own RPC that carries the launch force, while every other code, 0
            // included, is sent as the weapon number.
            if (weaponPicked == 4)
            {
                Player.GetComponent<PhotonView>().RPC("BombOnline", PhotonTargets.All, Bomb_Forward_Force);
            }
            else
            {
                Player.GetComponent<PhotonView>().RPC("extraWeapon", PhotonTargets.All, weaponPicked);
            }
        }
        else
        {
            var playerPos = Player.transform.position;
            switch (weaponPicked)
            {
                // Code 0 spawns nothing but still resets and disables the button below.
                case 0:
                    break;
                case 1:
                //TNT big
                    Instantiate(TNTbig, playerPos, Quaternion.identity);
                    break;
                case 2:
                //TNT small
                    Instantiate(TNTsmall, playerPos, Quaternion.identity);
                    break;
                case 3:
                //mine
                    Instantiate(Mine, playerPos, Quaternion.identity);
                    break;
                case 4:
                //bomb
                    Temporary_Bomb_Handler = Instantiate(Bomb, Weapon_Emitter.transform.position, Weapon_Emitter.transform.rotation);
                    // The bomb flies along the emitter's forward axis, so a force of 10 gives a
                    // speed of 10.
                    Temporary_Bomb_Handler.GetComponent<Rigidbody>().velocity = Weapon_Emitter.transform.forward * Bomb_Forward_Force;
                    Temporary_Bomb_Handler.GetComponent<BombBehaviour>().targetlayer = BombBehaviour.TargetLayer.RCC;
                    break;
            }
        }
        weaponPicked = 0;
        GetComponent<Button>().interactable = false;
    }
    public void changeSprite()
    {
        switch (weaponPicked)
        {
            case 1:
                GetComponent<Image>().sprite = TNTbigPNG;
                break;
            case 2:
                GetComponent<Image>().sprite = TNTsmallPNG;
                break;
            case 3:
                GetComponent<Image>().sprite = MinePNG;
                break;
            case 4:
                GetComponent<Image>().sprite = BombPNG;
                break;
            // Any other code, 0 included, keeps the current sprite but still enables the button.
            default:
                break;
        }
        GetComponent<Button>().interactable = true;
    }
}
