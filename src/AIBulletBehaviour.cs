/*
 * Makes an enemy bullet damage the player on contact and show an explosion where it stops. Awake
 * creates one hidden explosion copy per bullet and caches its particle system and audio. A trigger
 * hit moves that copy to the bullet's position, plays it and disables the bullet. A timer disables
 * the bullet after maxLifeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBulletBehaviour : MonoBehaviour
{

    public GameObject Exp;

    private ParticleSystem ExplosionPrefab;

    private AudioSource ExplosionAudio;

    private GameObject ExpInsta;

    public float damage = 5f;

    public float maxLifeTime = 5f;

    private void Awake()
    {
        ExpInsta = Instantiate(Exp);
        ExpInsta.SetActive(false);
        ExplosionPrefab = ExpInsta.GetComponent<ParticleSystem>();
        ExplosionAudio = ExpInsta.GetComponent<AudioSource>();
        StartCoroutine(maxTimeForBullet());
    }


    private void OnTriggerEnter(Collider other)
    {
        // A player hit damages and explodes only if the collider's root has a Rigidbody with
        // HealthControl; otherwise the bullet keeps flying.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Rigidbody rb = other.transform.root.GetComponent<Rigidbody>();
            if (rb != null)
            {
                HealthControl hc = rb.GetComponent<HealthControl>();
                if (hc != null)
                {
                    hc.TakeDamage(damage);
                    OnHitSomething();
                }
            }
        }
        else
        {
            // RCC and Pickups colliders are passed through, and any other layer ends the bullet.
            if (other.gameObject.layer == LayerMask.NameToLayer("RCC"))
            { 
                return;
            }
            else if(other.gameObject.layer != LayerMask.NameToLayer("Pickups")){
                OnHitSomething();
            }
        }
    }
    private void OnHitSomething()
    {
        ExpInsta.SetActive(true);
        ExpInsta.transform.position = transform.position;
        ExplosionPrefab.Play();
        ExplosionAudio.Play();
        // Disabling the bullet also stops its running lifetime coroutine.
        gameObject.SetActive(false);
    }

    IEnumerator maxTimeForBullet()
    {
        yield return new WaitForSeconds(maxLifeTime);
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            ExpInsta.SetActive(false);
        }
    }


    private void OnEnable()
    {
        // Restarts the lifetime timer each time a pooled bullet is reactivated.
        StartCoroutine(maxTimeForBullet());
    }
 }
