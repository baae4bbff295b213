/*
 * Writes caller-supplied strings into two TextMeshPro labels: a message body and a place name.
 */
using UnityEngine;
using TMPro;

public class BasicTextBox : MonoBehaviour
{
    public TextMeshProUGUI messageDisplay;
    public TextMeshProUGUI nameDisplay;

    public void UpdateText(string newMessage)
    {
        messageDisplay.text = newMessage;
    }

    public void UpdateNameText(string placeName)
    {
        nameDisplay.text = placeName;
    }

}
