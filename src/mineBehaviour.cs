using UnityEngine;

/// <summary>
/// Trap: the first car of the target layer to touch it takes the damage, and the trap explodes.
/// </summary>
public class mineBehaviour : MonoBehaviour {
    public enum TargetLayer
    {
        Player, RCC
    };
    public TargetLayer targetlayer = TargetLayer.RCC;
    public float damage = 40f;
    public GameObject Exp;
    bool exploded;

    void OnTriggerEnter(Collider other)
    {
        // Several trigger entries can arrive in one frame, before the Destroy takes effect.
        if (!exploded && other.gameObject.layer == LayerMask.NameToLayer(targetlayer.ToString()))
        {
            exploded = true;
            Rigidbody rb = other.transform.root.GetComponent<Rigidbody>();
            if (rb != null && rb.GetComponent<HealthControl>() != null)
            {
                rb.GetComponent<HealthControl>().TakeDamage(damage);
            }
            GameObject shockwave = Instantiate(Exp, transform.position, transform.rotation);
            Destroy(shockwave, 1f);
            Destroy(transform.root.gameObject);
        }
    }
}
