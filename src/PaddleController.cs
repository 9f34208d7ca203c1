/*
 * Moves one paddle vertically each frame and keeps it between minY and maxY. A human paddle moves
 * in the direction set through SetMovDir. An AI paddle overwrites that direction every frame from
 * the ball's position, reacting only within a horizontal detection distance and with a random
 * error, using the values passed to SetAIParameters. Start records the starting position so
 * ResetPaddlePosition can restore it.
 */
using UnityEngine;

public class PaddleController : MonoBehaviour
{
    public enum PLAYER 
    { 
        Player1 = 0, 
        Player2 = 1 
    }

    // Variables

    public PLAYER player = PLAYER.Player1;

    public float speed = 5.0f;

    public float maxY = 4.4f;

    public float minY = -4.4f;

    float movDir;
    

    [Header("AI Options")]
    private bool aiActive = false;

    private float detectionArea = 5f;

    private int randomFactor = 10;

    private BallController ball;

    float startX, startY;


    // Functions

    // Called once before the first frame of the Game.
    void Start()
    {
        // Flip image if Player2
        if (player == PLAYER.Player2)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }

        ball = FindObjectOfType<BallController>();

        // Save paddle start position
        startX = transform.position.x;
        startY = transform.position.y;
    }

    // Called once per frame.
    void Update()
    {
        Move();
    }

    // In charge of player Movement.
    void Move()
    {
        // Get y-Axis
        float pos = transform.position.y;

        // Calculate movement
        float movement;

        // AI Movement
        if (aiActive)
        {
            // Step 1: Go towards Ball
            float ballY = ball.gameObject.transform.position.y;
            // Sign gives 1 when the ball is above the paddle, -1 when below, and 0 when level with
            // it.
            movDir = System.Math.Sign(ballY - pos);


            // Step 2: Only move if ball is within detection range
            float distance = Mathf.Abs(ball.gameObject.transform.position.x - transform.position.x);
            // Only horizontal distance counts. With an area of 5, a ball 7 units away leaves the
            // paddle standing still.
            if (distance > detectionArea)
            {
                movDir = 0f;
            }
            else
            {
                // Step 3: Add inaccuracy with "randomFactor"
                // With a chance of about randomFactor percent the direction is reversed, or picked at random when standing still
                if (Random.Range(0, 100) <= randomFactor) 
                {
                    // The nested conditional maps 1 to -1, -1 to 1, and 0 to a random 1 or -1.
                    movDir = movDir == 1 ? -1 : movDir == 0 ? Random.Range(0, 10) < 5 ? 1 : -1 : 1;                                 //  quick-freaking-tricky
                }
            }
        }

        // Calculate actual movement
        movement = speed * movDir * Time.deltaTime;

        // Creates new Vector with current position and movement.
        // Clamps to not leave the game field.
        Vector3 newPos = new Vector3(transform.position.x, Mathf.Clamp(pos + movement, minY, maxY), transform.position.z);

        // Assigns new Position to object.
        transform.position = newPos;
    }

    // Called by Player Input System & AI-Handling.
    public void SetMovDir(float newDir)
    {
        movDir = newDir;
    }

    // Resets paddle to start position.
    public void ResetPaddlePosition()
    {
        // Restores the saved x and y, but always sets z to 0.
        transform.position = new Vector3(startX, startY, 0);
    }

    // Setup AI stuff.
    public void SetAIParameters(bool aiActive, float detectionArea, int randomFactor)
    {
        this.aiActive = aiActive;
        // Turning AI off keeps the previous area and factor, so they apply again if AI is switched
        // on with new values.
        if (aiActive)
        {
            this.detectionArea = detectionArea;
            this.randomFactor = randomFactor;
        }
    }
}
