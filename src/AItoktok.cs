/*
 * Drives the weapons of an AI vehicle. On each physics step while alive, it casts rays from a
 * rocket emitter and from two bullet emitters. When one hits a non-trigger collider on the target
 * layers outside its own hierarchy, it launches an instantiated rocket or a pair of pooled
 * bullets. Separate flags, each held by a short coroutine, space rockets by AItimeToReload and
 * bullet pairs by TimeBetweenAIBullets. Start dresses the child at index 4 with a random quote,
 * emoji and skin loaded in Awake, and starts a loop that drops a player-targeted TNT or mine every
 * 15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public class AItoktok : MonoBehaviour
{
    public GameObject Rocket_Emitter, Bullet_Emitter_1, Bullet_Emitter_2, Rocket, TNTsmall, TNTbig, Mine;
    GameObject Temporary_Rocket_Handler, Temporary_Bullet_Handler_1, Temporary_Bullet_Handler_2, Player;
    private bulletPooling bulletPoolAI;
    RCC_CarControllerV3 carController;
    private bool rocketfiring = false;
    private bool bulletfiring = false;
    public float distanceToFire = 100, AItimeToReload = 5f, TimeBetweenAIBullets = 0.2f;
    public LayerMask WhatToFireAt;
    public float Rocket_Forward_Force, Bullet_Forward_Force;
    int kills = 0;
    bool isDead = false;
    Sprite[] Quotes,Emojs;
    Material[] Skins;

    void Awake()
    {
        // The pool reference is read once here, so bulletPooling.instance has to be assigned
        // before this Awake for FireBullets to work.
        bulletPoolAI = bulletPooling.instance;
        Quotes = Resources.LoadAll<Sprite>("Quotes");
        Emojs = Resources.LoadAll<Sprite>("Emojs");
        Skins = Resources.LoadAll<Material>("Mats");
    }
    void Start()
    {
      
        Player = GameObject.FindGameObjectWithTag("Player");
        carController = GetComponent<RCC_CarControllerV3>();
        // Integer Random.Range excludes its upper bound, so any loaded sprite can be chosen, but
        // an empty Quotes or Emojs folder gives index 0 on an empty array.
        transform.GetChild(4).GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = Quotes[Random.Range(0, Quotes.Length)];
        transform.GetChild(4).GetChild(2).gameObject.GetComponent<SpriteRenderer>().sprite = Emojs[Random.Range(0, Emojs.Length)];
        // Child 3 reuses the emoji just picked for child 2, so both always show the same sprite.
        transform.GetChild(4).GetChild(3).gameObject.GetComponent<SpriteRenderer>().sprite = transform.GetChild(4).GetChild(2).gameObject.GetComponent<SpriteRenderer>().sprite;
        // Copying into this renderer's own material instance leaves the shared skin asset in
        // Resources unchanged.
        transform.GetChild(4).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.CopyPropertiesFromMaterial(Skins[Random.Range(0, Skins.Length)]);
        StartCoroutine(randomExtraWeapon());
    }

    void FixedUpdate()
    {
        if (!isDead)
        {
            RocketRaycasts();
            BulletRaycasts();
        }
    }

    void RocketRaycasts()
    {
        RaycastHit RocketShots;

        if (Physics.Raycast(Rocket_Emitter.transform.position, Rocket_Emitter.transform.forward, out RocketShots, distanceToFire, WhatToFireAt))
        {
            if (!RocketShots.collider.isTrigger && RocketShots.transform.root != transform)
            {
                if (rocketfiring == false)
                {
                    StartCoroutine("reloadLauncher");
                    Launch();
                }
            }
        }


        
    }
    void BulletRaycasts()
    {
        RaycastHit BulletShots;
        // If either emitter sees a target, both barrels fire, so these flags decide only whether a
        // pair is shot, not which barrel shoots.
        bool Emitter1 = false;
        bool Emitter2 = false;

        if (Physics.Raycast(Bullet_Emitter_1.transform.position, Bullet_Emitter_1.transform.forward, out BulletShots, distanceToFire, WhatToFireAt))
        {
            if (!BulletShots.collider.isTrigger && BulletShots.transform.root != transform)
            {
                Emitter1 = true;
            }
        }
        // The hit struct is shared, but each branch reads it right after its own cast, so the
        // second cast cannot disturb the first result.
        if (Physics.Raycast(Bullet_Emitter_2.transform.position, Bullet_Emitter_2.transform.forward, out BulletShots, distanceToFire, WhatToFireAt))
        {
            if (!BulletShots.collider.isTrigger && BulletShots.transform.root != transform)
            {
                Emitter2 = true;
            }
        }
        if (Emitter1 || Emitter2)
        {
            if (bulletfiring == false)
            {
                // One pair per TimeBetweenAIBullets: with 0.2 seconds, at most five pairs leave
                // per second.
                StartCoroutine("fireBurst");
                FireBullets();
            }
        }
    }

    IEnumerator reloadLauncher()
    {
        rocketfiring = true;
        yield return new WaitForSeconds(AItimeToReload);
        rocketfiring = false;
    }

    public void Launch()
    {
        Temporary_Rocket_Handler = Instantiate(Rocket, Rocket_Emitter.transform.position, Rocket_Emitter.transform.rotation);
        Temporary_Rocket_Handler.GetComponent<Rigidbody>().velocity = Rocket_Emitter.transform.forward * Rocket_Forward_Force;
    }

    void FireBullets()
    {
        // Bullets come from the pool under the BulletAI key, and each gets the same speed along
        // its own emitter's forward.
        Temporary_Bullet_Handler_1 = bulletPoolAI.spawnObject("BulletAI", Bullet_Emitter_1.transform.position, Bullet_Emitter_1.transform.rotation);
        Temporary_Bullet_Handler_2 = bulletPoolAI.spawnObject("BulletAI", Bullet_Emitter_2.transform.position, Bullet_Emitter_2.transform.rotation);
        Temporary_Bullet_Handler_1.GetComponent<Rigidbody>().velocity = Bullet_Emitter_1.transform.forward * Bullet_Forward_Force;
        Temporary_Bullet_Handler_2.GetComponent<Rigidbody>().velocity = Bullet_Emitter_2.transform.forward * Bullet_Forward_Force;

    }
    IEnumerator fireBurst()
    {
        bulletfiring = true;
        yield return new WaitForSeconds(TimeBetweenAIBullets);
        bulletfiring = false;
    }

   IEnumerator randomExtraWeapon()
    {
        // Each cycle waits 15 seconds, drops a weapon at the vehicle's current position unless it
        // is dead, then starts a fresh copy of itself, so the loop runs for the component's
        // lifetime. While dead, a cycle's drop is skipped but the loop goes on.
        yield return new WaitForSeconds(15);
      
        if (!isDead)
        {
            Vector3 respawnPos = this.transform.position;
            // Random.Range(0, 3) yields 0, 1 or 2, one per case, each equally likely.
            switch (Random.Range(0, 3))
            {
                case 0:
                    GameObject ExtraTNTbig = Instantiate(TNTbig, respawnPos, Quaternion.identity);
                    // For TNT the tntBehaviour sits on the prefab's first child, while the mine
                    // carries mineBehaviour on its root. Either way the drop is aimed at the
                    // Player layer.
                    ExtraTNTbig.transform.GetChild(0).GetComponent<tntBehaviour>().targetlayer = tntBehaviour.TargetLayer.Player;
                    break;
                case 1:
                    GameObject ExtraTNTsm = Instantiate(TNTsmall, respawnPos, Quaternion.identity);
                    ExtraTNTsm.transform.GetChild(0).GetComponent<tntBehaviour>().targetlayer = tntBehaviour.TargetLayer.Player;
                    break;

                case 2:
                    GameObject ExtraMine = Instantiate(Mine, respawnPos, Quaternion.identity);
                    ExtraMine.GetComponent<mineBehaviour>().targetlayer = mineBehaviour.TargetLayer.Player;
                    break;

            }
        }
        StartCoroutine(randomExtraWeapon());
    }

    public void addKill()
    {
        kills++;
    }
    public int getKills()
    {
        return kills;
    }
    /// <summary>
    /// Flips the dead flag on each call, so two calls restore the earlier state. While dead,
    /// FixedUpdate fires nothing and no extra weapon is dropped.
    /// </summary>
    public void SetStatus()
    {
        if(isDead)
        {
            isDead = false;
        }
        else
        {
            isDead = true;
        }
    }
}
