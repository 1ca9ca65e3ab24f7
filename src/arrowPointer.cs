/*
 * Every third frame, turns this object to look at the nearest entry in the static Enemies list, or
 * back to identity rotation when the list is empty. It destroys itself in multiplayer or bot
 * multiplayer. S exposes the instance that ran Awake most recently.
 */
using System.Collections.Generic;
using UnityEngine;

public class arrowPointer : MonoBehaviour
{
    private static arrowPointer _S;
    public static List<GameObject> Enemies = new List<GameObject>() ;
    private int closestIndex;
    bool enemyExist = false;
    int interval = 3;
    bool found = false;
    public static arrowPointer S
    {
        get { return _S; }
        set
        {
            // Only the first assignment through the setter takes effect, but Awake writes the
            // field directly and so always replaces it.
            if (_S == null)
            {
                _S = value;
            }
        }
    }

    void Awake()
    {
        _S = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.isMultiplayer || GameManager.botMultiplayer) { Destroy(this.gameObject); }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % interval == 0)
        {
            int length = Enemies.Count;
            if (length > 0)
            {
                float closestDist = float.MaxValue;
                float distChecking;
                for (var i = 0; i < length; i++)//find index of closest enemy in the list
                {
                    // Squared distances keep the same order as true distances without a square
                    // root; on a tie the earlier enemy wins because the comparison is strict.
                    distChecking = (Enemies[i].transform.position - this.transform.position).sqrMagnitude;
                    if (distChecking < closestDist)
                    {
                        closestDist = distChecking;
                        closestIndex = i;
                    }


                }
                transform.LookAt(Enemies[closestIndex].transform);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }
    }
}
