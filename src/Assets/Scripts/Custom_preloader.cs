/*
 * Picks the first scene at startup: when a save file exists under the persistent data folder it
 * opens the game scene, otherwise the title screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Custom_preloader : MonoBehaviour
{
    string dataPath;


    // Start is called before the first frame update
    void Start()
    {
        dataPath = System.IO.Path.Combine(Application.persistentDataPath, SaveSystem.GAMESAVEPATH);
        if(System.IO.File.Exists(dataPath))
        {
            SceneManager.LoadScene("GameCore");
        } else
        {
            SceneManager.LoadScene("Titlescreen");
        }
    }
}
