/*
 * Turns this object about its Z axis by -180 degrees per second.
 */
using UnityEngine;

public class LoadingRotator : MonoBehaviour
{
    private float RotSpeed = 180f;

    private void Update()
    {
        this.transform.Rotate(new Vector3(0f, 0, -1 * Time.deltaTime * RotSpeed));
    }
}
