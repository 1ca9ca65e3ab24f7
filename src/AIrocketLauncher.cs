/*
 * Makes an AI vehicle fire a rocket whenever a ray cast forward from the emitter hits a
 * non-trigger collider on the target layers that does not belong to its own hierarchy. FixedUpdate
 * casts on every physics step. The firing flag, held for AItimeToReload seconds by a coroutine,
 * blocks further launches until it clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIrocketLauncher : MonoBehaviour
{
    public GameObject Rocket_Emitter, Rocket;
    public float distanceToFire = 100, AItimeToReload = 5f;
    private bool firing = false;
    public LayerMask WhatToFireAt;
    public float Rocket_Forward_Force;
    GameObject Temporary_Rocket_Handler;
    RCC_CarControllerV3 carController;
    // Start is called before the first frame update
    void Start()
    {
        carController = GetComponent<RCC_CarControllerV3>();
    }

    void FixedUpdate()
    {
        FixedRaycasts();
    }

    void FixedRaycasts()
    {
        RaycastHit FireShots;

        if (Physics.Raycast(Rocket_Emitter.transform.position, Rocket_Emitter.transform.forward, out FireShots, distanceToFire, WhatToFireAt))
        {
            if (!FireShots.collider.isTrigger && FireShots.transform.root != transform)
            {
                if (firing == false)
                {
                    // The coroutine sets firing synchronously, before its first yield, so later
                    // physics steps skip launching for the whole reload window.
                    StartCoroutine("reloadLauncher");
                    Launch();
                }
            }
        }
    }

    IEnumerator reloadLauncher()
    {
        firing = true;
        yield return new WaitForSeconds(AItimeToReload);
        firing = false;
    }

    public void Launch()
    {
        Temporary_Rocket_Handler = Instantiate(Rocket, Rocket_Emitter.transform.position, Rocket_Emitter.transform.rotation);
        Temporary_Rocket_Handler.GetComponent<Rigidbody>().velocity = Rocket_Emitter.transform.forward * Rocket_Forward_Force;
    }

}
