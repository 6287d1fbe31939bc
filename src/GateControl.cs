/*
 * Level exit gate. Open swaps the texture, spawns openEffect at the first child and starts a slow
 * spin; later calls do nothing. When the Player enters the opened gate's trigger, the gate ends
 * the stage, makes the player's body kinematic, plays its sound, and marks LevelState as stopped
 * and won for the HUD. Update then orbits the player around the gate, drifts it inward and lifts
 * it, while the camera keeps looking at it.
 */
using UnityEngine;

public class GateControl : MonoBehaviour
{
    public Texture openTexture;
    public Transform openEffect;

    private bool isOpened;

    PlayerControl player;

    // Use this for initialization
    void Start()
    {
        player = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpened)
        {
            transform.Rotate(0.0f, Time.deltaTime * 20.0f, 0.0f);
        }

        if (player == null)
        {
            return;
        }

        player.transform.RotateAround(transform.position, new Vector3(0.0f, 10.0f, 0.0f), Time.deltaTime * 100.0f);
        Vector3 thisPos = player.transform.position;
        thisPos.x = Mathf.MoveTowards(thisPos.x, transform.position.x, Time.deltaTime * 0.1f);
        thisPos.z = Mathf.MoveTowards(thisPos.z, transform.position.z, Time.deltaTime * 0.1f);
        thisPos.y += Time.deltaTime * 10.0f;
        // The lift is 10 units per second, capped at a height of 400.
        thisPos.y = Mathf.Min(thisPos.y, 400.0f);
        player.transform.position = thisPos;
        Camera.main.transform.LookAt(player.transform.position);
    }

    public void Open()
    {
        if (isOpened)
        {
            return;
        }
        isOpened = true;
        GetComponent<Renderer>().material.mainTexture = openTexture;
        Instantiate(openEffect, transform.GetChild(0).position, Quaternion.identity);
    }
    public bool IsOpened()
    {
        return isOpened;
    }
    void OnTriggerEnter(Collider collider)
    {
        if (!isOpened || collider.tag != "Player")
        {
            return;
        }
        player = collider.GetComponent<PlayerControl>();

        player.EndStage();
        player.GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<AudioSource>().Play();
        LevelState.gameStoped = true;
        LevelState.gameWon = true;
    }
}
