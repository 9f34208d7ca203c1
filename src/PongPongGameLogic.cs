/*
 * Runs one match from serve to winner. Start reads saved preferences to spawn and tint the chosen
 * ball and paddle skins, set the time scale and enable the blocker, then zeroes the score and
 * starts the serve countdown. Score and BallStuckRestart are called when a point ends. Both reset
 * the ball, paddles and blocker, then go through CheckWin, which shows the winner, opens a
 * requested pause, or runs another countdown. The countDown and moveExtraBlocker flags gate the
 * per-frame work in Update, and Time.timeScale is shared between slow mode and pausing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class PongPongGameLogic : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private Canvas pauseMenue;
    [SerializeField]
    private Canvas winCanvas;
    [SerializeField]
    private TextMeshProUGUI pointsPlayer1;
    [SerializeField]
    private TextMeshProUGUI pointsPlayer2;
    [SerializeField]
    private TextMeshProUGUI pauseText;
    [SerializeField]
    private TextMeshProUGUI countDownText;
    [SerializeField]
    private TextMeshProUGUI winnerText;

    [Header("Game Elements")]
    [SerializeField]
    private GameObject playObjectsParent;
    private GameObject ball;
    private BallController ballController;
    private Vector3 ballStartPosition = Vector3.zero;
    private GameObject leftPaddle;
    private PaddleController leftPaddleController;
    private Vector3 leftPaddleStartPosition = new Vector3(-9f, 0);
    private GameObject rightPaddle;
    private PaddleController rightPaddleController;
    private Vector3 rightPaddleStartPosition = new Vector3(9f, 0);
    [SerializeField]
    private GameObject rightSpecialObject;
    [SerializeField]
    private GameObject leftSpecialObject;

    [SerializeField]
    private GameObject extraBlocker;
    private bool extraBlockerActive;
    /// <summary>
    /// The blocker moves between these y bounds and always restarts at the lower one.
    /// </summary>
    private const float extraBlockerMaxY = 4.4f;
    private const float extraBlockerMinY = -4.4f;
    /// <summary>
    /// +1 moves the blocker up and -1 moves it down; it flips at each bound and is never reset
    /// between points.
    /// </summary>
    private float movDir = 1;
    /// <summary>
    /// False from the end of a point until the next countdown finishes, so the blocker rests at its
    /// start position meanwhile.
    /// </summary>
    private bool moveExtraBlocker;
    private const float extraBlockerSpeed = 2.5f;
    private Vector3 extraBlockerStartPosition = new Vector3(0f, extraBlockerMinY);

    [Header("Skins")]
    [SerializeField]
    private GameObject[] paddleSkins;
    [SerializeField]
    private GameObject[] ballSkins;

    [SerializeField]
    private Color[] colors;

    [Header("Game Options")]
    private int pointsToWin;
    private int scorePlayer1;
    private int scorePlayer2;

    private bool player1ScoredLast = false;
    /// <summary>
    /// A pause request is deferred: PauseGame sets this and CheckWin acts on it when the current
    /// point ends.
    /// </summary>
    private bool pauseGameOnScore = false;

    private bool specialModeOn;

    /// <summary>
    /// True for the whole countdown coroutine, including the 0.2 s after the ball is launched.
    /// </summary>
    private bool countDown = false;

    /// <summary>
    /// The time scale that ResumeGame restores after a pause.
    /// </summary>
    private float gameSpeed = 1f;

    private void Start()
    {
        pauseMenue.gameObject.SetActive(false);
        countDownText.gameObject.SetActive(false);
        winCanvas.gameObject.SetActive(false);
        pauseText.gameObject.SetActive(false);
        pauseGameOnScore = false;

        // Must run before StartGame, because the countdown calls StartBall on the ballController
        // created here.
        SetGameParameters();

        InitialisePoints();

        StartGame();
    }

    void Update()
    {
        WorkSpecialMode();
        WorkExtraBlocker();
    }

    private void SetGameParameters()
    {
        //delete last ball if there is one
        if(ball != null)
        {
            Destroy(ball);
        }
        //load new ball
        ball = Instantiate(ballSkins[PlayerPrefsController.GetBallIndex()], ballStartPosition, Quaternion.identity, playObjectsParent.transform);
        ballController = ball.GetComponent<BallController>();

        GameObject paddle = paddleSkins[PlayerPrefsController.GetPaddleIndex()];

        //delete paddle if there is one
        if (rightPaddle != null)
        {
            Destroy(rightPaddle);
        }
        if (leftPaddle != null)
        {
            Destroy(leftPaddle);
        }
        //load new paddles
        rightPaddle = Instantiate(paddle, rightPaddleStartPosition, Quaternion.identity, playObjectsParent.transform);
        rightPaddleController = rightPaddle.GetComponent<PaddleController>();
        // The right paddle is always Player2 and is the only one given the AI settings.
        rightPaddleController.player = PaddleController.PLAYER.Player2;

        leftPaddle = Instantiate(paddle, leftPaddleStartPosition, Quaternion.identity, playObjectsParent.transform);
        leftPaddleController = leftPaddle.GetComponent<PaddleController>();
        leftPaddleController.player = PaddleController.PLAYER.Player1;

        //set paddle parameters
        rightPaddleController.SetAIParameters(PlayerPrefsController.GetAIMode(),
            PlayerPrefsController.GetAIDetectionArea(), PlayerPrefsController.GetAIRandomFactor());

        pointsToWin = PlayerPrefsController.GetPointsToWin();
        
        specialModeOn = PlayerPrefsController.GetSpecialMode();

        // WaitForSeconds and Time.deltaTime both use scaled time, so slow mode also stretches the
        // countdown: a 0.5 s wait takes about 0.67 s of real time at 0.75.
        gameSpeed = PlayerPrefsController.GetSlowMode() ? 0.75f : 1f;
        Time.timeScale = gameSpeed;

        //check for extra blocker
        if (PlayerPrefsController.GetExtraBlock())
        {
            extraBlocker.SetActive(true);
            extraBlockerActive = true;
        }
        else
        {
            extraBlockerActive = false;
            extraBlocker.SetActive(false);
        }

        Color color = colors[PlayerPrefsController.GetColorIndex()];

        ball.GetComponent<SpriteRenderer>().color = color;
        leftPaddle.GetComponent<SpriteRenderer>().color = color;
        rightPaddle.GetComponent<SpriteRenderer>().color = color;
        // An inactive blocker is left untinted.
        if (extraBlockerActive)
            extraBlocker.GetComponent<SpriteRenderer>().color = color;
    }

    private void InitialisePoints()
    {
        scorePlayer1 = 0;
        scorePlayer2 = 0;
        UpdatePoints();
    }

    private void StartGame()
    {
        // Picks either side with roughly even odds; CountDown passes the flag to StartBall for the
        // first serve.
        player1ScoredLast = (Random.Range(0f, 1f) <= 0.5f);

        StartCoroutine(CountDown());
    }

    /// <summary>
    /// Called from the win screen. The ball needs no reset here, because the Score call that ended
    /// the match already reset it.
    /// </summary>
    public void RestartGame()
    {
        winCanvas.gameObject.SetActive(false);

        leftPaddleController.ResetPaddlePosition();
        rightPaddleController.ResetPaddlePosition();

        InitialisePoints();
        StartGame();
    }

    /// <summary>
    /// Ignores the callback phase, so several callbacks for one press only set the same flag again.
    /// </summary>
    public void OnPause(InputAction.CallbackContext context)
    {
        PauseGame();
    }

    /// <summary>
    /// Does not freeze at once; it shows the pause hint, and the game stops when the current point
    /// ends.
    /// </summary>
    public void PauseGame()
    {
        pauseGameOnScore = true;

        pauseText.gameObject.SetActive(true);
    }

    /// <summary>
    /// A time scale of 0 halts scaled-time coroutines and the deltaTime-driven blocker until
    /// ResumeGame restores gameSpeed.
    /// </summary>
    public void PauseGameNow()
    {
        Time.timeScale = 0f;
        pauseMenue.gameObject.SetActive(true);
    }

    public void ResumeGame()
    {
        pauseMenue.gameObject.SetActive(false);
        Time.timeScale = gameSpeed;
        pauseGameOnScore = false;
        pauseText.gameObject.SetActive(false);
        // gameSpeed is restored before the countdown starts, since its scaled waits could not
        // finish at a time scale of 0.
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// Updates the score first, then resets the pieces, then lets CheckWin choose the next step: a
    /// win screen, a pause or another countdown.
    /// </summary>
    public void Score(bool player1Scoring)
    {
        moveExtraBlocker = false;

        if (player1Scoring)
        {
            scorePlayer1++;
            player1ScoredLast = true;
        }
        else
        {
            scorePlayer2++;
            player1ScoredLast = false;
        }

        UpdatePoints();
        ResetExtraBlocker();

        ballController.RestBall();
        leftPaddleController.ResetPaddlePosition();
        rightPaddleController.ResetPaddlePosition();

        CheckWin();
    }
    /// <summary>
    /// The same resets as Score but with the score unchanged, so CheckWin normally just pauses or
    /// starts a new countdown.
    /// </summary>
    public void BallStuckRestart()
    {
        moveExtraBlocker = false;

        ResetExtraBlocker();

        ballController.RestBall();
        leftPaddleController.ResetPaddlePosition();
        rightPaddleController.ResetPaddlePosition();

        CheckWin();
    }

    /// <summary>
    /// Uses &gt;= and checks player 1 first. With a target of 5, a score of 5–3 shows the player 1
    /// text. On a win, no countdown starts, so play stays stopped until RestartGame.
    /// </summary>
    private void CheckWin()
    {
        if(scorePlayer1 >= pointsToWin)
        {
            winCanvas.gameObject.SetActive(true);
            winnerText.text = "Spieler 1 gewinnt!";
        }
        else if (scorePlayer2 >= pointsToWin)
        {
            winCanvas.gameObject.SetActive(true);
            // In AI mode, player 2 is the computer-controlled right paddle.
            if(PlayerPrefsController.GetAIMode())
                winnerText.text = "Computer gewinnt!";
            else
                winnerText.text = "Spieler 2 gewinnt!";
        }
        else
        {
            if (pauseGameOnScore)
                PauseGameNow();
            else
                StartCoroutine(CountDown());
        }
    }

    /// <summary>
    /// Shows 3, 2, 1 for 0.5 s each and GO for 0.2 s: 1.7 s of scaled time, about 2.27 s of real
    /// time in slow mode.
    /// </summary>
    private IEnumerator CountDown()
    {
        countDown = true;
        // Both special objects stay hidden during the countdown, because WorkSpecialMode skips
        // while countDown is set.
        leftSpecialObject.SetActive(false);
        rightSpecialObject.SetActive(false);
        countDownText.gameObject.SetActive(true);
        countDownText.text = "3!";
        yield return new WaitForSeconds(.5f);
        countDownText.text = "2!";
        yield return new WaitForSeconds(.5f);
        countDownText.text = "1!";
        yield return new WaitForSeconds(.5f);
        countDownText.text = "GO!";

        // The ball is launched as GO appears, 0.2 s before the text is hidden.
        ballController.StartBall(player1ScoredLast);

        yield return new WaitForSeconds(.2f);

        countDownText.gameObject.SetActive(false);

        countDown = false;

        moveExtraBlocker = true;
    }

    private void ResetExtraBlocker()
    {
        // Only the position is reset; movDir keeps its last value.
        extraBlocker.transform.position = extraBlockerStartPosition;
    }

    private void UpdatePoints()
    {
        pointsPlayer1.text = scorePlayer1.ToString();
        pointsPlayer2.text = scorePlayer2.ToString();
    }

    public void OnLeftPaddleMove(InputAction.CallbackContext context)
    {
        leftPaddleController.SetMovDir(context.ReadValue<float>());
    }

    public void OnRightPaddleMove(InputAction.CallbackContext context)
    {
        rightPaddleController.SetMovDir(context.ReadValue<float>());
    }

    private void WorkSpecialMode()
    {
        // A direction of 1 shows the left object and -1 shows the right one. Any other value
        // leaves the last state unchanged.
        if (specialModeOn && !countDown)
        {
            int ballMoveDir = ballController.GetMovementDirection();
            if (ballMoveDir == 1)
            {
                leftSpecialObject.SetActive(true);
                rightSpecialObject.SetActive(false);
            }
            else if (ballMoveDir == -1)
            {
                leftSpecialObject.SetActive(false);
                rightSpecialObject.SetActive(true);
            }
        }
    }
    private void WorkExtraBlocker()
    {
        if(extraBlockerActive && moveExtraBlocker && !countDown)
        {
            float blockerY = extraBlocker.transform.position.y;

            // At 60 frames per second and time scale 1, a frame moves the blocker 2.5 × 1/60 ≈
            // 0.042 units, so one full 8.8-unit sweep takes 3.52 s.
            blockerY += extraBlockerSpeed * movDir * Time.deltaTime;
            blockerY = Mathf.Clamp(blockerY, extraBlockerMinY, extraBlockerMaxY);

            Vector3 newPos = new Vector3(extraBlocker.transform.position.x, blockerY,
                extraBlocker.transform.position.z);

            extraBlocker.transform.position = newPos;

            // Mathf.Clamp returns the bound exactly, so the equality test is reliable. After a
            // reset to -4.4 with movDir still -1, the next frame clamps to -4.4 and flips movDir,
            // so the blocker then rises.
            if (blockerY == extraBlockerMinY || blockerY == extraBlockerMaxY)
            {
                movDir *= -1;
            }
        }
    }
}
