/*
 * Handles a coin pickup on trigger contact. A player adds a coin through the WaveSpawner and
 * causes a replacement coin to spawn. In bot multiplayer, an enemy only removes the coin and
 * respawns it. Both cases play a short effect and destroy the coin's root object.
 */
using UnityEngine;
public class coinBehaviour : MonoBehaviour {
    WaveSpawner waveSpawnerScript;
    public GameObject pickupEffect;
    private void Awake()
    {
        waveSpawnerScript = FindObjectOfType<WaveSpawner>();
    }
    void OnTriggerEnter(Collider other)
    {
        // Checks the tag of the collider's root, so any child collider of a player or enemy
        // counts.
        if (other.transform.root.tag == "Player")
        {
            if (GameManager.isMultiplayer)
            {
                // Only the client that owns the touching player adds the coin and sends the
                // respawn RPC to all clients, so the coin is counted once.
                if (other.transform.root.GetComponent<PhotonView>().isMine) {
                    waveSpawnerScript.coinCollector();
                    other.transform.root.GetComponent<PhotonView>().RPC("respawnPick", PhotonTargets.All, (int)EntityTag.coin);
                }
            }
            else
            {
                waveSpawnerScript.coinCollector();
                waveSpawnerScript.ReSpawnPickup((int)EntityTag.coin);
            }
            // The effect and destruction run on every client that sees the contact, whoever owns
            // the player; the effect copy is removed after 1 second.
            GameObject effectHandler = Instantiate(pickupEffect, transform.position, transform.rotation);
            Destroy(effectHandler, 1);
            Destroy(transform.root.gameObject);
        }
        else if (other.transform.root.tag == "Enemy" && GameManager.botMultiplayer)
        {
            waveSpawnerScript.ReSpawnPickup((int)EntityTag.coin);
            GameObject effectHandler = Instantiate(pickupEffect, transform.position, transform.rotation);
            Destroy(effectHandler, 1);
            Destroy(transform.root.gameObject);
        }
    }
}
