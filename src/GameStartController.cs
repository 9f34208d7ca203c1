/*
 * Keeps the game-start menu's controls and the saved options in step. On Awake, and again after a
 * reset to defaults, each control is set from PlayerPrefsController. Each public handler is wired
 * to a UI control and writes that control's state back. Toggle arrays are matched by position: the
 * index of the first toggle that is on is the value stored, and a stored index past the end of the
 * array selects the first toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartController : MonoBehaviour
{
    [SerializeField]
    private Toggle[] aiModeToggles;

    [SerializeField]
    private InputField pointsInputField;

    [SerializeField]
    private Toggle[] ballTypeToggles;

    [SerializeField]
    private Toggle[] paddleTypeToggles;

    [SerializeField]
    private Toggle[] colorToggles;

    [SerializeField]
    private Toggle specialModeToggle;

    [SerializeField]
    private Toggle slowModeToggle;

    [SerializeField]
    private Toggle extraBlockerToggle;


    // Called by the Engine when the Object is initialized.
    void Awake()
    {
        SetOptionsToPrefs();
    }

    public void ResetGameOptions()
    {
        PlayerPrefsController.ResetGameOptionsDefault();
        // Defaults are written first so that re-reading the prefs shows them on the controls.
        SetOptionsToPrefs();
    }

    private void SetOptionsToPrefs()
    {
        SetAIToggleOnStart();
        SetPointsOnStart();
        SetBallTypeIndexOnStart();
        SetPaddleTypeIndexOnStart();
        SetColorTypeIndexOnStart();
        SetSpecialModeOnStart();
        SetSlowModeOnStart();
        SetExtraBlockerOnStart();
    }

    // Sets the AI Toggles on start.
    private void SetAIToggleOnStart()
    {
        // Difficulty is recognised only by the saved random factor. The mapping 0→4, 5→3, 10→2,
        // 15→1 must mirror the pairs written in OnAIToggleChanged, or a saved level cannot be
        // found again.
        if (PlayerPrefsController.GetAIMode())
        {
            switch (PlayerPrefsController.GetAIRandomFactor())
            {
                case 0:
                    aiModeToggles[4].isOn = true;
                    break;
                case 5:
                    aiModeToggles[3].isOn = true;
                    break;
                case 10:
                    aiModeToggles[2].isOn = true;
                    break;
                case 15:
                    aiModeToggles[1].isOn = true;
                    break;
                default:
                    Debug.Log("No matching AI-Mode found. Setting to Medium.");
                    // Saves the Medium pair so that the stored prefs match the toggle selected
                    // below.
                    PlayerPrefsController.SetAIDetectionArea(5);
                    PlayerPrefsController.SetAIRandomFactor(10);
                    aiModeToggles[2].isOn = true;
                    break;
            }
        }

        else
        {
            // Toggle 0 stands for AI off, whatever detection and random values are stored.
            aiModeToggles[0].isOn = true;
        }
    }

    // Called by "Ai-Toggle"-Group.
    // Sets the AI IsActive Value accordingly.
    public void OnAIToggleChanged()
    {
        // Stays -1 when no toggle is on, which falls through to the default case and saves
        // nothing.
        int index = -1;

        for (int i = 0; i < aiModeToggles.Length; i++)
        {
            if (aiModeToggles[i].isOn)
            {
                index = i;
                break;
            }
        }

        // Higher toggle indices give a wider detection area and less randomness. For example, case
        // 4 stores area 10 and factor 0, and case 1 stores area 3 and factor 15.
        switch (index)
        {
            case 0:
                PlayerPrefsController.SetAIMode(false);
                break;
            case 1:
                PlayerPrefsController.SetAIMode(true);
                PlayerPrefsController.SetAIDetectionArea(3f);
                PlayerPrefsController.SetAIRandomFactor(15);
                break;
            case 2:
                PlayerPrefsController.SetAIMode(true);
                PlayerPrefsController.SetAIDetectionArea(5f);
                PlayerPrefsController.SetAIRandomFactor(10);
                break;
            case 3:
                PlayerPrefsController.SetAIMode(true);
                PlayerPrefsController.SetAIDetectionArea(6f);
                PlayerPrefsController.SetAIRandomFactor(5);
                break;
            case 4:
                PlayerPrefsController.SetAIMode(true);
                PlayerPrefsController.SetAIDetectionArea(10f);
                PlayerPrefsController.SetAIRandomFactor(0);
                break;
            default:
                Debug.Log("No Ai-Settings found!");
                break;
        }

    }

    // Sets the Points on Start.
    private void SetPointsOnStart()
    {
        pointsInputField.text = PlayerPrefsController.GetPointsToWin().ToString();
    }


    // Called by Points-InputField;
    // Sets the Points to win.
    public void ChangePointsToWin(string playerInput)
    {
        // Text that is not a number, and any value of zero or less, is rejected and the field is
        // rewritten with the saved value. For example, "abc" or "0" shows "3" again when nothing
        // was saved before.
        bool success = int.TryParse(playerInput, out int result);

        if (success && result > 0)
        {
            PlayerPrefsController.SetPointsToWin(result);
        }

        else
        {
            pointsInputField.text = PlayerPrefsController.GetPointsToWin().ToString();
        }
    }

    // Sets the Ball Index value on Start.
    private void SetBallTypeIndexOnStart()
    {
        int index = PlayerPrefsController.GetBallIndex();

        if (index >= ballTypeToggles.Length)
        {
            ballTypeToggles[0].isOn = true;
        }

        else
        {
            ballTypeToggles[index].isOn = true;
        }
    }

    // Called by "Ball-Type"-Group.
    // Sets the Ball Index accordingly.
    public void OnBallTypeChanged()
    {
        // Starts at 0, so if no toggle is on, the first ball type is saved.
        int index = 0;

        for (int i = 0; i < ballTypeToggles.Length; i++)
        {
            if (ballTypeToggles[i].isOn)
            {
                index = i;
                break;
            }
        }

        PlayerPrefsController.SetBallIndex(index);
    }

    // Sets the Paddle Index Value on Start.
    private void SetPaddleTypeIndexOnStart()
    {
        int index = PlayerPrefsController.GetPaddleIndex();

        if (index >= paddleTypeToggles.Length)
        {
            paddleTypeToggles[0].isOn = true;
        }

        else
        {
            paddleTypeToggles[index].isOn = true;
        }
    }

    // Called by "Paddle-Type"-Group.
    // Sets the Paddle Index accordingly.
    public void OnPaddleTypeChanged()
    {
        // As with the ball type, the first paddle type is saved when no toggle is on.
        int index = 0;

        for (int i = 0; i < paddleTypeToggles.Length; i++)
        {
            if (paddleTypeToggles[i].isOn)
            {
                index = i;
                break;
            }
        }

        PlayerPrefsController.SetPaddleIndex(index);
    }

    // Sets the saved Color-Index on start.
    private void SetColorTypeIndexOnStart()
    {
        int index = PlayerPrefsController.GetColorIndex();

        if (index >= colorToggles.Length)
        {
            colorToggles[0].isOn = true;
        }

        else
        {
            colorToggles[index].isOn = true;
        }
    }

    // Called by "Color-Selection"-Group.
    public void OnColorChanged()
    {
        // Defaults to the first color when no toggle is on.
        int index = 0;
        
        for (int i = 0; i < colorToggles.Length; i++)
        {
            if (colorToggles[i].isOn)
            {
                index = i;
                break;
            }
        }

        PlayerPrefsController.SetColorIndex(index);
    }

    // Sets the Special-Mode Value on Start.
    private void SetSpecialModeOnStart()
    {
        // Each boolean option maps directly onto a single toggle, with no index lookup.
        specialModeToggle.isOn = PlayerPrefsController.GetSpecialMode();
    }

    // Called by SpecialMode-Toggle.
    // Sets the Special-Mode Value.
    public void ChangeSpecialMode()
    {
        PlayerPrefsController.SetSpecialMode(specialModeToggle.isOn);
    }

    // Sets the Slow-Mode Value on Start.
    private void SetSlowModeOnStart()
    {
        slowModeToggle.isOn = PlayerPrefsController.GetSlowMode();
    }

    // Called by Slow-Mode-Toggle.
    public void ChangeSlowMode()
    {
        PlayerPrefsController.SetSlowMode(slowModeToggle.isOn);
    }

    // Sets Extra Blocker Value.
    private void SetExtraBlockerOnStart()
    {
        extraBlockerToggle.isOn = PlayerPrefsController.GetExtraBlock();
    }

    // Called by Extra-Block-Toggle.
    // Sets the ExtraBlocker Prefs.
    public void ChangeExtraBlocker()
    {
        PlayerPrefsController.SetExtraBlock(extraBlockerToggle.isOn);
    }
}
