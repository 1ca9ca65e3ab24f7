/*
 * Turns a weapon pickup into the extra weapon when a car enters its trigger. With multiplayer on,
 * only the locally owned car takes the weapon, and its respawnPick RPC has each client's spawner
 * replace the pickup; otherwise the weapon is taken and the local spawner respawns it, and in bot
 * mode an Enemy-tagged root only respawns it. Any other contact returns; every handled one, a
 * remote car included, plays the effect for one second and destroys the pickup's root.
 */
using UnityEngine;
/// <summary>
/// Weapon pickup: hands its weapon to the extra-weapon button, asks for a new pickup, plays an
/// effect and destroys the pickup's whole root.
/// </summary>
public class weaponBehaviour : MonoBehaviour {
    WaveSpawner waveSpawnerScript;
    public EntityTag weapon;
    public GameObject pickupEffect;
    private void Awake()
    {
        waveSpawnerScript = FindObjectOfType<WaveSpawner>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            if (GameManager.isMultiplayer)
            {
                if (other.transform.root.GetComponent<PhotonView>().isMine) {
                    takeWeapon();
                    other.transform.root.GetComponent<PhotonView>().RPC("respawnPick", PhotonTargets.All, (int)weapon);
                }
            }
            else
            {
                takeWeapon();
                waveSpawnerScript.ReSpawnPickup((int)weapon);
            }
        }
        else if (other.transform.root.tag == "Enemy" && GameManager.botMultiplayer)
        {
            waveSpawnerScript.ReSpawnPickup((int)weapon);
        }
        else
        {
            return;
        }
        GameObject effectHandler = Instantiate(pickupEffect, transform.position, transform.rotation);
        Destroy(effectHandler, 1);
        Destroy(transform.root.gameObject);
    }
    void takeWeapon()
    {
        extraWeapon button = FindObjectOfType<extraWeapon>();
        button.weaponPicked = (int)weapon;
        button.changeSprite();
    }
}
