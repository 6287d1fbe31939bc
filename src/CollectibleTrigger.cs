using UnityEngine;

public class CollectibleTrigger : MonoBehaviour
{

    public Transform dismissEffect;
    public GameObject objectToRemove;
    public Transform removeEffect;
    
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    void OnTriggerEnter(Collider collider){

        if (collider.tag == "Player"){

            // Needs a parent holding an AudioSource; otherwise this throws and no effect or
            // removal below runs.
            transform.parent.gameObject.GetComponent<AudioSource>().Play();
            Instantiate(dismissEffect, transform.position, Quaternion.identity);
            // objectToRemove must be assigned, because its position is read here.
            Instantiate(removeEffect, objectToRemove.transform.position, Quaternion.identity);

            Destroy(objectToRemove);
            Destroy(gameObject);
        }
    }
}
