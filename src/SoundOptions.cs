/*
 * Handles the volume sliders and the music folder button. Slider changes are saved through
 * PlayerPrefsController. In the game scene they are also pushed to the MusicController and
 * BallController found once in Awake. The main menu only saves the values.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SoundOptions : MonoBehaviour
{
    private MusicController musicController;
    private BallController ballController;

    [SerializeField]
    private Slider musicVolumeSlider;
    [SerializeField]
    private Slider sfxVolumeSlider;
    [SerializeField]
    private bool mainMenu; // use this to check if scene is the main menu

    private string musicDirectoryString;

    private void Awake()
    {
        // The main menu has no music or ball controllers to look up.
        if (!mainMenu)
        {
            musicController = FindObjectOfType<MusicController>();
            ballController = FindObjectOfType<BallController>();
        }

        musicVolumeSlider.value = PlayerPrefsController.GetMusicVolume();
        sfxVolumeSlider.value = PlayerPrefsController.GetSFXVolume();
    }

    private void Start()
    {
        // The path ends with a separator and is built in Start, so OpenMusicDirectory relies on
        // Start having run first.
        musicDirectoryString = Application.persistentDataPath + Path.DirectorySeparatorChar +
            "Music" + Path.DirectorySeparatorChar;
    }

    public void OnMusicVolumeChange(float newVolume)
    {
        PlayerPrefsController.SetMusicVolume(newVolume);
        if (!mainMenu)
        {
            musicController.UpdateMusicVolume();
        }
    }

    public void OnSFXVolumeChnage(float newVolume)
    {
        PlayerPrefsController.SetSFXVolume(newVolume);
        if(!mainMenu)
        {
            ballController.UpdateSFXVolume();
        }
    }

    public void ResetOptions()
    {
        PlayerPrefsController.ResetOptionsDefault();

        //update sliders
        musicVolumeSlider.value = PlayerPrefsController.GetMusicVolume();
        sfxVolumeSlider.value = PlayerPrefsController.GetSFXVolume();
        if(!mainMenu)
        {
            musicController.UpdateMusicVolume();
            ballController.UpdateSFXVolume();
        }
    }

    public void OpenMusicDirectory()
    {
        if (!Directory.Exists(musicDirectoryString))
        {
            Directory.CreateDirectory(musicDirectoryString);
        }
        // The folder is created first, so OpenURL always gets an existing directory path.
        Application.OpenURL(musicDirectoryString);
    }
}
