/*
 * Runs the in-game options submenu, which lists Music, Sound, Return to Title and Back. Up and
 * down move the selection within 0 to 3. On the first two rows, left and right step the matching
 * GameOptions volume within 0 to 10 and ask the audio engine to sync with the new settings.
 * Confirming Back, or pressing the action key, leaves the submenu. Confirming Return to Title
 * turns on the loading camera and loads the Titlescreen scene. Open resets the selection, and
 * UpdateOptionSelection rebuilds the whole text each time it runs.
 */
using UnityEngine;
using System.Text;
using TMPro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using InControl;

public class InGameOptionsControl : MenuUI
{
    public GameObject loadCanvas;

    public TextMeshProUGUI optionsText;

    int currentOption;
    /// <summary>
    /// The index order is hard-coded in UpdateInput (0 and 1 are volumes, 2 is title, 3 is back)
    /// and in the volume array of UpdateOptionSelection.
    /// </summary>
    string[] GameOptionStrings = new string[]
    {
        "Music","Sound","Return to Title","Back"
    };

	public override void UpdateInput ()
    {
        if (menuInput.up_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optionscroll");
            UpdateOptionSelection(-1);
        }
        else if (menuInput.down_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optionscroll");
            UpdateOptionSelection(1);
        }

        // Uses the selection after any up or down move made in this same frame.
        if (currentOption == 0)
        {
            if (menuInput.right_key_just)
            {
                CoreM.audioEngine.PlaySystemSound("optionscroll");
                // Clamped, so at 10 a further right press stays at 10, and at 0 a left press stays
                // at 0.
                GameOptions.MasterMusicVolume = Mathf.Clamp(GameOptions.MasterMusicVolume + 1, 0, 10);
                CoreM.audioEngine.SyncVolumeWithSettings();
                // Passing 0 keeps the selection where it is and only redraws the text, so the new
                // volume number appears.
                UpdateOptionSelection(0);
            }
            else if (menuInput.left_key_just)
            {
                CoreM.audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterMusicVolume = Mathf.Clamp(GameOptions.MasterMusicVolume - 1, 0, 10);
                CoreM.audioEngine.SyncVolumeWithSettings();
                UpdateOptionSelection(0);
            }
        }
        else if (currentOption == 1)
        {
            if (menuInput.right_key_just)
            {
                CoreM.audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterSoundVolume = Mathf.Clamp(GameOptions.MasterSoundVolume + 1, 0, 10);
                CoreM.audioEngine.SyncVolumeWithSettings();
                UpdateOptionSelection(0);
            }
            else if (menuInput.left_key_just)
            {
                CoreM.audioEngine.PlaySystemSound("optionscroll");
                GameOptions.MasterSoundVolume = Mathf.Clamp(GameOptions.MasterSoundVolume - 1, 0, 10);
                CoreM.audioEngine.SyncVolumeWithSettings();
                UpdateOptionSelection(0);
            }

        }

        // Confirm and cancel are read from CoreM.coreInput.menusInput, while movement comes from
        // the menuInput property.
        if (CoreM.coreInput.menusInput.interact_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optionselect");
            // Confirming on Music or Sound does nothing apart from the select sound.
            if (currentOption == 3)
            {
                uiHudControl.LeaveSubMenu();
            }
            else if (currentOption == 2)
            {
                CoreM.mainSystem.loadingCamera.gameObject.SetActive(true);
                SceneManager.LoadScene("Titlescreen");
            }
        }
        else if (CoreM.coreInput.menusInput.action_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optioncancel");
            uiHudControl.LeaveSubMenu();
        }
        
	}

    public override void Close()
    {
        loadCanvas.gameObject.SetActive(false);
    }

    public override void Open()
    {
        loadCanvas.gameObject.SetActive(true); 
        currentOption = 0;
        UpdateOptionSelection(0);
    }

    public override string GetInfo()
    {
        return "Options";
    }

    void UpdateOptionSelection(int changeN)
    {
        currentOption += changeN;
        currentOption = Mathf.Clamp(currentOption, 0, 3);

        StringBuilder VInfoText = new StringBuilder();

        // Holds the volumes in the same order as the first two labels, so vols[i] lines up with
        // rows 0 and 1.
        float[] vols = new float[2]
        {
           GameOptions.MasterMusicVolume,GameOptions.MasterSoundVolume
        };

        for (int i = 0; i < GameOptionStrings.Length; i++)
        {
            // Only the selected row is coloured yellow.
            if (currentOption == i)
                VInfoText.Append("<color=yellow>");
            VInfoText.Append(string.Format("{0}    ", GameOptionStrings[i]));
            VInfoText.Append("</color>");
            if (i == 0 || i == 1)
            {
                // Puts the current volume after the label and its padding, for example "Music
                // 7".
                VInfoText.Append(string.Format("{0}", vols[i]));
            }
            VInfoText.AppendLine(string.Empty);
        }
        optionsText.text = VInfoText.ToString();
    }

    /// <summary>
    /// Only shows the canvas again and changes no other state.
    /// </summary>
    public void ShowSaveSuccessful()
    {
        loadCanvas.gameObject.SetActive(true);
    }
}
