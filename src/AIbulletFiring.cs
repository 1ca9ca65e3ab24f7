/*
 * Lets an AI car shoot pooled bullets at whatever lies straight ahead of its emitter. Every
 * physics step casts a ray along the emitter's forward axis, limited by distanceToFire and
 * WhatToFireAt. On a solid hit that is not itself, with no cooldown running, it starts the
 * cooldown and launches one "BulletAI" from bulletPooling's shared instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIbulletFiring : MonoBehaviour {
    bulletPooling bulletPoolAI;

    RCC_CarControllerV3 carController;

    public GameObject Bullet_Emitter_1;

    GameObject Temporary_Bullet_Handler_1;

    GameObject Player;

    public float Bullet_Forward_Force = 20f;

    bool firing;

    public float TimeBetweenAIBullets = 0.2f;

    public float distanceToFire = 100;

    public LayerMask WhatToFireAt;

    // Use this for initialization
    private void Awake()
    {
        bulletPoolAI = bulletPooling.instance;
    }

    void Start () {
        Player = GameObject.FindGameObjectWithTag("Player");
        carController = GetComponent<RCC_CarControllerV3>();
    }
	
	void FixedUpdate () {
        FixedRaycasts();	
	}

    void FixedRaycasts() {
        RaycastHit centerHitInfoForAI;

        if (Physics.Raycast(Bullet_Emitter_1.transform.position, Bullet_Emitter_1.transform.forward, out centerHitInfoForAI, distanceToFire, WhatToFireAt))
        {
            // Trigger colliders and hits whose root transform is this object are ignored, so it
            // does not fire at triggers or at itself.
            if (!centerHitInfoForAI.collider.isTrigger)
            {
                if(centerHitInfoForAI.transform.root != transform)
                    if (!firing)
                    {
                        // StartCoroutine runs fireBurst up to its wait at once, so firing is
                        // already true. With TimeBetweenAIBullets at 0.2 this allows at most about
                        // five shots a second.
                        StartCoroutine("fireBurst");
                        FireBullets();
                    }
            }
        }
    }

    void FireBullets()
    {
        Temporary_Bullet_Handler_1 = bulletPoolAI.spawnObject("BulletAI", Bullet_Emitter_1.transform.position, Bullet_Emitter_1.transform.rotation);
        // Setting velocity replaces any speed left on a reused pooled bullet.
        Temporary_Bullet_Handler_1.GetComponent<Rigidbody>().velocity = Bullet_Emitter_1.transform.forward * Bullet_Forward_Force;
    }

    IEnumerator fireBurst()
    {
        firing = true;
        yield return new WaitForSeconds(TimeBetweenAIBullets);
        firing = false;
    }
}
