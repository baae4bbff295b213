/*
 * Shows a menu of dialogue choices in a text box and turns the player's pick into an action chain.
 * BeginDialgue collects each tree node's option text and adds a "Walk away" entry at the end.
 * Update then moves the selection and reacts to the confirm or cancel key. Choosing a node runs
 * its replySource through PlayComp.ExecuteChain. Choosing the last entry, or pressing the action
 * key, runs closedSource when one is set. Both paths end in CloseDialogue, which hides the box and
 * calls EnableClearFlag on the event bus. Awake registers the component on CoreM.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;

public class DialogueControl : MonoBehaviour
{
    public TreeNodeCollection dialogueChain;

    public BasicTextBox textbox;

    /// <summary>
    /// While false, Update returns at once, so no keys are read outside a dialogue.
    /// </summary>
    private bool inMessage;
    private StringBuilder messageOutput;

    List<string> treeStrings;
    int currentOption;

    public CoreInput.VirtualInput messagesInput { get { return CoreM.coreInput.messageInput; } }
//// Unity Functions ////

    void Awake()
    {
        CoreM.dialogueControl = this;
    }


    void Start ()
    {
        // Created here and then rebuilt on every redraw by UpdateOptions.
        messageOutput = new StringBuilder();
        textbox.gameObject.SetActive(false);
    }

//// Dialgue Functions ////

    public void BeginDialgue(TreeNodeCollection treeNode)
    {        
        inMessage = true;
        textbox.gameObject.SetActive(true);

        treeStrings = new List<string> ();
        currentOption = 0;

        dialogueChain = treeNode;

        for (int i = 0; i < dialogueChain.treeNodes.Count; i++)
        {
            treeStrings.Add(dialogueChain.treeNodes[i].option);
        }
        // This entry always comes last, so index Count-1 means leaving. With no tree nodes it is
        // the only entry.
        treeStrings.Add("<color=#afe8a7>Walk away</color>");
        UpdateOptions();

        // Switches input handling over to message mode for the length of the dialogue.
        CoreM.coreInput.SwithcMessage();
    }

    public void CloseDialogue()
    {
        dialogueChain = null;
        inMessage = false;
        textbox.gameObject.SetActive(false);
        CoreM.eventBus.EnableClearFlag();
    }
	
    public void Update()
    {
        if (!inMessage)
            return;

        if (messagesInput.up_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optionscroll");
            UpdateSelection(-1);
        }
        else if (messagesInput.down_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optionscroll");
            UpdateSelection(1);
        }
        // Checked after up and down in the same frame, so a move and a confirm in one frame act on
        // the new selection.
        if (messagesInput.interact_key_just)
        {
            // The last index is the "Walk away" entry added by BeginDialgue.
            if (currentOption == treeStrings.Count-1)
            {
                CoreM.audioEngine.PlaySystemSound("optioncancel");
                if (dialogueChain.closedSource != null)
                {
                    PlayComp.ExecuteChain(dialogueChain.closedSource);
                }
                CloseDialogue();
            }
            else
            {
                CoreM.audioEngine.PlaySystemSound("optionselect");
                PlayComp.ExecuteChain(dialogueChain.treeNodes[currentOption].replySource);
                CloseDialogue();
            }
        }
        else if (messagesInput.action_key_just)
        {
            CoreM.audioEngine.PlaySystemSound("optioncancel");
            if (dialogueChain.closedSource != null)
            {
                PlayComp.ExecuteChain(dialogueChain.closedSource);
            }
            CloseDialogue();
        }
    }

    public void UpdateSelection(int val)
    {
        currentOption += val;
        // Clamps instead of wrapping: pressing up at index 0 stays at 0, and pressing down at the
        // end stays on "Walk away".
        currentOption = Mathf.Clamp(currentOption, 0, treeStrings.Count-1);

        UpdateOptions();
    }

    public void UpdateOptions()
    {
        if (treeStrings.Count > 0)
        {
            messageOutput = new StringBuilder();

            // Draws a window of up to five lines around the selection. With four entries and the
            // selection at 0, only entries 0, 1 and 2 are shown, because AddOption drops indices
            // outside the list.
            AddOption(currentOption - 2);
            AddOption(currentOption - 1);
            AddOption(currentOption);
            AddOption(currentOption + 1);
            AddOption(currentOption + 2);
            
            textbox.UpdateText(messageOutput.ToString());
        }
    }

    private void AddOption(int highlightNumber)
    {
        if (highlightNumber >= 0 && highlightNumber < treeStrings.Count)
            AddOptionName(highlightNumber, treeStrings[highlightNumber]);
    }

    private void AddOptionName(int highlightNumber, string option)
    {
        // Only the selected entry gets the colour tag and the surrounding brackets.
        if (currentOption == highlightNumber)
            messageOutput.Append("<color=#32c0ef>[");
        messageOutput.Append(" ");
        messageOutput.Append(option);
        if (currentOption == highlightNumber)
            messageOutput.Append(" ]</color>");
        messageOutput.AppendLine();
    }
}
