/*
 * Drives the 2D ball between rounds. StartBall launches it at a random velocity, RestBall puts it
 * back at the origin at rest, and Update asks PongPongGameLogic for a restart when a launched ball
 * has nearly stopped while the game is not paused. The started flag connects these: StartBall sets
 * it and RestBall clears it, so a ball waiting at rest between rounds never counts as stuck.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    //  Variables

    public float speed = 20.0f;

    private Rigidbody2D myRigidbody;

    private AudioSource audioSource;

    private bool started;

    private int movementDirection; // 1 = right, 0 = none, -1 = left

    private Vector3 lastPosition = Vector3.zero;


    //  Functions

    // Called by the Engine when the Object is initialized. Intializes all variables.
    void Awake()
    {
        myRigidbody = gameObject.GetComponent<Rigidbody2D>();
        audioSource = gameObject.GetComponent<AudioSource>();
        started = false;
    }

    // Called once per frame.
    void Update()
    {
        // Below 0.5 units per second the ball counts as stuck, so a ball that is only nearly
        // stopped also triggers a restart.
        if (myRigidbody.velocity.magnitude < 0.5 && Time.timeScale != 0 && started)
        {
            FindObjectOfType<PongPongGameLogic>().BallStuckRestart();
        }

        ComputeMovementDirection();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        audioSource.Play();
    }

    // Sets the initial velocity of the ball at the start of a round.
    public void StartBall(bool player1Scored)
    {
        // Initial velocity is:
        // random on x-axis between speed / 3 and speed and random if negative,
        // on y-axis between 0 ("/") and speed - x-Value ("      X       ")
        //             "                         |                        "

        // set up basic x velocity
        float velX = Random.Range(speed / 3, speed);

        float velY;

        // inverse velX and set up y velocity 
        if (!player1Scored)
        {
            velX *= -1;
            // velX is negative here, so speed + velX equals speed - |velX|, the same size as in
            // the other branch. For example, with speed 20 and velX of -10, velY is 10 or -10.
            velY = (speed + velX) * (Random.Range(0, 10) < 5 ? -1 : 1);
        }

        else
        {
            velY = (speed - velX) * (Random.Range(0, 10) < 5 ? -1 : 1);
        }

        myRigidbody.velocity = new Vector2(velX, velY);
        started = true;
    }


    // Called by UI's ContinueRound-Function.
    // Sets the Ball to its initial position.
    public void RestBall()
    {
        myRigidbody.velocity = Vector2.zero;
        myRigidbody.angularVelocity = 0f;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        started = false;
    }

    public void UpdateSFXVolume()
    {
        audioSource.volume = PlayerPrefsController.GetSFXVolume();
    }

    public int GetMovementDirection()
    {
        return movementDirection;
    }

    private void ComputeMovementDirection()
    {
        // Math.Sign gives -1, 0 or 1 from the x change since the last frame, so a ball that has
        // not moved reports 0.
        movementDirection = System.Math.Sign(transform.position.x - lastPosition.x);
        lastPosition = transform.position;
    }
}
