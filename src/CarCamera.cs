/*
 * Keeps its object behind and above playerCar, distance back and height up, and aims it at the car
 * every LateUpdate; Awake publishes the component as the static instance.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour {
    public static CarCamera instance;
    public Transform playerCar;
    public float distance = 12f;
    public float height = 5f;

    void Awake()
    {
        instance = this;
    }

    public void SetCar()
    {
        // Behind and above the car, looking at it.
        transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
        transform.LookAt(playerCar);
    }

    void LateUpdate()
    {
        if (playerCar != null)
            SetCar();
    }
}
