/*
 * Tracks a car's health and handles its death by game mode. TakeDamage lowers the health, shows
 * the hit and, online, publishes the new value; at or below zero it calls OnDeath once, guarded by
 * m_Dead. OnDeath credits the kill and then destroys the car, ends the game, or starts a respawn
 * coroutine. Refill restores the health and clears m_Dead, and the respawn coroutines call it
 * after they wait and move the car.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Health of a car. At zero: solo enemies are destroyed and the player's game ends; in a bot
/// match and online the dead car respawns after m_RespawnTime seconds.
/// </summary>
public class HealthControl : MonoBehaviour {
    public float m_StartingHealth = 100f;
    public int m_RespawnTime = 3;
    public FloatingDamage m_FloatingDamage;
    float m_CurrentHealth;
    bool m_Dead;

    void Awake()
    {
        m_CurrentHealth = m_StartingHealth;
    }

    public void TakeDamage(float amount)
    {
        // Hits landing between death and refill are dropped, so OnDeath cannot fire twice during
        // the respawn wait.
        if (m_Dead)
            return;
        m_CurrentHealth -= amount;
        if (m_FloatingDamage != null)
        {
            m_FloatingDamage.setDamage(amount.ToString());
            m_FloatingDamage.gameObject.SetActive(true);
        }
        if (GameManager.isMultiplayer)
            publishHP();
        // Health is not clamped: with 100 health and 40-damage mines, the health goes 100, 60, 20,
        // then -20, so the third hit kills.
        if (m_CurrentHealth <= 0f)
            OnDeath();
    }

    void publishHP()
    {
        ExitGames.Client.Photon.Hashtable prop = new ExitGames.Client.Photon.Hashtable();
        // The value published under "HP" can be negative, as in the -20 above.
        prop.Add("HP", m_CurrentHealth);
        GetComponent<PhotonView>().owner.SetCustomProperties(prop);
    }

    void OnDeath()
    {
        m_Dead = true;
        WaveSpawner waveSpawnerScript = FindObjectOfType<WaveSpawner>();
        if (GameManager.isMultiplayer)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                StartCoroutine(respawnPlayer(waveSpawnerScript));
            }
            else
            {
                // Damage is applied by the shooter's client only, so this client made the kill.
                waveSpawnerScript.addKill();
                // The remote copy is reset at once so that later hits on it are not dropped by
                // m_Dead.
                refill();
            }
        }
        else if (GameManager.botMultiplayer)
        {
            AItoktok bot = GetComponent<AItoktok>();
            if (bot != null)
            {
                waveSpawnerScript.addKillBot();
                waveSpawnerScript.UpdateScoreBoardBot();
                bot.SetStatus();
                StartCoroutine(respawnBot(waveSpawnerScript, bot));
            }
            else
            {
                // A player death is credited to the bot found by the Enemy tag.
                GameObject.FindGameObjectWithTag("Enemy").GetComponent<AItoktok>().addKill();
                waveSpawnerScript.UpdateScoreBoardBot();
                StartCoroutine(respawnPlayer(waveSpawnerScript));
            }
        }
        else if (tag == "Enemy")
        {
            // EnemyCounter counts the kill when the car is destroyed.
            Destroy(gameObject);
        }
        else
        {
            // Full again for a revive by rewarded ad.
            refill();
            // MenuManager.Start sets the time scale back to 1.
            Time.timeScale = 0;
            GameManager.instance.EndGame();
        }
    }

    void refill()
    {
        m_CurrentHealth = m_StartingHealth;
        m_Dead = false;
        if (GameManager.isMultiplayer)
            publishHP();
    }

    IEnumerator respawnBot(WaveSpawner waveSpawnerScript, AItoktok bot)
    {
        yield return new WaitForSeconds(m_RespawnTime);
        transform.position = waveSpawnerScript.respawnBot();
        refill();
        bot.SetStatus();
    }

    IEnumerator respawnPlayer(WaveSpawner waveSpawnerScript)
    {
        // The dead flag is raised before the wait and cleared only after the car is moved and
        // refilled.
        waveSpawnerScript.currentlyDead(true, m_RespawnTime);
        yield return new WaitForSeconds(m_RespawnTime);
        transform.position = waveSpawnerScript.respawnPlayer();
        refill();
        waveSpawnerScript.currentlyDead(false, 0);
    }
}
