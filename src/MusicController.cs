/*
 * Plays background music as an endless shuffle drawn from one shared clip list. Start builds the
 * path to a Music folder under the persistent data path. It fills the list with clips bundled
 * under Resources/Music, then starts one coroutine per file in that folder to add the player's own
 * audio, and then picks a track. Because the file loads finish later, the first pick comes only
 * from bundled clips, and custom clips join the pool for later picks. Each track schedules the
 * next pick after its length in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class MusicController : MonoBehaviour
{
    // Variables

    private AudioSource audioSource;
    private List<AudioClip> musicClips;
    private int musicIndex;
    string musicDirectoryString;


    // Functions


    // Called by the Engine when the Object is initialized.
    private void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    // Called once before the first frame of the Game.
    void Start()
    {
        // Must be set before CreateCustomMusicList runs, because that method reads it.
        musicDirectoryString = Application.persistentDataPath + Path.DirectorySeparatorChar + "Music" + Path.DirectorySeparatorChar;

        CreatePredefinedMusicList();
        CreateCustomMusicList();
        UpdateMusicVolume();
        PlayRandomTrack();
    }

    // Destroys Coroutines when exiting the Scene.
    private void OnDestroy()
    {
        // Stops both the pending next-track wait and any file loads still running, so none of them
        // touch this object after the scene is left.
        StopAllCoroutines();
    }

    // Called by the changes of the Music-Volume-Slider.
    // Updates the AudioVolume to the set Value.
    public void UpdateMusicVolume()
    {
        audioSource.volume = PlayerPrefsController.GetMusicVolume();
    }

    // Loads all Files that are included in the Build under "Resources/Music".
    void CreatePredefinedMusicList()
    {
        // Initiliasze List
        musicClips = new List<AudioClip>();


        // Load all Objects from "Resources/Music"-Folder
        Object[] objects = Resources.LoadAll("Music/");


        // Save all AudioClip-Files in List
        foreach (Object obj in objects)
        {
            try
            {
                // The direct cast throws for any asset that is not an AudioClip. The catch logs it
                // and skips it, so only clips reach the list.
                musicClips.Add((AudioClip)obj);
            }
            catch (System.Exception e)
            {
                Debug.Log("File is not an AudioClip!\n" + e);
                continue;
            }
        }


        Debug.Log(objects.Count()
            + " files found, "
            + musicClips.Count()
            + " AudioClips saved.");
    }

    // Loads all Files from the "Music"-Folder in the persistent data path.
    void CreateCustomMusicList()
    {
        // Guards against being called before CreatePredefinedMusicList has created the list.
        if (musicClips == null)
        {
            musicClips = new List<AudioClip>();
        }

        if (!Directory.Exists(musicDirectoryString))
        {
            // On first run the folder is created, so GetFiles below returns an empty array and no
            // loads start.
            Directory.CreateDirectory(musicDirectoryString);
        }

        string[] files = Directory.GetFiles(musicDirectoryString);

        foreach (string file in files)
        {
            // Each file loads independently, and clips are added in the order their loads finish.
            StartCoroutine(LoadMusicClip(file));
        }
    }

    // Load a Clip and adds it into List.
    // Do it this way because Resources-Stuff.
    IEnumerator LoadMusicClip(string filePath)
    {
        // get clip with UnityWebRequest; access file 
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(filePath, AudioType.UNKNOWN))
        {
            yield return uwr.SendWebRequest();

            // Error Handling
            if (uwr.isNetworkError || uwr.isHttpError)
                Debug.Log(uwr.error);
            else
            {
                musicClips.Add(DownloadHandlerAudioClip.GetContent(uwr));
            }
        }

        Debug.Log("Audio Clip Load completed. Now featuring " + musicClips.Count + " clip(s)");
    }

    // Picks a random track out of the Pool and plays it.
    // Calls a Coroutine which waits until the Clip is over and calls itself.
    void PlayRandomTrack()
    {
        // With no clips, it returns without playing or scheduling anything, so nothing here tries
        // again.
        if (musicClips.Count == 0)
            return;

        // Pick between 0 and Length - 1
        musicIndex = Random.Range(0, musicClips.Count);

        audioSource.clip = musicClips[musicIndex];
        audioSource.Play();

        // +1 since Lists start at index 0
        Debug.Log("Playing track " + (musicIndex + 1) + " of " + musicClips.Count);

        // Waits for the chosen clip's length, so the next random pick starts as this one ends. The
        // same track can be picked twice in a row.
        StartCoroutine(WaitForNextTrack(musicClips[musicIndex].length));
    }

    // When the current clip is over, start another one.
    IEnumerator WaitForNextTrack(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        PlayRandomTrack();
    }
}
