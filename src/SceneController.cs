/*
 * Switches scenes by build index: 0 for the main menu and 1 for the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public void LoadMainMenu()
    {
        SceneManager.LoadScene(0); //main menu scene
    }

    public void LoadGameScene()
    {
        SceneManager.LoadScene(1); //game scene
    }
}
