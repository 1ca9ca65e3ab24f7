/*
 * Handles a pooled bullet. On trigger contact with the target layer, it damages the HealthControl
 * on the hit root, then plays a hit effect and deactivates itself rather than being destroyed.
 * Each bullet owns one effect instance, made in Awake and moved to the hit point on every reuse.
 * Each enable zeroes the velocity and restarts the lifetime timer, which deactivates the bullet
 * and its effect after maxLifeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public enum TargetLayer
    {
        Player, RCC
    };
    public TargetLayer targetlayer;
    public float damage = 5f;
    public float maxLifeTime = 5f;
    public GameObject Exp;
    private ParticleSystem ExplosionPrefab;
    private AudioSource ExplosionAudio;
    private GameObject ExpInsta;
    public string launcherName;

    void Awake()
    {
        // One effect object per bullet is created up front and reused on every hit instead of
        // being instantiated each time.
        ExpInsta = Instantiate(Exp);
        ExplosionPrefab = ExpInsta.GetComponent<ParticleSystem>();
        ExplosionAudio = ExpInsta.GetComponent<AudioSource>();
        ExpInsta.SetActive(false);
        StartCoroutine(maxTimeForBullet());
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(targetlayer.ToString()))
        {
            // If a target-layer object's root has no Rigidbody, the bullet neither deals damage
            // nor stops.
            Rigidbody rigidbody = other.transform.root.GetComponent<Rigidbody>();
            // apply reduce health from vehicle /take damage
            if (rigidbody != null)
            {
                HealthControl hp = rigidbody.GetComponent<HealthControl>();
                // Only the launching client applies damage, and in duo mode only to another team,
                // yet every client ends the bullet on this hit.
                if (GameManager.isMultiplayer)
                {
                    if (launcherName == PhotonNetwork.player.NickName )
                    {
                        if (GameManager.isDuo)
                        {
                            if (other.transform.root.GetComponent<PhotonPlayerScript>().myTeam != GameManager.teamNum)
                            {
                                
                                if (hp != null) hp.TakeDamage(damage);
                            }
                        }
                        else
                        {
                            
                            if (hp != null) hp.TakeDamage(damage); 
                        } 
                    }
                    hitSomething();
                }
                else
                {
                    if (hp != null) hp.TakeDamage(damage);
                    hitSomething();
                }
                
            }
        }
        else if (other.gameObject.layer != LayerMask.NameToLayer("Pickups"))
        {
            // Contacts on the Pickups layer are passed through; any other non-target contact stops
            // the bullet.
            hitSomething();
        }
    }



    IEnumerator maxTimeForBullet()
    {
        yield return new WaitForSeconds(maxLifeTime);

        // Skips the shutdown when a hit has already deactivated the bullet.
        if (gameObject.activeInHierarchy)
        {//kill bullet after max life time pass
            gameObject.SetActive(false);
            ExpInsta.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Clears speed left from the last use, so a reused bullet is at rest until its spawner
        // gives it a new velocity.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        StartCoroutine(maxTimeForBullet());
    }

    void hitSomething()
    {
        //play particle
        ExpInsta.transform.position = transform.position;
        ExpInsta.SetActive(true);
        ExplosionPrefab.Play();
        // play audio
        ExplosionAudio.Play();

        //stop and disable this bullet
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        gameObject.SetActive(false);


    }
}
