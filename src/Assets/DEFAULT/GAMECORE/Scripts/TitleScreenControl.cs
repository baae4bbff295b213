/*
 * Drives the title screen as a three-state menu: the start list, the music and sound volume
 * options, and a confirmation before overwriting a save. Update polls its own VirtualInput and
 * routes to the logic method for the current state. Each logic method moves currentOption through
 * an UpdateDisplay method, which clamps it and rebuilds optionsText. Continue and New Game load
 * the GameCore scene after showing the loading canvas. Confirming an overwrite first deletes the
 * save file and the "SAVED" PlayerPrefs key.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Text;
using UnityEngine.SceneManagement;
using System.IO;

public class TitleScreenControl : MonoBehaviour
{
    public GameObject gameCanvas;
    public TextMeshProUGUI optionsText;
    /// <summary>
    /// Selected row in whichever list is showing; every state change resets it before redrawing.
    /// </summary>
    int currentOption;
    CoreInput.VirtualInput menuInput;
    /// <summary>
    /// 0 is the start list, 1 the game options, 2 the overwrite confirmation.
    /// </summary>
    int state;

    /// <summary>
    /// Set once in Start from whether the save file exists. It decides whether Continue is listed,
    /// and so shifts every start-list index.
    /// </summary>
    bool hasSave;
    AudioEngine audioEngine;
    public GameObject loadCameraCanvas;
    string dataPath;

    /// <summary>
    /// Rows of the options screen; only the first two show a value.
    /// </summary>
    string[] GameOptionStrings = new string[] { "Music", "Sound", "Back" };
    private void Awake()
    {
        menuInput = new CoreInput.VirtualInput();
        // Input stays off until EnableInput runs, 0.4 s after Start.
        menuInput.isRunning = false;
    }
    void Start()
    {

        state = 0;
        // Replaces any inspector value with the first child of the object tagged "loadcamera". It
        // is hidden below and shown just before each scene load.
        loadCameraCanvas = GameObject.FindGameObjectWithTag("loadcamera").transform.GetChild(0).gameObject;
        audioEngine = FindObjectOfType<AudioEngine>();

        dataPath = Path.Combine(Application.persistentDataPath, SaveSystem.GAMESAVEPATH);
        if (File.Exists(dataPath))
        {
            hasSave = true;
        }
        else
        {
            hasSave = false;
        }
        UpdateDisplay_StartOptions(0);

        loadCameraCanvas.gameObject.SetActive(false);

        // Invoke finds the method by its name string, so renaming EnableInput breaks this call.
        Invoke("EnableInput", 0.4f);
    }
    void EnableInput()
    {
        menuInput.isRunning = true;
    }
    private void OnDestroy()
    {
        menuInput = null;
        audioEngine = null;
    }
    public void Update()
    {
        // The input object is updated before the state logic reads its flags.
        menuInput.Update();

        switch (state)
        {
            case 0: UpdateLogic_StartOptions(); break;
            case 1: UpdateLogic_GameOptions(); break;
            case 2: UpdateLogic_NewGame(); break;
        }
    }

    public void UpdateLogic_StartOptions()
    {
        if (menuInput.up_key_just)
        {
            audioEngine.PlaySystemSound("optionscroll");
            UpdateDisplay_StartOptions(-1);
        }
        else if (menuInput.down_key_just)
        {
            audioEngine.PlaySystemSound("optionscroll");
            UpdateDisplay_StartOptions(1);
        }

        // Indices follow the list built in UpdateDisplay_StartOptions: with a save, 0 is Continue,
        // 1 New Game and 2 Options; without one, 0 is New Game and 1 Options. New Game without a
        // save loads directly, since there is nothing to overwrite.
        if (menuInput.interact_key_just)
        {
            audioEngine.PlaySystemSound("optionselect");
            if (hasSave)
            {
                if (currentOption == 0)
                {
                    loadCameraCanvas.SetActive(true);
                    SceneManager.LoadScene("GameCore");
                }
                else if (currentOption == 1)
                {
                    state = 2;

                    currentOption = 1; //always default to NO so no accidental deletion of save is carried out
                    UpdateDisplay_NewGame(0);
                }
                else if (currentOption == 2)
                {
                    state = 1;
                    currentOption = 0;
                    UpdateDisplay_GameOptions(0);
                }
            }
            else
            {
                if (currentOption == 0) //If there is no save we skip "CONTINUE" options because it does not exist
                {
                    loadCameraCanvas.SetActive(true);
                    SceneManager.LoadScene("GameCore");
                }
                else if (currentOption == 1)
                {
                    state = 1;
                    currentOption = 0;
                    UpdateDisplay_GameOptions(0);
                }
            }
        }
    }
    public void UpdateLogic_NewGame()
    {
        if (menuInput.up_key_just)
        {
            audioEngine.PlaySystemSound("optionscroll");
            UpdateDisplay_NewGame(-1);
        }
        else if (menuInput.down_key_just)
        {
            audioEngine.PlaySystemSound("optionscroll");
            UpdateDisplay_NewGame(1);
        }

        if (menuInput.interact_key_just)
        {
            audioEngine.PlaySystemSound("optionselect");
            // Only Yes (index 0) deletes anything. No, or the action key, returns to the start
            // list and keeps the save.
            if (currentOption == 0)
            {
                //remove the old save file here
                if (PlayerPrefs.HasKey("SAVED"))
                {
                    PlayerPrefs.DeleteKey("SAVED");
                }
                // The save file is removed before GameCore loads, so the new scene starts without
                // it.
                dataPath = Path.Combine(Application.persistentDataPath, SaveSystem.GAMESAVEPATH);
                File.Delete(dataPath);

                loadCameraCanvas.SetActive(true);
                SceneManager.LoadScene("GameCore");
            }
            else if (currentOption == 1)
            {
                state = 0;
                currentOption = 0;
                UpdateDisplay_StartOptions(0);
            }
        }
        else if (menuInput.action_key_just)
        {
            audioEngine.PlaySystemSound("optioncancel");
            state = 0;
            currentOption = 0;
            UpdateDisplay_StartOptions(0);
        }
    }

    public void UpdateLogic_GameOptions()
    {
        if (menuInput.up_key_just)
        {
            audioEngine.PlaySystemSound("optionscroll");
            UpdateDisplay_GameOptions(-1);
        }
        else if (menuInput.down_key_just)
        {
            audioEngine.PlaySystemSound("optionscroll");
            UpdateDisplay_GameOptions(+1);
        }

        // Left and right change a volume only on the first two rows. The value stays within 0 to
        // 10 and is pushed to the audio engine before the row is redrawn.
        if (currentOption == 0) //musicvol
        {
            if (menuInput.right_key_just)
            {
                audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterMusicVolume = Mathf.Clamp(GameOptions.MasterMusicVolume + 1, 0, 10f);
                audioEngine.SyncVolumeWithSettings();

                UpdateDisplay_GameOptions(0);
            }
            else if (menuInput.left_key_just)
            {
                audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterMusicVolume = Mathf.Clamp(GameOptions.MasterMusicVolume - 1, 0, 10f);
                audioEngine.SyncVolumeWithSettings();

                UpdateDisplay_GameOptions(0);
            }
        }
        else if (currentOption == 1) //soundvol
        {
            if (menuInput.right_key_just)
            {
                audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterSoundVolume = Mathf.Clamp(GameOptions.MasterSoundVolume + 1, 0, 10f);
                audioEngine.SyncVolumeWithSettings();

                UpdateDisplay_GameOptions(0);
            }
            else if (menuInput.left_key_just)
            {
                audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterSoundVolume = Mathf.Clamp(GameOptions.MasterSoundVolume - 1, 0, 10f);
                audioEngine.SyncVolumeWithSettings();

                UpdateDisplay_GameOptions(0);
            }
        }

        // Either key leaves from any row, not just Back, and keeps the volumes as changed.
        if (menuInput.action_key_just || menuInput.interact_key_just)
        {
            audioEngine.PlaySystemSound("optionselect");
            state = 0;
            currentOption = 0;
            UpdateDisplay_StartOptions(0);
        }
    }

    /// <summary>
    /// changeN 0 only redraws. The selection clamps rather than wraps, so pressing up on the first
    /// row keeps it there.
    /// </summary>
    void UpdateDisplay_StartOptions(int changeN)
    {
        currentOption += changeN;
        // The clamp range follows the row count: 0 to 2 with a save, 0 to 1 without.
        if (hasSave)
        {
            currentOption = Mathf.Clamp(currentOption, 0, 2);
        }
        else
        {
            currentOption = Mathf.Clamp(currentOption, 0, 1);
        }
        List<string> textDisplay = new List<string>();
        if (hasSave)
        {
            textDisplay.Add("Continue");
        }
        textDisplay.Add("New Game");
        textDisplay.Add("Options");

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < textDisplay.Count; i++)
        {
            if (currentOption == i)
            {
                sb.AppendLine(string.Format("<color=#f7d240>{0}</color>", textDisplay[i]));
            }
            else
            {
                sb.AppendLine(textDisplay[i]);
            }
        }



        optionsText.text = sb.ToString();
    }

    /// <summary>
    /// The confirmation lists Yes at index 0 and No at index 1 under a fixed prompt.
    /// </summary>
    void UpdateDisplay_NewGame(int changeN)
    {
        currentOption += changeN;
        currentOption = Mathf.Clamp(currentOption, 0, 1);

        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Override previous data?");

        string[] textLine = new string[] { "Yes", "No" };
        for (int i = 0; i < textLine.Length; i++)
        {
            if (currentOption == i)
            {
                sb.AppendLine(string.Format("<color=yellow>{0}</color>", textLine[i]));
            }
            else
            {
                sb.AppendLine(textLine[i]);
            }
        }


        optionsText.text = sb.ToString();
    }

    void UpdateDisplay_GameOptions(int changeN)
    {
        currentOption += changeN;
        currentOption = Mathf.Clamp(currentOption, 0, 2);

        StringBuilder sb = new StringBuilder();


        // Order matches GameOptionStrings, so index 0 is music and 1 is sound; Back has no value.
        float[] optionsValues = new float[2] { GameOptions.MasterMusicVolume, GameOptions.MasterSoundVolume };

        for (int i = 0; i < GameOptionStrings.Length; i++)
        {
            if (currentOption == i)
            {
                sb.Append("<color=#f7d240>");
            }
            sb.Append(string.Format("{0}    ", GameOptionStrings[i]));
            sb.Append("</color>");
            if (i == 0 || i == 1)
            {
                string optionColor = "#a7d6d5";
                // The value is floored to pick a colour for 1 to 10; 0, or anything outside that
                // range, keeps the default colour. Example: music volume 7 shows "Music" followed
                // by 7 in the case-7 colour.
                switch (Mathf.FloorToInt(optionsValues[i]))
                {
                    case 1: optionColor = "#74e0de"; break;
                    case 2: optionColor = "#56d64d"; break;
                    case 3: optionColor = "#65e238"; break;
                    case 4: optionColor = "#8de238"; break;
                    case 5: optionColor = "#bae238"; break;
                    case 6: optionColor = "#e2df38"; break;
                    case 7: optionColor = "#e2b739"; break;
                    case 8: optionColor = "#e26d3a"; break;
                    case 9: optionColor = "#e2543b"; break;
                    case 10: optionColor = "#e23f3c"; break;
                }
                sb.Append(string.Format("<color={1}>{0}</color>", optionsValues[i], optionColor));
            }
            sb.AppendLine(string.Empty);
        }

        optionsText.text = sb.ToString();
    }

    public void ShowSaveSuccessful()
    {
        gameCanvas.gameObject.SetActive(true);
    }
}
