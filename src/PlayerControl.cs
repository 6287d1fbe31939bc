using UnityEngine;

/// <summary>
/// Rolls the player with the Horizontal and Vertical axes. The first move starts the stage and its
/// clock. Counts the silver stars touched, opens the gate on the gold star, and times the stage
/// out past timeLimit seconds of play. The gate's win and the ghost's grab end its control.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    public float force = 10.0f;
    public float timeLimit = 180.0f;
    public GateControl gate;

    private Rigidbody body;

    private bool hasStarted;
    private bool hasControl;

    private int starCounter;

    private float playTime;

    // Use this for initialization
    void Start()
    {
        body = GetComponent<Rigidbody>();
        hasStarted = false;
        hasControl = true;
        starCounter = 0;
        playTime = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasControl)
        {
            return;
        }
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical"));
        // The stage, and GameManager's clock and the ghosts with it, wait for the first move.
        if (!hasStarted && move.magnitude > 0.0f)
        {
            hasStarted = true;
            LevelState.gameStarted = true;
        }
        if (!hasStarted)
        {
            return;
        }
        body.AddForce(move * force);
        // Scaled time, so a pause does not count against the limit.
        playTime += Time.deltaTime;
        if (playTime > timeLimit)
        {
            hasControl = false;
            LevelState.gameTimeOut = true;
            LevelState.gameStoped = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The star's own CollectibleTrigger removes it.
        if (other.tag == "silver_star")
        {
            starCounter++;
        }
        else if (other.tag == "gold_star")
        {
            gate.Open();
        }
    }

    public bool GetHasStarted()
    {
        return hasStarted;
    }

    public int GetStarCounter()
    {
        return starCounter;
    }

    /// <summary>Called by the gate on a win.</summary>
    public void EndStage()
    {
        hasControl = false;
    }

    /// <summary>Called by a ghost when it grabs the player.</summary>
    public void Caught()
    {
        hasControl = false;
    }
}
