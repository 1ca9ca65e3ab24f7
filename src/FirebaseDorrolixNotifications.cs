/*
 * Declares a component with no members and imports the Firebase messaging namespaces.
 */
using UnityEngine;
using Firebase;
using Firebase.Messaging;
public class FirebaseDorrolixNotifications : MonoBehaviour {
}
