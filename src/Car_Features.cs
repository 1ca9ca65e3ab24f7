/*
 * A component with no members; Scenes adds it to the player car.
 */
using UnityEngine;

public class Car_Features : MonoBehaviour {
}
