/*
 * Runs the item menu over the inventory of CoreM.keyItemInv, using menuState as a small state
 * machine. State 0 is normal browsing and leads to state 1, a Use/Drop choice. State 2 is browsing
 * after OpenFromEvent and leads to state 3, a Pick confirmation. Use and Drop close the UI, remove
 * one unit of the item and queue a text event. Pick writes the chosen index into
 * inventory.inventoryIndex, and cancelling from state 2 writes -1 instead. UpdateItemViewNon draws
 * the list in a window of at most seven rows, with amounts and the selected item's description.
 * Awake registers the component on CoreM.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

public class ItemManagerUiControl : MenuUI
{
    private const int HARD_KEY_LIMIT = 10;

    public TextMeshProUGUI itemDesciption;
    public TextMeshProUGUI itemName;
    public TextMeshProUGUI itemAmount;
    public Canvas keyItemCanvas;

    public GameObject options_menu;
    public TextMeshProUGUI options_text;

    /// <summary>
    /// Index of the highlighted slot in items. UpdateSelection keeps it within 0 to Count-1.
    /// </summary>
    int currentIndex;
    int currentOptionsChoice;

    /// <summary>
    /// 0 browse, 1 Use/Drop options, 2 browse for picking, 3 Pick confirmation.
    /// </summary>
    int menuState;

    public ItemManager itemsManager { get { return CoreM.keyItemInv; } }
    public Inventory inventory { get { return CoreM.keyItemInv.inventory; } }

    public List<InventorySlot> items
    {
        get
        {
            return inventory.items;
        }
    }

    void Awake()
    {
        CoreM.itemManagerControl = this;
    }
    void Start()
    {
        menuState = 0;
        currentOptionsChoice = 0;
        currentIndex = 0;

        itemName.text = string.Empty;
        itemDesciption.text = string.Empty;
    }

    public override string GetInfo()
    {
        return "Items";
    }

    public override void Close()
    {
        this.keyItemCanvas.gameObject.SetActive(false);
        options_menu.gameObject.SetActive(false);
    }

    public override void Open()
    {
        menuState = 0;
        this.keyItemCanvas.gameObject.SetActive(true);
        options_menu.gameObject.SetActive(false);
        // Keeps the earlier position across openings, clamped in case the list shrank. With an
        // empty list, the clamp in UpdateSelection below moves -1 to 0, so the range check on
        // confirm is what stops an empty list from opening the options.
        if (items.Count == 0)
            currentIndex = -1;
        else
            currentIndex = Mathf.Clamp(currentIndex, 0, items.Count - 1);

        UpdateSelection(0);
    }

    /// <summary>
    /// Open resets menuState to 0, so the state is set to 2 afterwards. The index is forced back to
    /// the first slot.
    /// </summary>
    public void OpenFromEvent()
    {
        Open();
        menuState = 2;
        currentIndex = 0;
        UpdateSelection(0);
    }

    public void UseItem()
    {
        // Reads the item before removal, so its display name is still available for the message.
        ItemScriptable item = items[currentIndex].itemScriptable;
        CoreM.uiHudControl.CloseUi();
        inventory.RemoveAmount(item, 1);
        // MessageControl.ShowMessageComplex treats "###" as a display name meaning that no speaker
        // name is shown.
        EventCreator.CreateTextEvent("Used " + item.displayName, "###");
    }

    public void DropItem()
    {
        ItemScriptable item = items[currentIndex].itemScriptable;
        CoreM.uiHudControl.CloseUi();
        inventory.RemoveAmount(item, 1);
        EventCreator.CreateTextEvent("Dropped " + item.displayName, "###");
    }

    public override void UpdateInput()
    {
        if (currentIndex > -2)
        {
            if (menuState == 0 || menuState == 2)
            {
                if (menuInput.up_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optionscroll");
                    UpdateSelection(-1);
                }
                else if (menuInput.down_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optionscroll");
                    UpdateSelection(1);
                }
                if (CoreM.coreInput.menusInput.interact_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optionselect");
                    // Stops a confirm from opening options on an empty list or an index out of
                    // range.
                    if (currentIndex >= 0 && currentIndex < items.Count)
                    {
                        if (menuState == 0)
                        {
                            currentOptionsChoice = 0;

                            menuState = 1;
                            UpdateUseDropOptions();
                        }
                        else if (menuState == 2)
                        {
                            currentOptionsChoice = 0;

                            menuState = 3;
                            UpdatePickOptions();
                        }
                    }
                }
                else if (CoreM.coreInput.menusInput.action_key_just)
                {
                    CoreM.audioEngine.PlaySystemSound("optioncancel");
                    if (menuState == 0)
                    {
                        uiHudControl.LeaveSubMenu();
                    }
                    else if (menuState == 2)
                    {
                        // -1 stores that nothing was picked before the UI closes.
                        inventory.inventoryIndex = -1;
                        uiHudControl.CloseUi();
                    }
                }
            }
            else if (menuState == 1)
            {
                // In the options state, up and down play no scroll sound.
                if (menuInput.up_key_just)
                {
                    UpdateOptionSelection(-1);
                }
                else if (menuInput.down_key_just)
                {
                    UpdateOptionSelection(1);
                }
                if (CoreM.coreInput.menusInput.interact_key_just)
                {
                    // A choice that the item doesn't allow is ignored and the options stay open.
                    if (currentOptionsChoice == 0 && items[currentIndex].itemScriptable.usable)
                    {
                        UseItem();
                    }
                    else if (currentOptionsChoice == 1 && items[currentIndex].itemScriptable.droppable)
                    {
                        DropItem();
                    }
                }
                else if (CoreM.coreInput.menusInput.action_key_just)
                {
                    // UpdateSelection also hides the options panel, because UpdateItemViewNon
                    // turns it off.
                    menuState = 0;
                    UpdateSelection(0);
                }
            }
            else if (menuState == 3)
            {
                if (CoreM.coreInput.menusInput.interact_key_just)
                {
                    // Stores the picked slot index in the inventory, then closes the whole UI.
                    inventory.inventoryIndex = currentIndex;
                    uiHudControl.CloseUi();
                }
                else if (CoreM.coreInput.menusInput.action_key_just)
                {
                    menuState = 2;
                    UpdateSelection(0);
                }
            }

        }
    }

    void UpdateSelection(int changeN)
    {
        currentIndex += changeN;
        // Mathf.Clamp checks the lower bound first, so with an empty list any value below 0
        // becomes 0.
        currentIndex = Mathf.Clamp(currentIndex, 0, items.Count - 1);

        UpdateItemViewNon();
    }

//// Read-Only ViewMode ////

    void UpdateItemViewNon()
    {
        options_menu.gameObject.SetActive(false);
        itemName.text = string.Empty;
        itemDesciption.text = string.Empty;
        itemAmount.text = string.Empty;
        StringBuilder VInfoText = new StringBuilder();
        // Seven items or fewer all fit, so the list isn't scrolled.
        if (items.Count <= 7)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Numbers rows from 1 with two digits, for example "01.".
                VInfoText.Append((i + 1).ToString("00"));
                VInfoText.Append(".");
                if (i == currentIndex)
                {
                    string itemTitle = string.Format("<color=yellow>{0}</color>", items[i].itemScriptable.displayName);
                    VInfoText.Append(itemTitle);
                }
                else
                {
                    VInfoText.Append(items[i].itemScriptable.displayName);
                }

                // Pads the row towards column 30. The 3 counts the "01." prefix and 3 more are
                // added. A name of 10 characters starts j at 16, which adds 14 spaces. Colour tags
                // are not counted.
                for (int j = 3 + items[i].itemScriptable.displayName.Length + 3; j < 30; j++)
                {
                    VInfoText.Append(" ");
                }
                VInfoText.AppendLine();

                // One amount per drawn row, so the amount column lines up with the names line for
                // line.
                itemAmount.text += "x" + items[i].amount.ToString("00") + "\n";
            }
        }
        else
        {
            // Shows seven rows with the selection in the middle. With 10 items and the selection
            // at 5, rows 2 to 8 are drawn.
            int start = currentIndex - 3;
            int end = currentIndex + 3;

            // Near the top the window is pinned to rows 0 to 6.
            if (currentIndex < 4)
            {
                start = 0;
                end = 6;
            }
            else if (currentIndex > items.Count - 4)
            {
                start = items.Count - 7;
                end = items.Count - 1;
            }

            for (int i = 0; i < items.Count; i++)
            {
                if (i < start || i > end)
                {
                    continue;
                }

                VInfoText.Append((i + 1).ToString("00"));
                VInfoText.Append(".");
                if (i == currentIndex)
                {
                    string itemTitle = string.Format("<color=yellow>{0}</color>", items[i].itemScriptable.displayName);
                    VInfoText.Append(itemTitle);
                }
                else
                {
                    VInfoText.Append(items[i].itemScriptable.displayName);
                }
                for (int j = 3 + items[i].itemScriptable.displayName.Length + 3; j < 30; j++)
                {
                    VInfoText.Append(" ");
                }
                VInfoText.AppendLine();
                itemAmount.text += "x" + items[i].amount.ToString("00") + "\n";
            }

        }

        if (items.Count > 0)
        {
            itemName.text = VInfoText.ToString();
            // Shows the description of the selected item only. An empty list leaves the
            // description blank.
            itemDesciption.text = items[currentIndex].itemScriptable.description;
        }
        else
        {
            itemName.text = "<color=#5e646d>NOTHING</color>";
        }
    }
//// Action Options Functions ////
    void UpdateOptionSelection(int changeN)
    {
        if (menuState == 1)
        {
            currentOptionsChoice += changeN;
            // Only two choices exist: 0 is Use and 1 is Drop.
            currentOptionsChoice = Mathf.Clamp(currentOptionsChoice, 0, 1);

            UpdateUseDropOptions();
        }
    }

    public void UpdateUseDropOptions()
    {
        options_menu.gameObject.SetActive(true);
        StringBuilder VInfoText = new StringBuilder();

        bool isUsable = items[currentIndex].itemScriptable.usable;
        bool isDroppable = items[currentIndex].itemScriptable.droppable;

        // Selected and allowed is yellow, selected but not allowed is dim grey, unselected and
        // allowed is near white, and unselected and not allowed is dark.
        if (currentOptionsChoice == 0)
        {
            if (isUsable)
                VInfoText.Append("<color=yellow>");
            else
                VInfoText.Append("<color=#535a66>");
        }
        else
        {
            if (isUsable)
                VInfoText.Append("<color=#eff5ff>");
            else
                VInfoText.Append("<color=#23272d>");

        }
        VInfoText.Append("Use");
        VInfoText.AppendLine("</color>");


        if (currentOptionsChoice == 1)
        {
            if (isDroppable)
                VInfoText.Append("<color=yellow>");
            else
                VInfoText.Append("<color=#535a66>");
        }
        else
        {
            if (isDroppable)
                VInfoText.Append("<color=#eff5ff>");
            else
                VInfoText.Append("<color=#23272d>");

        }

        VInfoText.Append("Drop");
        VInfoText.AppendLine("</color>");

        options_text.text = VInfoText.ToString();
    }

    public void UpdatePickOptions()
    {
        options_menu.gameObject.SetActive(true);
        StringBuilder VInfoText = new StringBuilder();

        // The Pick state always sets the choice to 0 when it is entered, so Pick is the only line
        // drawn.
        if (currentOptionsChoice == 0)
        {
            VInfoText.AppendLine("<color=yellow>Pick</color>");
        }
        options_text.text = VInfoText.ToString();
    }
}
