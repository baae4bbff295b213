/*
 * Types a message into a text box one character at a time, and writes rich-text tags out whole in
 * a single step. ShowMessageComplex replaces words through FamilyFriendlify, then either sets the
 * speaker name or, when there is none, wraps the text in a font tag and parentheses. Update
 * advances the typing at a rate set by typingSpeed. The interact key finishes the typing at once,
 * and a later press closes the box, which calls EnableClearFlag on the event bus. MessagePkg is a
 * serializable holder for one message's name, text and alignment.
 */
using UnityEngine;
using System.Text;

public class MessageControl : MonoBehaviour
{
    public BasicTextBox textbox;
    public float typingSpeed;

    bool inMessage;
    bool typing;

    float typeTimer;
    char[] messageToType;
    StringBuilder messageOutput;

    int typeIndex;

    void Awake()
    {
        CoreM.messageControl = this;
    }

    void Start ()
    {
        textbox.gameObject.SetActive(false);    
    }

    public void ShowMessageComplex(string message, string displayName = "")
    {
        messageOutput = new StringBuilder();
        typeIndex = 0;

        string finalMessage = FamilyFriendlify(message);
        typing = true;
        string textToType = finalMessage;
        // A null, empty or "###" name all mean that no speaker name is shown.
        if (displayName != null && !displayName.Equals("###") && !displayName.Equals(string.Empty))
        {
            textbox.nameDisplay.text = displayName;
        }
        else
        {
            textbox.nameDisplay.text = string.Empty;
            // For "Hi" this gives <font="Sanchezregular SDF">(Hi</font>), so the text is shown in
            // that font inside parentheses.
            textToType = string.Format("<font={0}{1}{2}>({3}{4})", "\"", "Sanchezregular SDF", "\"", finalMessage, "</font>");
        }
        messageToType = textToType.ToCharArray();
        if (messageToType.Length > 0)
        {
            // Shows the first character at once. An empty message skips typing and is completed
            // straight away.
            NextLetter();
        }
        else
        {
            CompleteMessage();
        }

        inMessage = true;
        textbox.gameObject.SetActive(true);

        CoreM.coreInput.SwithcMessage();

        }

    public string FamilyFriendlify(string input)
    {
        string finalMessage = input;

        // Order matters: Replace is case-sensitive, and "fucking" is handled before "fuck",
        // otherwise it would become "freakinging".
        finalMessage = finalMessage.Replace("fucking", "freaking");
        finalMessage = finalMessage.Replace("fuck", "freaking");
        finalMessage = finalMessage.Replace("shit", "poopy");
        finalMessage = finalMessage.Replace("damn", "darn");
        finalMessage = finalMessage.Replace("Damn", "Oh geez");

        finalMessage = finalMessage.Replace("Fuck", "URGH");
        finalMessage = finalMessage.Replace("DAMN", "MMMM");
        finalMessage = finalMessage.Replace("FUCKING", "DARN TOOTIN");
        finalMessage = finalMessage.Replace("died", "went away");
        finalMessage = finalMessage.Replace("sex", "happy time");
        return finalMessage;
    }

    public void CloseMessage()
    {
        inMessage = false;
        textbox.gameObject.SetActive(false);
        CoreM.eventBus.EnableClearFlag();
    }

    void NextLetter()
    {
        // Update drains this 1.0 at 1/typingSpeed per second, so each step takes about typingSpeed
        // seconds. At 0.05 that is about 20 characters a second, and never more than one step per
        // frame.
        typeTimer = 1.0f;

        // Copies a whole tag up to and including '>' in one step, so markup never shows
        // half-typed.
        if (messageToType[typeIndex] == '<')
        {
            while (typeIndex < messageToType.Length && messageToType[typeIndex] != '>')
            {
                messageOutput.Append(messageToType[typeIndex]);
                typeIndex++;
            }
            if (typeIndex < messageToType.Length)
            {
                messageOutput.Append(messageToType[typeIndex]);
                typeIndex++;
            }

        }
        else
        {
            messageOutput.Append(messageToType[typeIndex]);
            typeIndex++;
        }

        // When the last character is typed, the full text is set here and then set again by the
        // UpdateText call below.
        if (typeIndex >= messageToType.Length)
        {
            CompleteMessage();
        }
        textbox.UpdateText(messageOutput.ToString());
    }

    void CompleteMessage()
    {
        messageOutput = new StringBuilder();
        // Puts the whole text in at once, which is how a key press skips the typing.
        messageOutput.Append(messageToType);
        typing = false;
        textbox.UpdateText(messageOutput.ToString());
    }

    public void Update ()
    {
        bool closeMessageKeyP = CoreM.coreInput.messageInput.interact_key_just;

        if (closeMessageKeyP)
        {
            // While typing, the first press only completes the text, so closing takes a second
            // press.
            if (inMessage && !typing)
            {
                CoreM.audioEngine.PlaySystemSound("click");
                CloseMessage();
            }
            else if (typing)
            {
                CompleteMessage();
            }
        }

        if (typing)
        {
            typeTimer -= (1.0f / typingSpeed) * Time.deltaTime;

            if (typeTimer < 0.0f)
            {
                typeTimer = 0f;
                NextLetter();
            }
        }


	}
}

[System.Serializable]
public class MessagePkg
{
    public enum TextAlignment
    {
        Left,
        Right,
        Center
    }

    public string displayName = string.Empty;

    [TextArea]
    public string message;

    public TextAlignment nameAlignment;

}
