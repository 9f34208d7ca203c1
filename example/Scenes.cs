/*
 * The two scenes of the build settings, built in code as the scene files would hold them: 0 the main
 * menu and 1 the game. Serialized fields are set as the engine deserialises them, and each control
 * calls the handler that its script names. Sprites stay blank.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Engine.LoadScene runs each builder with the object list just cleared and its loading flag set,
/// so Wake does nothing while a scene is being built. Awake therefore waits until the whole scene
/// exists, and every field written by Set is in place before any Awake or Start runs.
/// </summary>
public static class Scenes
{
    public static void MainMenu()
    {
        GameObject menu = new GameObject("Menu");
        MainMenuController menuController = menu.AddComponent<MainMenuController>();
        SceneController sceneController = menu.AddComponent<SceneController>();

        GameObject mainCanvas = Canvas("MainCanvas");
        GameObject optionsCanvas = Canvas("OptionsCanvas");
        GameObject startCanvas = Canvas("StartCanvas");
        // The canvases go to the controller as whole GameObjects. The win and pause canvases of
        // the game scene go as Canvas components instead, matching the types the fields are read
        // as.
        Set(menuController, "mainCanvas", mainCanvas);
        Set(menuController, "optionsCanvas", optionsCanvas);
        Set(menuController, "startGameCanvas", startCanvas);

        Button(mainCanvas, "Play", menuController.OpenStartCanvas);
        Button(mainCanvas, "Options", menuController.OpenOptions);
        Button(mainCanvas, "Exit", menuController.ExitGame);

        AddSoundOptions(optionsCanvas, true);
        Button(optionsCanvas, "Back", menuController.CloseOptions);

        GameStartController start = startCanvas.AddComponent<GameStartController>();
        // Each handler takes no arguments because the Toggle helper discards the new value, so the
        // handler has to read the on state from the toggle arrays set here. Toggle order follows
        // the argument list, e.g. AIOff is element 0 of aiModeToggles.
        Set(start, "aiModeToggles", Toggles(startCanvas, start.OnAIToggleChanged, "AIOff", "AIEasy", "AIMedium", "AIHard", "AIExpert"));
        InputField points = Add<InputField>(startCanvas, "Points");
        // The host's type command sets the field's text and then invokes onEndEdit with the same
        // text. ChangePointsToWin therefore receives the raw typed string, even if it is empty or
        // not a number.
        points.onEndEdit.AddListener(start.ChangePointsToWin);
        Set(start, "pointsInputField", points);
        Set(start, "ballTypeToggles", Toggles(startCanvas, start.OnBallTypeChanged, "Ball1", "Ball2"));
        Set(start, "paddleTypeToggles", Toggles(startCanvas, start.OnPaddleTypeChanged, "Paddle1", "Paddle2"));
        Set(start, "colorToggles", Toggles(startCanvas, start.OnColorChanged, "Color1", "Color2", "Color3"));
        // A null group makes the host's toggle command flip these three on each click, instead of
        // only turning them on.
        Set(start, "specialModeToggle", Toggle(startCanvas, "SpecialMode", null, start.ChangeSpecialMode));
        Set(start, "slowModeToggle", Toggle(startCanvas, "SlowMode", null, start.ChangeSlowMode));
        Set(start, "extraBlockerToggle", Toggle(startCanvas, "ExtraBlocker", null, start.ChangeExtraBlocker));
        Button(startCanvas, "ResetGameOptions", start.ResetGameOptions);
        Button(startCanvas, "StartGame", sceneController.LoadGameScene);
        Button(startCanvas, "Back", menuController.CloseStartCanvas);
    }

    public static void Game()
    {
        GameObject gameLogic = new GameObject("GameLogic");
        PongPongGameLogic logic = gameLogic.AddComponent<PongPongGameLogic>();
        SceneController sceneController = gameLogic.AddComponent<SceneController>();
        PlayerInput input = gameLogic.AddComponent<PlayerInput>();
        // The host's input command looks an action up by these exact keys and passes a
        // CallbackContext built from the optional number after the name, or 0. A name missing here
        // is reported as no input on screen.
        input.actions["LeftPaddleMove"] = logic.OnLeftPaddleMove;
        input.actions["RightPaddleMove"] = logic.OnRightPaddleMove;
        input.actions["Pause"] = logic.OnPause;

        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicController>();

        Set(logic, "playObjectsParent", new GameObject("PlayObjects"));
        // The host's goal command finds these two objects by the names LeftGoal and RightGoal, so
        // renaming them breaks it. It sends OnTriggerEnter2D with the collider of the first active
        // BallController, or null if there is none.
        Goal("LeftGoal", -10f, true);
        Goal("RightGoal", 10f, false);
        GameObject extraBlocker = new GameObject("ExtraBlocker");
        extraBlocker.AddComponent<SpriteRenderer>();
        // Positions are world positions, so this stays at (0, -4.4) whatever parent it is given
        // later.
        extraBlocker.transform.position = new Vector3(0f, -4.4f);
        Set(logic, "extraBlocker", extraBlocker);
        Set(logic, "leftSpecialObject", new GameObject("LeftSpecial"));
        Set(logic, "rightSpecialObject", new GameObject("RightSpecial"));

        GameObject hud = new GameObject("HUD");
        Set(logic, "pointsPlayer1", Add<TextMeshProUGUI>(hud, "PointsPlayer1"));
        Set(logic, "pointsPlayer2", Add<TextMeshProUGUI>(hud, "PointsPlayer2"));
        TextMeshProUGUI pauseText = Add<TextMeshProUGUI>(hud, "PauseText");
        pauseText.text = "Pause";
        Set(logic, "pauseText", pauseText);
        Set(logic, "countDownText", Add<TextMeshProUGUI>(hud, "CountDown"));

        GameObject winCanvas = Canvas("WinCanvas");
        Set(logic, "winCanvas", winCanvas.GetComponent<Canvas>());
        Set(logic, "winnerText", Add<TextMeshProUGUI>(winCanvas, "WinnerText"));
        Button(winCanvas, "Restart", logic.RestartGame);
        Button(winCanvas, "MainMenu", sceneController.LoadMainMenu);

        GameObject pauseMenu = Canvas("PauseMenu");
        // The pause menu is inactive from the start. GameObject.Find skips it and its children, so
        // the host cannot click Resume, and its SoundOptions gets no Awake or Start until
        // SetActive(true) wakes it.
        pauseMenu.SetActive(false);
        Set(logic, "pauseMenue", pauseMenu.GetComponent<Canvas>());
        AddSoundOptions(pauseMenu, false);
        Button(pauseMenu, "Resume", logic.ResumeGame);
        Button(pauseMenu, "MainMenu", sceneController.LoadMainMenu);

        // Because the Prefabs parent is inactive, its children are not active in hierarchy even
        // though each one's activeSelf is true. Engine.Active then skips the skins, so their
        // behaviours get no Start or Update and FindObjectOfType finds only instantiated copies.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The skin names and their order match the Ball1 and Ball2 toggles, and paddleSkins
        // likewise matches Paddle1 and Paddle2.
        Set(logic, "ballSkins", new[] { "Ball1", "Ball2" }.Select(name => Ball(prefabs, name)).ToArray());
        Set(logic, "paddleSkins", new[] { "Paddle1", "Paddle2" }.Select(name => Paddle(prefabs, name)).ToArray());
        // There are three colours, one for each of the Color1 to Color3 toggles in the same order,
        // the first one white.
        Set(logic, "colors", new[] { new Color(1f, 1f, 1f, 1f), new Color(1f, 0.5f, 0f, 1f), new Color(0f, 0.8f, 1f, 1f) });
    }

    /// <summary>
    /// Both scenes get the same sliders and buttons; the mainMenu flag is the only difference
    /// between the two.
    /// </summary>
    private static void AddSoundOptions(GameObject canvas, bool mainMenu)
    {
        SoundOptions options = canvas.AddComponent<SoundOptions>();
        Set(options, "mainMenu", mainMenu);
        Set(options, "musicVolumeSlider", Slider(canvas, "MusicVolume", options.OnMusicVolumeChange));
        Set(options, "sfxVolumeSlider", Slider(canvas, "SFXVolume", options.OnSFXVolumeChnage));
        Button(canvas, "ResetOptions", options.ResetOptions);
        Button(canvas, "MusicFolder", options.OpenMusicDirectory);
    }

    private static void Goal(string name, float x, bool player1)
    {
        GameObject goal = new GameObject(name);
        goal.transform.position = new Vector3(x, 0f);
        goal.AddComponent<Collider2D>();
        // player1 is a public field, so it is set directly rather than through Set.
        goal.AddComponent<LooseCollider>().player1 = player1;
    }

    private static GameObject Ball(GameObject prefabs, string name)
    {
        // Rigidbody2D is added first. Engine.Step moves the ball by its velocity each frame, and
        // the host's hit command sets that velocity through GetComponent<Rigidbody2D>.
        GameObject ball = Add<Rigidbody2D>(prefabs, name).gameObject;
        ball.AddComponent<AudioSource>();
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<Collider2D>();
        ball.AddComponent<BallController>();
        return ball;
    }

    private static GameObject Paddle(GameObject prefabs, string name)
    {
        GameObject paddle = Add<SpriteRenderer>(prefabs, name).gameObject;
        paddle.AddComponent<PaddleController>();
        return paddle;
    }

    private static GameObject Canvas(string name)
    {
        GameObject canvas = new GameObject(name);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    /// <summary>
    /// The new GameObject joins Engine.objects when it is constructed and is parented afterwards.
    /// Its activeInHierarchy therefore follows the parent's, and Find and Show list it in creation
    /// order.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    private static void Button(GameObject parent, string name, UnityAction onClick)
    {
        Add<Button>(parent, name).onClick.AddListener(onClick);
    }

    private static Slider Slider(GameObject parent, string name, UnityAction<float> onValueChanged)
    {
        Slider slider = Add<Slider>(parent, name);
        slider.onValueChanged.AddListener(onValueChanged);
        return slider;
    }

    private static Toggle Toggle(GameObject parent, string name, ToggleGroup group, UnityAction onValueChanged)
    {
        Toggle toggle = Add<Toggle>(parent, name);
        toggle.group = group;
        // The bool passed to the listener is dropped, which lets one handler with no parameters
        // serve every toggle.
        toggle.onValueChanged.AddListener(on => onValueChanged());
        return toggle;
    }

    // One group of toggles, all calling the same handler.
    private static Toggle[] Toggles(GameObject parent, UnityAction onValueChanged, params string[] names)
    {
        // The group is a component on the parent, so each call puts one more ToggleGroup on the
        // same canvas. The start canvas ends up with four, and toggles are kept apart by the group
        // reference each one holds.
        ToggleGroup group = parent.AddComponent<ToggleGroup>();
        return names.Select(name => Toggle(parent, name, group, onValueChanged)).ToArray();
    }

    private static void Set(object target, string field, object value)
    {
        // Private fields are found too. A misspelt field name makes GetField return null, so
        // SetValue throws and the scene build stops, which is why names such as pauseMenue must
        // match the script exactly.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}

// The host's stand-in of the engine's PlayerInput: sends each input action to its handler.
public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// The host checks ContainsKey before calling an action, so an unknown name is reported rather
    /// than thrown.
    /// </summary>
    public readonly Dictionary<string, UnityAction<InputAction.CallbackContext>> actions =
        new Dictionary<string, UnityAction<InputAction.CallbackContext>>();
}
