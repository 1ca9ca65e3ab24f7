/*
 * Fires two bullets at a time from a UI button for as long as it is held, one pair every
 * timeBetweenBullets seconds. The pointer handlers only set ispressed. Update starts one firing
 * loop, and each round restarts itself while the press lasts. Offline, bullets come from
 * bulletPooling and get a velocity aimed at the target crosshairBehaviour has locked. Online, each
 * shot goes to every client as a FireOnline RPC on the local player's PhotonView, carrying the
 * direction, the force and the emitter number (1 or 2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class bulletFiring : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
    {
    /// <summary>
    /// Set by OnPointerDown and cleared by OnPointerUp; the firing loop checks it after each wait.
    /// </summary>
    bool ispressed;

    GameObject Bullet_Emitter_1;
    GameObject Bullet_Emitter_2;
    GameObject Temporary_Bullet_Handler_1;
    GameObject Temporary_Bullet_Handler_2;
    Rigidbody Temporary_RigidBody_1;
    Rigidbody Temporary_RigidBody_2;
    public float timeBetweenBullets=0.2f;
    bulletPooling bulletPool;
    /// <summary>
    /// True while a firing loop is running, so that Update starts no second loop.
    /// </summary>
    bool firing;
    public float Bullet_Forward_Force;

    GameObject currentPlayer;

    // Use this for initialization
    void Start () {
        // Read in Start, so bulletPooling's Awake must already have set the instance.
        bulletPool = bulletPooling.instance;
        if (GameManager.isMultiplayer)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in players)
            {
                // Picks the player object owned by the local client by comparing Photon nicknames;
                // if none matches, the emitters and currentPlayer stay null.
                if (player.GetComponent<PhotonView>().owner.NickName == PhotonNetwork.player.NickName)
                {
                    // The emitters are taken by child order: child 1 and child 2 of the player's
                    // transform.
                    Bullet_Emitter_1 = player.transform.GetChild(1).gameObject;
                    Bullet_Emitter_2 = player.transform.GetChild(2).gameObject;
                    currentPlayer = player;
                    break;
                }
            }
        }
        else {

            Bullet_Emitter_1 = GameObject.FindGameObjectWithTag("Player").transform.GetChild(1).gameObject;
            Bullet_Emitter_2 = GameObject.FindGameObjectWithTag("Player").transform.GetChild(2).gameObject;


        }

       
    }

    /// <summary>
    /// Resets both flags when the component is re-enabled, so a release that happened while it was
    /// disabled leaves no stale state.
    /// </summary>
    private void OnEnable()
    {
        firing = false;
        ispressed = false;
    }

    // Update is called once per frame
    void Update () {
        if (!ispressed)
            return;
        // The first frame with the button held starts the loop; later frames find firing true and
        // do nothing.
        if (!firing) {
                firing = true;
            if (GameManager.isMultiplayer)
            {
                StartCoroutine("OnlineFiring");
            }
            else {
                StartCoroutine("Firing");
            }
        }
    }
    IEnumerator Firing()
    {

        // Each call reuses the oldest object in the "Bullet" queue, so pooled bullets are placed
        // at the emitters again rather than created.
        Temporary_Bullet_Handler_1 = bulletPool.spawnObject("Bullet", Bullet_Emitter_1.transform.position, Bullet_Emitter_1.transform.rotation);
        Temporary_Bullet_Handler_2 = bulletPool.spawnObject("Bullet", Bullet_Emitter_2.transform.position, Bullet_Emitter_2.transform.rotation);
        Temporary_Bullet_Handler_1.GetComponent<BulletBehaviour>().targetlayer = BulletBehaviour.TargetLayer.RCC;
        Temporary_Bullet_Handler_2.GetComponent<BulletBehaviour>().targetlayer = BulletBehaviour.TargetLayer.RCC;

        // Uses the target crosshairBehaviour found in its last Update; with none, bullets fly
        // along each emitter's forward axis.
        GameObject targetToShoot = crosshairBehaviour.S.targetAimLocked();
        if(targetToShoot!=null)
        {
            // LookAt turns each bullet toward the target, so its own forward axis becomes the
            // direction of travel.
            Temporary_Bullet_Handler_1.GetComponent<BulletBehaviour>().transform.LookAt(targetToShoot.transform);
            Temporary_Bullet_Handler_2.GetComponent<BulletBehaviour>().transform.LookAt(targetToShoot.transform);
            Temporary_Bullet_Handler_1.GetComponent<Rigidbody>().velocity = Temporary_Bullet_Handler_1.transform.forward * Bullet_Forward_Force;
            Temporary_Bullet_Handler_2.GetComponent<Rigidbody>().velocity = Temporary_Bullet_Handler_2.transform.forward * Bullet_Forward_Force;
        }
        else
        {
            Temporary_Bullet_Handler_1.GetComponent<Rigidbody>().velocity = Bullet_Emitter_1.transform.forward * Bullet_Forward_Force;
            Temporary_Bullet_Handler_2.GetComponent<Rigidbody>().velocity = Bullet_Emitter_2.transform.forward * Bullet_Forward_Force;
        }

        // After the interval, the loop either starts a fresh coroutine for the next pair or clears
        // firing, which lets Update start again on the next press.
        yield return new WaitForSeconds(timeBetweenBullets);
        if (ispressed)
        {
            StartCoroutine("Firing");
        }
        else {
            firing = false;
        }
    }

    IEnumerator OnlineFiring()
    {
        // Online, the target is checked before any bullet is spawned, because pooled bullets are
        // only needed here to compute the aim direction.
        GameObject targetToShoot = crosshairBehaviour.S.targetAimLocked();
        if (targetToShoot != null)
        {
            Temporary_Bullet_Handler_1 = bulletPool.spawnObject("Bullet", Bullet_Emitter_1.transform.position, Bullet_Emitter_1.transform.rotation);
            Temporary_Bullet_Handler_2 = bulletPool.spawnObject("Bullet", Bullet_Emitter_2.transform.position, Bullet_Emitter_2.transform.rotation);
            Temporary_Bullet_Handler_1.transform.LookAt(targetToShoot.transform);
            Temporary_Bullet_Handler_2.transform.LookAt(targetToShoot.transform);
            // The last argument tells the receiving clients which emitter fires; every client,
            // including this one, gets the call.
            currentPlayer.GetComponent<PhotonView>().RPC("FireOnline",PhotonTargets.All,Temporary_Bullet_Handler_1.transform.forward,Bullet_Forward_Force,1);
            currentPlayer.GetComponent<PhotonView>().RPC("FireOnline", PhotonTargets.All, Temporary_Bullet_Handler_2.transform.forward, Bullet_Forward_Force, 2);
            // The local pooled bullets were only helpers for LookAt, so they are switched off once
            // their forward vectors have been sent.
            Temporary_Bullet_Handler_1.SetActive(false);
            Temporary_Bullet_Handler_2.SetActive(false);
        }
        else
        {
            // With no target, each emitter's own forward axis is sent as the direction.
            currentPlayer.GetComponent<PhotonView>().RPC("FireOnline", PhotonTargets.All, Bullet_Emitter_1.transform.forward, Bullet_Forward_Force, 1);
            currentPlayer.GetComponent<PhotonView>().RPC("FireOnline", PhotonTargets.All, Bullet_Emitter_2.transform.forward, Bullet_Forward_Force, 2);
        }



        yield return new WaitForSeconds(timeBetweenBullets);
        if (ispressed)
        {
            StartCoroutine("OnlineFiring");
        }
        else
        {
            firing = false;
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        ispressed = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        ispressed = false;
    }
}
