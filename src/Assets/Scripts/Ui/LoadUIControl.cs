/*
 * Runs a YES/NO confirmation submenu for reloading the game. Up and down move between 0 (YES) and
 * 1 (NO). Confirming YES plays the load sound, closes the UI and calls Event_RELOADGAME on the
 * main system. Confirming NO, or pressing the action key, plays the cancel sound and leaves the
 * submenu.
 */
using UnityEngine;
using System.Text;
using TMPro;
using UnityEngine.Events;

public class LoadUIControl : MenuUI
{
    public GameObject loadCanvas;

    public TextMeshProUGUI optionsText;

    int currentOption;


    public override void UpdateInput()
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

        if (CoreM.coreInput.menusInput.interact_key_just)
        {
            if (currentOption == 1)
            {
                CoreM.audioEngine.PlaySystemSound("optioncancel");
                uiHudControl.LeaveSubMenu();

            }
            else if (currentOption == 0)
            {
                CoreM.audioEngine.PlaySystemSound("load");
                // The UI is closed before the reload call is made.
                CoreM.uiHudControl.CloseUi();
                CoreM.mainSystem.Event_RELOADGAME();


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
        // Starting on NO means an immediate confirm leaves the menu instead of reloading.
        currentOption = 1;
        UpdateOptionSelection(0);
    }

    public override string GetInfo()
    {
        return "Load";
    }

    void UpdateOptionSelection(int changeN)
    {
        currentOption += changeN;
        // Only two rows exist, so the selection is clamped to 0 and 1 and never wraps.
        currentOption = Mathf.Clamp(currentOption, 0, 1);

        StringBuilder VInfoText = new StringBuilder();
        if (currentOption == 0)
            VInfoText.AppendLine("<color=yellow>YES</color>");
        else
            VInfoText.AppendLine("YES");

        if (currentOption == 1)
            VInfoText.AppendLine("<color=yellow>NO</color>");
        else
            VInfoText.AppendLine("NO");

        optionsText.text = VInfoText.ToString();
    }

    /// <summary>
    /// Only shows the canvas again and changes no selection state.
    /// </summary>
    public void ShowSaveSuccessful()
    {
        loadCanvas.gameObject.SetActive(true);
    }
}
