/*
 * Runs the pause hub, a horizontal list of MenuUI entries labelled by each entry's GetInfo. Left
 * and right move the selection, interact opens the selected menu, and the action or menu key
 * closes everything. While a submenu is open, Update only forwards input to it through
 * UpdateInput. Opening the hub switches CoreInput to menu input, and CloseUi switches it back to
 * top-down input after closing every menu.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

public class UIHubControl : MonoBehaviour
{
    public List<MenuUI> uiControls;
    /// <summary>
    /// Clamped to the list, never wrapped; UpdateSelection sets currentMenu from it.
    /// </summary>
    public int currentMenuIndex;
    public Canvas hubUI;
    public TextMeshProUGUI menuItem;
    public bool menusOpened;
    public bool inSubMenu;

    MenuUI currentMenu;
    public CoreInput.VirtualInput menuInput { get { return CoreM.coreInput.menusInput; } }

    private void Awake()
    {
        hubUI.gameObject.SetActive(false);
        CoreM.uiHudControl = this;
        menusOpened = false;
        inSubMenu = false;

        // Gives every menu its back reference before any of them opens.
        for (int i = 0; i < uiControls.Count; i++) 
        {
            uiControls[i].uiHudControl = this;
        }
    }
    void Start()
    {
        currentMenuIndex = 0;
        UpdateSelection(0);
    }
    public void OpenMenus()
    {
        CoreM.audioEngine.PlaySystemSound("optionselect");
        menusOpened = true;
        inSubMenu = false;
        currentMenuIndex = 0;
        hubUI.gameObject.SetActive(true);
        UpdateSelection(0);
        CoreM.coreInput.SwithcMenu();
    }
    /// <summary>
    /// Unlike OpenMenus, this keeps the last selected index and plays no sound.
    /// </summary>
    public void ResumeHub()
    {
        menusOpened = true;
        inSubMenu = false;
        hubUI.gameObject.SetActive(true);
        UpdateSelection(0);
        CoreM.coreInput.SwithcMenu();
    }
    void Update()
    {
        if (menusOpened)
        {
            // Hub keys are ignored here; the submenu handles all input until it leaves.
            if (inSubMenu)
            {
                currentMenu.UpdateInput();
            }
            else
            {
                if (menuInput.left_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optionscroll");
                    UpdateSelection(-1);
                }
                else if (menuInput.right_key_just) 
                {
                    CoreM.audioEngine.PlaySystemSound("optionscroll");
                    UpdateSelection(1);
                }

                // Checked before interact, so pressing both keys in one frame closes the hub
                // instead of opening a menu.
                if (CoreM.coreInput.menusInput.action_key_just) 
                {
                    CoreM.audioEngine.PlaySystemSound("optioncancel");
                    if (currentMenu != null)
                    {
                        currentMenu.Close();
                        currentMenuIndex = 0;
                        currentMenu = null;
                    }
                    CloseUi();
                    return;
                }
                else if (CoreM.coreInput.menusInput.interact_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optionselect");
                    EnterSubMenu();
                }
                if (CoreM.coreInput.menusInput.menu_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optioncancel");
                    if (currentMenu != null)
                    {
                        currentMenu.Close();
                        currentMenuIndex = 0;
                        currentMenu = null;
                    }
                    CloseUi();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Needs at least one entry in uiControls, since the clamp's upper bound is Count - 1. Example
    /// with three menus: index 2 plus 1 clamps back to 2.
    /// </summary>
    void UpdateSelection(int changeN)
    {
        currentMenuIndex += changeN;
        currentMenuIndex = Mathf.Clamp(currentMenuIndex, 0, uiControls.Count - 1);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < uiControls.Count; i++)
        {
            if (i != currentMenuIndex)
            {
                sb.Append(uiControls[i].GetInfo() + " ");
            }
            else
            {
                sb.Append(string.Format("<color=yellow>{0}</color> ", uiControls[i].GetInfo()));
            }
        }

        currentMenu = uiControls[currentMenuIndex];

        menuItem.text = sb.ToString();
    }

    public void CloseUi()
    {
        currentMenuIndex = 0;
        hubUI.gameObject.SetActive(false);
        inSubMenu = false;
        menusOpened = false;

        // Closes every menu, not only the current one, and clears the player's local book flags on
        // the way out.
        CoreM.player.mainLocalBook.AllBooleanOff();
        for (int i = 0; i < uiControls.Count; i++) 
        {
            uiControls[i].Close();
        }
        CoreM.coreInput.SwitchTopDown();

        currentMenu = null;
        CoreM.eventBus.EnableClearFlag();
    }
    public void EnterSubMenu()
    {
        hubUI.gameObject.SetActive(false);
        currentMenu.Open();
        inSubMenu = true;
    }
    /// <summary>
    /// Reverses EnterSubMenu: the hub is shown again and the current menu closed, then a resume-hub
    /// event is created through EventCreator.
    /// </summary>
    public void LeaveSubMenu()
    {
        CoreM.eventBus.EnableClearFlag();
        hubUI.gameObject.SetActive(true);
        inSubMenu = false;
        currentMenu.Close();
        EventCreator.UIEvent_ResumeHUB();
    }
    /// <summary>
    /// Opens the item manager directly with the hub hidden. inSubMenu is set last so Update treats
    /// the item manager as an open submenu, while UpdateSelection has reset currentMenu to entry 0.
    /// </summary>
    public void OpenItemMenuFromEvent()
    {
        menusOpened = true;
        inSubMenu = false;
        currentMenuIndex = 0;
        hubUI.gameObject.SetActive(false);
        UpdateSelection(0);
        CoreM.coreInput.SwithcMenu();

        CoreM.itemManagerControl.OpenFromEvent();
        inSubMenu = true;
    }
}
