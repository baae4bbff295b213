/*
 * Runs a YES/NO save confirmation submenu. Choosing YES sets savingGame, calls SaveGame on the
 * save system, and queues these events in order: a 0.45 second wait, a call to ShowSaveSuccessful,
 * a 0.30 second wait, and a call that leaves the submenu. While savingGame is set, UpdateInput
 * ignores all keys, and only Open clears the flag again. Close hides the saved popup and turns the
 * confirm and option objects back on, so the next opening shows the question again.
 */
using UnityEngine;
using System.Text;
using TMPro;
using UnityEngine.Events;

public class SaveUIControl : MenuUI
{
    public GameObject saveCanvas;
    public GameObject gameSavedPopUp;
    public GameObject confirmObject;
    public GameObject optionsObject;

    public TextMeshProUGUI optionsText;

    int currentOption;

    /// <summary>
    /// Set when YES is chosen and cleared only in Open. It stops repeated saves while the queued
    /// events play out.
    /// </summary>
    bool savingGame = false;

    public override void UpdateInput()
    {
        if (savingGame) return;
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
                    // Set before the save and the queued events, so input from the following
                    // frames is ignored until the menu reopens.
                    savingGame = true;

                    CoreM.saveSystem.SaveGame();
                    //Wait Event//
                    CoreM.eventBus.EnableClearFlag();
                    EventCreator.CreateWaitTimeEvent(0.45f);
                    EventCreator.CreateCallEvent(ShowSaveSuccessful);
                    EventCreator.CreateWaitTimeEvent(0.30f);
                    EventCreator.CreateCallEvent(uiHudControl.LeaveSubMenu);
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
        saveCanvas.gameObject.SetActive(false);
        // Puts the panels back to the question layout that ShowSaveSuccessful changed.
        this.gameSavedPopUp.gameObject.SetActive(false);
        this.confirmObject.gameObject.SetActive(true);
        this.optionsObject.gameObject.SetActive(true);
    }

    public override void Open()
    {
        savingGame = false;
        saveCanvas.gameObject.SetActive(true);
        confirmObject.gameObject.SetActive(true);
        optionsObject.gameObject.SetActive(true);
        gameSavedPopUp.gameObject.SetActive(false);
        // Starting on NO means an immediate confirm leaves the menu instead of saving.
        currentOption = 1;
        UpdateOptionSelection(0);
    }

    public override string GetInfo()
    {
        return "Save";
    }

    void UpdateOptionSelection(int changeN)
    {
        currentOption += changeN;
        // Only two rows exist, so the selection is clamped to 0 and 1.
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
    /// Called by the queued event after the first wait. It plays the save sound and swaps the
    /// question and options for the saved popup.
    /// </summary>
    public void ShowSaveSuccessful()
    {
        CoreM.audioEngine.PlaySystemSound("save");
        saveCanvas.gameObject.SetActive(true);
        confirmObject.gameObject.SetActive(false);
        optionsObject.gameObject.SetActive(false);
        gameSavedPopUp.gameObject.SetActive(true);
    }

}
