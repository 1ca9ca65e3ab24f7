/*
 * Shows a rough frame rate on the attached Text, taken from one frame's delta time every 0.6
 * seconds, and only while the time scale is exactly 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPScounter : MonoBehaviour {
    float timeA;
    Text t;
    float count;
    IEnumerator Start() {
        t = GetComponent<Text>();
        while (true) {
            if (Time.timeScale == 1) {
                yield return new WaitForSeconds(.1f);
                // This is the inverse of the last frame's duration: a deltaTime of 0.02 gives 50.
                count = 1.0f / Time.deltaTime;
                t.text = Mathf.Round(count).ToString();
            }
            yield return new WaitForSeconds(.5f);
            
        }
    }
}
