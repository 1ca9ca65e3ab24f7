/*
 * Rotates COM about the vertical axis as a finger drags sideways, turning the menu view.
 */
using UnityEngine;

public class MenuCameraScript : MonoBehaviour
{
    public Transform COM;
    float x, rotY;
    public float rotSpeed = 10;
    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
                x = t.position.x;
            if (t.phase == TouchPhase.Moved)
            {
                // Offset is from where the touch began, not the last frame, so each Moved frame
                // adds the whole drag so far again.
                float moveX = x - t.position.x;
                rotY += moveX * Time.deltaTime * rotSpeed;
                COM.eulerAngles = new Vector3(0, rotY, 0);
            }
        }
    }
}
