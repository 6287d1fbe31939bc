/*
 * Makes an object bob between its start height and 0.3 units below, optionally spinning about Y.
 * Start gives each copy a random yaw and depth so copies move out of step.
 */
using UnityEngine;

public class HoverObject : MonoBehaviour
{
    public bool mustRotate = true;
    float initSeed;
    float t;
    Vector3 initPos;
    Vector3 bottomPos;
    Vector3 targetPos;
	
    void Start ()
    {
        t = Random.Range(0f,10f);
        transform.Rotate(0,t,0);
        bottomPos = initPos = transform.position;
        bottomPos.y -= 0.3f;
        targetPos = bottomPos;

        Vector3 div;
        div = initPos;
        // The start lies 0 to 0.2 below initPos, within the range, so the first leg heads down
        // toward bottomPos.
        div.y -= Random.Range (0f, 0.2f);
        transform.position = div;
    }
	
    void Update ()
    {
        transform.position = Vector3.MoveTowards (transform.position, targetPos, Time.deltaTime*0.3f);

        // The target flips only once the object has reached it, which happens at each end.
        if (Vector3.Distance(transform.position, targetPos) <= 0.0001f && Vector3.Distance(transform.position, bottomPos) <= 0.001f) {
            targetPos = initPos;

        }
        else if (Vector3.Distance(transform.position, targetPos) <= 0.0001f && Vector3.Distance(transform.position, initPos) <= 0.001f) {
            targetPos = bottomPos;
        }

        if (mustRotate) {
            transform.Rotate(0,Time.deltaTime*40,0);
        }

    }
}
