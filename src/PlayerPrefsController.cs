/*
 * Static wrapper around Unity's PlayerPrefs that stores each setting under one fixed key. Each
 * setting has a setter, a getter that returns a default when the key is missing, and a private
 * reset that writes that same default. ResetOptionsDefault resets the volumes, and
 * ResetGameOptionsDefault resets the game-start options. Bools are stored as 1 or 0. Some setters
 * ignore out-of-range values and leave the stored value unchanged.
 */
using UnityEngine;

public class PlayerPrefsController
{
    //  NOTES:

    // PlayerPrefs can only save floats, ints and strings,
    // bools get converted into 0 and 1.


    // Variables

    // Keys
    private const string MUSIC_VOLUME = "music_volume";
    /// <summary>
    /// Renaming any key strands values saved under the old name, so existing players fall back to
    /// the getter defaults.
    /// </summary>
    private const string SFX_VOLUME = "sfx_volume";
    private const string BALL_INDEX = "ball_index";
    private const string PADDLE_INDEX = "paddle_index";
    private const string POINTS = "points";
    private const string AI_MODE = "ai_mode";
    private const string AI_DETECTION = "ai_detection";
    private const string AI_RANDOM = "ai_random";
    private const string COLOR_INDEX = "color_index";
    private const string SPECIAL_MODE = "special_mode";
    private const string SLOW_MODE = "slow_mode";
    private const string EXTRA_BLOCK = "extra_block";

    //  Functions

    //  Sets & Gets the internal Volume PlayerPref.
    public static void SetMusicVolume(float volume)
    {
        // Only negative values are rejected; any other value is stored as given. None of these
        // methods calls PlayerPrefs.Save, so writing to disk is left to Unity, which saves on a
        // normal quit.
        if (volume >= 0)
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME, volume);
        }
    }
       
    public static float GetMusicVolume()
    {
        // The default of 1 is full volume for an AudioSource when no value has been saved.
        return PlayerPrefs.GetFloat(MUSIC_VOLUME, 1f);
    }

    // Called by ResetOptionsDefault.
    // Sets Volume to max.
    private static void ResetMusicVolume()
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME, 1f);
    }



    //  Sets & Gets the internal Volume PlayerPref.
    public static void SetSFXVolume(float volume)
    {
        if (volume >= 0)
        {
            PlayerPrefs.SetFloat(SFX_VOLUME, volume);
        }
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(SFX_VOLUME, 1f);
    }

    private static void ResetSFXVolume()
    {
        PlayerPrefs.SetFloat(SFX_VOLUME, 1f);
    }
    
    /// <summary>
    /// Resets only the two volumes; game options have their own reset below.
    /// </summary>
    public static void ResetOptionsDefault()
    {
        ResetMusicVolume();
        ResetSFXVolume();
    }



    // Sets & Gets the internal Ball Index
    public static void SetBallIndex(int index)
    {
        // Negative indices are ignored, so a stored ball index is never below 0.
        if (index >= 0)
        {
            PlayerPrefs.SetInt(BALL_INDEX, index);
        }
    }

    public static int GetBallIndex()
    {
        return PlayerPrefs.GetInt(BALL_INDEX, 0);
    }

    private static void ResetBallIndex()
    {
        PlayerPrefs.SetInt(BALL_INDEX, 0);
    }

    // Set & Gets the internal Paddle Index
    public static void SetPaddleIndex(int index)
    {
        if (index >= 0)
        {
            PlayerPrefs.SetInt(PADDLE_INDEX, index);
        }
    }

    public static int GetPaddleIndex()
    {
        return PlayerPrefs.GetInt(PADDLE_INDEX, 0);
    }

    private static void ResetPaddleIndex()
    {
        PlayerPrefs.SetInt(PADDLE_INDEX, 0);
    }


    // Sets & Gets the internal Points to win
    public static void SetPointsToWin(int points)
    {
        // Values below 1 are ignored, so the stored target is always at least 1, with 3 used when
        // nothing is saved.
        if (points >= 1)
        {
            PlayerPrefs.SetInt(POINTS, points);
        }
    }

    public static int GetPointsToWin()
    {
        return PlayerPrefs.GetInt(POINTS, 3);
    }

    private static void ResetPointsToWin()
    {
        PlayerPrefs.SetInt(POINTS, 3);
    }


    // Sets & Gets the internal AI Mode
    public static void SetAIMode(bool mode)
    {
        PlayerPrefs.SetInt(AI_MODE, mode ? 1 : 0);
    }

    public static bool GetAIMode()
    {
        // Any stored value other than 1 reads as false, including a missing key.
        return PlayerPrefs.GetInt(AI_MODE, 0) == 1;
    }

    private static void ResetAIMode()
    {
        PlayerPrefs.SetInt(AI_MODE, 0);
    }

    // Sets & Gets the internal ai detection area.
    public static void SetAIDetectionArea(float area)
    {
        // No range check is made here; callers pass the fixed pairs used by the difficulty
        // toggles.
        PlayerPrefs.SetFloat(AI_DETECTION, area);
    }

    public static float GetAIDetectionArea()
    {
        return PlayerPrefs.GetFloat(AI_DETECTION, 5f);
    }

    private static void ResetAIDetectionArea()
    {
        PlayerPrefs.SetFloat(AI_DETECTION, 5f);
    }

    // Sets & Gets the internal value of the random-factor
    public static void SetAIRandomFactor(int factor)
    {
        PlayerPrefs.SetInt(AI_RANDOM, factor);
    }

    public static int GetAIRandomFactor()
    {
        // The defaults of 10 here and area 5 above form the Medium pair that the difficulty
        // toggles map to index 2.
        return PlayerPrefs.GetInt(AI_RANDOM, 10);
    }

    private static void ResetAIRandomFactor()
    {
        PlayerPrefs.SetInt(AI_RANDOM, 10);
    }

    // Sets & Gets the internal Color-Index.
    public static void SetColorIndex(int index)
    {
        // Unlike the ball and paddle setters, any value is stored, including negatives.
        PlayerPrefs.SetInt(COLOR_INDEX, index);
    }

    public static int GetColorIndex()
    {
        return PlayerPrefs.GetInt(COLOR_INDEX, 0);
    }

    private static void ResetColorIndex()
    {
        PlayerPrefs.SetInt(COLOR_INDEX, 0);
    }

    // Sets and Gets the internal Special Mode value.
    public static void SetSpecialMode(bool on)
    {
        PlayerPrefs.SetInt(SPECIAL_MODE, on ? 1 : 0);
    }

    public static bool GetSpecialMode()
    {
        return PlayerPrefs.GetInt(SPECIAL_MODE, 0) == 1;
    }

    private static void ResetSpecialMode()
    {
        PlayerPrefs.SetInt(SPECIAL_MODE, 0);
    }

    // Sets and Gets the internal Slow Mode value.
    public static void SetSlowMode(bool on)
    {
        PlayerPrefs.SetInt(SLOW_MODE, on ? 1 : 0);
    }

    public static bool GetSlowMode()
    {
        return PlayerPrefs.GetInt(SLOW_MODE, 0) == 1;
    }

    private static void ResetSlowMode()
    {
        PlayerPrefs.SetInt(SLOW_MODE, 0);
    }

    // Sets and Gets the internal Extra Blockee value.
    public static void SetExtraBlock(bool on)
    {
        PlayerPrefs.SetInt(EXTRA_BLOCK, on ? 1 : 0);
    }

    public static bool GetExtraBlock()
    {
        return PlayerPrefs.GetInt(EXTRA_BLOCK, 0) == 1;
    }

    private static void ResetExtraBlock()
    {
        PlayerPrefs.SetInt(EXTRA_BLOCK, 0);
    }



    /// <summary>
    /// Leaves both volume settings untouched.
    /// </summary>
    public static void ResetGameOptionsDefault()
    {
        ResetBallIndex();
        ResetPaddleIndex();
        ResetPointsToWin();
        ResetAIMode();
        ResetAIDetectionArea();
        ResetAIRandomFactor();
        ResetColorIndex();
        ResetSpecialMode();
        ResetSlowMode();
        ResetExtraBlock();
    }
}
