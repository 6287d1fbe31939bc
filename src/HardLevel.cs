/*
 * Keeps this object only when its isHard flag matches the global LevelState.isHard difficulty.
 */
using UnityEngine;

public class HardLevel : MonoBehaviour {

    public bool isHard = true;
        // Use this for initialization
	void Start () {

        if (!LevelState.isHard && isHard )
        {
            Object.Destroy(gameObject);
        }
        else if (LevelState.isHard && !isHard)
        {
            Object.Destroy(gameObject);
        }

        else
        {
             // When the flags match, only this component is removed and the object stays.
             Object.Destroy(this);
        }
	
	}
}
