/*
 * Drives the menus through host commands and checks both the controls on screen and what
 * PlayerPrefsController stores. Calling Host.Start again within a test keeps the same preferences
 * folder, so a saved choice must reappear on the rebuilt controls. Other tests cover fallbacks for
 * stored values that match no control, the two reset buttons, the volume sliders, scene changes,
 * and saving on exit or at the end of input.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Keeps the three names in a fixed order and returns those Find can reach, so a single-element
    /// array means exactly one canvas is shown.
    /// </summary>
    private static string[] Canvases()
    {
        return new[] { "MainCanvas", "OptionsCanvas", "StartCanvas" }.Where(Shown).ToArray();
    }

    [Fact]
    public void MenuShowsOneCanvasAtATime()
    {
        Assert.Equal(new[] { "MainCanvas" }, Canvases());
        Play("click Options");
        Assert.Equal(new[] { "OptionsCanvas" }, Canvases());
        Play("click Back");
        Assert.Equal(new[] { "MainCanvas" }, Canvases());
        Play("click Play");
        Assert.Equal(new[] { "StartCanvas" }, Canvases());
        Play("click Back");
        Assert.Equal(new[] { "MainCanvas" }, Canvases());
    }

    [Fact]
    public void StartOptionsAreSavedAndShownAgain()
    {
        Play("click Play", "toggle AIEasy", "type Points 7", "toggle Ball2", "toggle Paddle2", "toggle Color3",
            "toggle SpecialMode", "toggle SlowMode", "toggle ExtraBlocker");
        // Skins and colour are stored as zero-based indices: Ball2 and Paddle2 give 1, and Color3
        // gives 2. Points are stored as the number typed.
        Assert.Equal(new object[] { true, 7, 1, 1, 2, true, true, true },
            new object[] { PlayerPrefsController.GetAIMode(), PlayerPrefsController.GetPointsToWin(), PlayerPrefsController.GetBallIndex(),
                PlayerPrefsController.GetPaddleIndex(), PlayerPrefsController.GetColorIndex(), PlayerPrefsController.GetSpecialMode(),
                PlayerPrefsController.GetSlowMode(), PlayerPrefsController.GetExtraBlock() });

        // The new host reads the same folder, so the controls must reflect the saved choices, and
        // the other toggles of each group must be off.
        Host.Start();
        Play("click Play");
        Assert.All(new[] { "AIEasy", "Ball2", "Paddle2", "Color3", "SpecialMode", "SlowMode", "ExtraBlocker" }, name => Assert.True(IsOn(name), name));
        Assert.All(new[] { "AIOff", "Ball1", "Paddle1", "Color1" }, name => Assert.False(IsOn(name), name));
        Assert.Equal("7", GameObject.Find("Points").GetComponent<InputField>().text);

        // A toggle saves as soon as it changes.
        Play("toggle SlowMode");
        Assert.False(PlayerPrefsController.GetSlowMode());
    }

    [Fact]
    public void EachAILevelStoresItsPairAndIsFoundAgain()
    {
        // Each computer level stores its own pair of detection area and random factor; for
        // example, AIHard gives 6 and 5. On the next start, the level whose pair matches is the
        // one turned on.
        foreach ((string level, float area, int factor) in new[] { ("AIEasy", 3f, 15), ("AIMedium", 5f, 10), ("AIHard", 6f, 5), ("AIExpert", 10f, 0) })
        {
            Play("click Play", "toggle " + level);
            Assert.Equal((true, area, factor), (PlayerPrefsController.GetAIMode(), PlayerPrefsController.GetAIDetectionArea(), PlayerPrefsController.GetAIRandomFactor()));
            Host.Start();
            Play("click Play");
            Assert.True(IsOn(level), level);
        }
        // AIOff clears the stored AI flag.
        Play("toggle AIOff");
        Assert.False(PlayerPrefsController.GetAIMode());
    }

    [Fact]
    public void SavedValuesThatFitNoControlFallBack()
    {
        // The pair 8 and 7 matches no level, and indices 5, 2 and 3 fit no toggle. With AI on, the
        // menu falls back to AIMedium and saves its pair 5 and 10, and the indices are saved back
        // as 0.
        PlayerPrefsController.SetAIMode(true);
        PlayerPrefsController.SetAIRandomFactor(7);
        PlayerPrefsController.SetAIDetectionArea(8f);
        PlayerPrefsController.SetBallIndex(5);
        PlayerPrefsController.SetPaddleIndex(2);
        PlayerPrefsController.SetColorIndex(3);
        Host.Start();
        Play("click Play");

        Assert.True(IsOn("AIMedium"));
        Assert.Equal((5f, 10), (PlayerPrefsController.GetAIDetectionArea(), PlayerPrefsController.GetAIRandomFactor()));
        Assert.True(IsOn("Ball1") && IsOn("Paddle1") && IsOn("Color1"));
        Assert.Equal((0, 0, 0), (PlayerPrefsController.GetBallIndex(), PlayerPrefsController.GetPaddleIndex(), PlayerPrefsController.GetColorIndex()));
    }

    [Fact]
    public void PointsBelowOneOrNotANumberPutTheSavedValueBack()
    {
        Play("click Play", "type Points 4");
        InputField points = GameObject.Find("Points").GetComponent<InputField>();
        // Text, zero and a negative number each put the last good value, 4, back into the field
        // and leave the stored value unchanged.
        foreach (string typed in new[] { "abc", "0", "-2" })
        {
            Play("type Points " + typed);
            Assert.Equal("4", points.text);
        }
        Assert.Equal(4, PlayerPrefsController.GetPointsToWin());
    }

    [Fact]
    public void ResetGameOptionsRestoresDefaultsAndKeepsVolumes()
    {
        // Resetting the game options gives AI off with area 5 and factor 10, 3 points, the first
        // skins and colour, and no blocker. The music volume set earlier in Options stays at 0.4.
        Play("click Options", "slide MusicVolume 0.4", "click Back", "click Play", "toggle AIExpert", "type Points 9", "toggle Ball2",
            "toggle Color2", "toggle ExtraBlocker", "click ResetGameOptions");

        Assert.True(IsOn("AIOff") && IsOn("Ball1") && IsOn("Paddle1") && IsOn("Color1"));
        Assert.False(IsOn("ExtraBlocker"));
        Assert.Equal("3", GameObject.Find("Points").GetComponent<InputField>().text);
        Assert.Equal((false, 5f, 10, 3, 0, 0, false), (PlayerPrefsController.GetAIMode(), PlayerPrefsController.GetAIDetectionArea(),
            PlayerPrefsController.GetAIRandomFactor(), PlayerPrefsController.GetPointsToWin(), PlayerPrefsController.GetBallIndex(),
            PlayerPrefsController.GetColorIndex(), PlayerPrefsController.GetExtraBlock()));
        Assert.Equal(0.4f, PlayerPrefsController.GetMusicVolume());
    }

    [Fact]
    public void SoundOptionsSaveVolumesAndResetLeavesGameOptions()
    {
        // The final slide to -1 leaves the saved 0.5 in place.
        Play("click Options", "slide MusicVolume 0.25", "slide SFXVolume 0.5", "slide SFXVolume -1");
        Assert.Equal((0.25f, 0.5f), (PlayerPrefsController.GetMusicVolume(), PlayerPrefsController.GetSFXVolume()));

        // ResetOptions returns both volumes to 1, moving the slider too, and keeps the points set
        // on the start screen.
        Play("click Back", "click Play", "type Points 6", "click Back", "click Options", "click ResetOptions");
        Assert.Equal((1f, 1f), (PlayerPrefsController.GetMusicVolume(), PlayerPrefsController.GetSFXVolume()));
        Assert.Equal(1f, GameObject.Find("MusicVolume").GetComponent<Slider>().value);
        Assert.Equal(6, PlayerPrefsController.GetPointsToWin());
    }

    [Fact]
    public void PauseMenuVolumesReachMusicAndBall()
    {
        StartMatch();
        // Sliders in the pause menu set the music source, the ball's sound source and the saved
        // music volume at once; ResetOptions there returns both sources to 1.
        Play("wait 2", "input Pause", "goal left", "slide MusicVolume 0.3", "slide SFXVolume 0.6");
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        AudioSource ball = Ball.GetComponent<AudioSource>();
        Assert.Equal((0.3f, 0.6f), (music.volume, ball.volume));
        Assert.Equal(0.3f, PlayerPrefsController.GetMusicVolume());

        Play("click ResetOptions");
        Assert.Equal((1f, 1f), (music.volume, ball.volume));
    }

    [Fact]
    public void ScenesSwitchFromMenuWinScreenAndPauseMenu()
    {
        // With 1 point to win, the first goal ends the match, so MainMenu is reached from the win
        // screen. The second match reaches it from the pause menu, and afterwards the GameLogic
        // object is gone.
        StartMatch("type Points 1");
        Assert.True(Shown("GameLogic"));
        Play("wait 2", "goal right", "click MainMenu");
        Assert.True(Shown("MainCanvas"));

        StartMatch();
        Play("wait 2", "input Pause", "goal right", "click MainMenu");
        Assert.True(Shown("MainCanvas"));
        Assert.False(Shown("GameLogic"));
    }

    [Fact]
    public void ExitSavesThePreferencesThatTheNextStartReads()
    {
        // Exit must call the engine's quit and save first, because the next host, started on the
        // same folder, has to find AIHard.
        Play("click Play", "toggle AIHard", "click Back", "click Exit");
        Assert.True(Engine.QuitCalled);

        Application.persistentDataPath = folder;
        Host.Start();
        Play("click Play");
        Assert.True(IsOn("AIHard"));
    }

    [Fact]
    public void EndOfInputEndsTheProgramAndSaves()
    {
        // Main reads commands from standard input until it runs out; by then the Ball2 choice must
        // be saved.
        System.Console.SetIn(new StringReader("click Play\ntoggle Ball2\n"));
        Host.Main();

        Application.persistentDataPath = folder;
        Assert.Equal(1, PlayerPrefsController.GetBallIndex());
    }

    [Fact]
    public void MusicFolderButtonCreatesTheFolder()
    {
        // The button creates a Music folder under the persistent data path.
        Play("click Options", "click MusicFolder");
        Assert.True(Directory.Exists(Path.Combine(folder, "Music")));
    }

    [Fact]
    public void UnknownCommandsAndHiddenNamesSayWhatIsWrong()
    {
        // Each reply ends with a newline. An unknown verb and a button absent from the current
        // screen are reported, and the screen stays the same.
        Assert.Equal("Unknown command: jump\n", Play("jump"));
        Assert.Equal("No button StartGame on screen\n", Play("click StartGame"));
        Assert.True(Shown("MainCanvas"));
    }
}
