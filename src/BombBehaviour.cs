/*
 * Detonates a bomb on its first trigger contact. It damages the HealthControl on the root
 * rigidbody of each collider within ExplosionRadius, on layers 9 or 10, whose layer name matches
 * targetlayer. It then spawns a shockwave effect and destroys itself. In multiplayer, damage is
 * applied only by the client whose nickname equals launcherName, never to a vehicle owned by that
 * nickname, and in duo mode never to a teammate. A bomb that never touches anything is destroyed
 * after maxLifeTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombBehaviour : MonoBehaviour
{
    public enum TargetLayer
    {
        Player, RCC
    };
    public TargetLayer targetlayer;
    public float damage = 100f, m_ExplosionForce = 50f;
    public float maxLifeTime = 5f;
    public GameObject  Exp;
    public string launcherName;
    public float ExplosionRadius =5f;
    LayerMask layerM1 = (1 << 9), layerM2=(1<<10);
    LayerMask layerM12;
    bool exploded;
    // Start is called before the first frame update
    void Start()
    {
        // The combined mask lets the overlap test collect colliders on either layer.
        layerM12 = layerM1 | layerM2;
        StartCoroutine(maxTimeForBullet());
    }

    void OnTriggerEnter(Collider other)
    {
        // Several trigger entries can arrive in one frame, before the Destroy takes effect.
        if (exploded) return;
        // The buffer holds 15 entries, so at most 15 colliders inside the radius are examined and
        // any beyond that are ignored.
        Collider[] hitColliders = new Collider[15];
        int hitCount = Physics.OverlapSphereNonAlloc(transform.position, ExplosionRadius, hitColliders, layerM12);
        for (int i = 0; i < hitCount; i++)
        {
            // The enum value's name is used as the layer name; if no such layer exists,
            // NameToLayer returns -1 and no collider matches.
            if (hitColliders[i].gameObject.layer == LayerMask.NameToLayer(targetlayer.ToString()))
            {
                // Damage goes to the root, so a vehicle with several colliders inside the radius
                // takes the damage once per collider found.
                Rigidbody rigidbody = hitColliders[i].transform.root.GetComponent<Rigidbody>();


                if (rigidbody != null)
                {

                    HealthControl hp = rigidbody.GetComponent<HealthControl>();
                    if (hp != null)
                    {


                        if (GameManager.isMultiplayer)
                        {
                            // Passes only on the launcher's own client and only when the hit
                            // vehicle's PhotonView owner has a different nickname.
                            if (launcherName == PhotonNetwork.player.NickName&& hitColliders[i].transform.root.GetComponent<PhotonView>().owner.NickName != launcherName)
                            {

                                if (GameManager.isDuo)
                                {
                                    if (hitColliders[i].transform.root.GetComponent<PhotonPlayerScript>().myTeam != GameManager.teamNum)
                                    {

                                        hp.TakeDamage(damage);
                                       
                                    }
                                }
                                else
                                {
                                    hp.TakeDamage(damage);
                                   
                                }
                            }
                           
                        }
                        else
                        {
                            hp.TakeDamage(damage);
                            
                        }
                    }
                }
            }
        }
        
        // Reached whether or not anything was damaged, so any trigger contact sets off the bomb.
        hitSomething();
    }



    IEnumerator maxTimeForBullet()
    {
        yield return new WaitForSeconds(maxLifeTime);

        if (gameObject.activeInHierarchy)
        {//kill bullet after max life time pass
            Destroy(gameObject);
        }
    }

    void hitSomething()
    {
        exploded = true;
        //play shockwave effect
        GameObject shockwave = Instantiate(Exp, transform.position, transform.rotation);
        // The shockwave outlives the bomb and removes itself after one second.
        Destroy(shockwave, 1f);
        Destroy(gameObject);

    }
}
