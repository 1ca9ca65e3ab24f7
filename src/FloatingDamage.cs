/*
 * Shows a damage string on a Text placed under the scene's Canvas. After each enable, it
 * deactivates its own object once the animator's current clip has had time to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingDamage : MonoBehaviour {

    public Animator damageAnim;
    Text damageText;
    float length;
    private void Awake() {
        // Layer 0's clip length is read once in Awake, so each enable waits that same time; an
        // empty clip array throws at index 0.
        AnimatorClipInfo[] takeClip = damageAnim.GetCurrentAnimatorClipInfo (0);
        // Passing false keeps the local transform values when reparenting.
        gameObject.transform.SetParent (GameObject.Find ("Canvas").transform, false);
        length = takeClip [0].clip.length;
        damageText = damageAnim.GetComponent<Text> ();
    }
    private void OnEnable() {
        StartCoroutine (finishedAnim (length));
    }
    public void setDamage(string dmg) {
        damageText.text = dmg;
    }
    IEnumerator finishedAnim(float t) {
        yield return new WaitForSeconds (t);
        this.gameObject.SetActive (false);
    }
}
