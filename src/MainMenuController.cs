/*
 * Switches between the main, options and start-game canvases. Each handler activates one canvas
 * and deactivates the one it replaces, so only one menu is visible at a time.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject mainCanvas;

    [SerializeField]
    private GameObject optionsCanvas;

    [SerializeField]
    private GameObject startGameCanvas;


    // Called once before the first frame of the Game. Shows only the main canvas.
    void Start()
    {
        // Sets every canvas explicitly, so the scene always opens on the main menu whatever active
        // state the canvases were saved with.
        optionsCanvas.SetActive(false);
        startGameCanvas.SetActive(false);
        mainCanvas.SetActive(true);
    }


    // Called by UI-Button
    // Opens the options-Canvas.
    public void OpenOptions()
    {
        optionsCanvas.SetActive(true);
        mainCanvas.SetActive(false);
    }

    // Called by UI-Button
    // Closes the options-Canvas.
    public void CloseOptions()
    {
        mainCanvas.SetActive(true);
        optionsCanvas.SetActive(false);
    }


    // Called by UI-Button
    // Opens the start-Game-Canvas.
    public void OpenStartCanvas()
    {
        startGameCanvas.SetActive(true);
        mainCanvas.SetActive(false);
    }

    // Closes the start-Game-Canvas.
    public void CloseStartCanvas()
    {
        mainCanvas.SetActive(true);
        startGameCanvas.SetActive(false);
    }


    // Closes the Game. Called by UI-Button
    public void ExitGame()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
