/*
 * Enemy that chases the player across the nav mesh. It stays still until LevelState.gameStarted is
 * set and stops whenever the stage is stopped. While chasing, it steers toward the player every
 * frame, turns to face them, and raises its looping approach sound as it gets closer. Touching the
 * Player sets hasGrab. After that it drags the player in front of itself, plays the grab animation
 * and a single yell, and circles the camera. After two seconds it marks the stage as stopped and
 * lost.
 */
using UnityEngine;

public class GhostControl : MonoBehaviour
{
    private PlayerControl player;
    private NavMeshAgent nagent;

    private bool playerCaught;
    private bool hasGrab;

    private float timeToEnd;

    private bool hasYell;

    public AudioClip yell;
    public AudioClip approach;

    private float updateDestinationTime;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        nagent = GetComponent<NavMeshAgent>();

        playerCaught = false;
        hasGrab = false;
        timeToEnd = 2.0f;

        GetComponent<AudioSource>().clip = approach;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        // Volume is set to 0 after Play so the loop starts silent and fades in with distance.
        GetComponent<AudioSource>().volume = 0.0f;
        hasYell = false;
        updateDestinationTime = 0.0f;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!LevelState.gameStarted || LevelState.gameStoped || playerCaught)
        {
            nagent.Stop();
            return;
        }
        updateDestinationTime -= Time.deltaTime;
        if (updateDestinationTime < 0.0f)
        {
            NavMeshPath path = new NavMeshPath();
            // Once a second a full path is computed. It is applied only if its last corner lies
            // within 1 unit of the player, because a path that cannot reach the player ends short
            // of it.
            if (nagent.CalculatePath(player.transform.position, path))
            {
                Vector3 lastCorner = path.corners[path.corners.Length - 1];
                if (Vector3.Distance(lastCorner, player.transform.position) < 1.0f)
                {
                    nagent.SetPath(path);
                    nagent.Resume();
                }
            }
            updateDestinationTime = 1.0f;
        }
        if (!hasGrab)
        {
            nagent.SetDestination(player.transform.position);
            nagent.Resume();
            Quaternion desiredRot = Quaternion.LookRotation(player.transform.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, desiredRot, Time.deltaTime * 10.0f);
            // Volume grows linearly inside 20 units: at 5 units it is 1 - 5/20 = 0.75, and at 20
            // or more it is 0.
            GetComponent<AudioSource>().volume = 1.0f - Mathf.Min(Vector3.Distance(transform.position, player.transform.position), 20.0f) / 20.0f;
        }
        else
        {
            // The grip point is 0.9 units in front of the ghost and 0.9 units up; the player moves
            // toward it at 2 units per second.
            Vector3 desPlayerPos = transform.position + 0.9f * transform.forward;
            desPlayerPos.y += 0.9f;
            player.transform.position = Vector3.MoveTowards(player.transform.position, desPlayerPos, Time.deltaTime * 2.0f);

            nagent.Stop();
            GetComponent<Animator>().SetBool("grab", true);
            Camera.main.transform.LookAt(transform.position);
            Camera.main.transform.RotateAround(transform.position, new Vector3(0.0f, 1.0f, 0.0f), Time.deltaTime * 20.0f);
            Vector3 camPos = Camera.main.transform.position;
            camPos.y = Mathf.MoveTowards(camPos.y, transform.position.y + 7.0f, Time.deltaTime * 3.0f);
            Camera.main.transform.position = camPos;
            timeToEnd -= Time.deltaTime;
            // timeToEnd starts at 2, so the loss is declared two scaled seconds after the grab
            // begins.
            if (timeToEnd <= 0.0f)
            {
                LevelState.gameStoped = true;
                LevelState.gameWon = false;
            }
            // The yell replaces the approach loop only once, playing at full volume without
            // looping.
            if (!hasYell)
            {
                hasYell = true;
                GetComponent<AudioSource>().clip = yell;
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().volume = 1.0f;
                GetComponent<AudioSource>().Play();
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        // A touch after the stage has ended, won at the gate or already lost, changes nothing.
        if (col.gameObject.tag != "Player" || LevelState.gameStoped)
        {
            return;
        }
        hasGrab = true;
        player.Caught();
        LevelState.gameWon = false;
        
    }
}
