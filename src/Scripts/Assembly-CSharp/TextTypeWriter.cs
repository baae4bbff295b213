/*
 * Types a list of messages into a TextMeshPro box one letter at a time, from a coroutine started
 * in Start, and then invokes onDone. Update turns the X key into one of two requests that the
 * coroutine reads: finish the current message at once while it is typing, or move on once it is
 * complete. The wait flag makes X ignored during the pause between messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class TextTypeWriter : MonoBehaviour
{
    public List<string> messages;
    public float delay;
    public TMPro.TextMeshPro textBox;

    public UnityEvent onDone;

    private bool typing;
    private bool skipCurrentMessage;
    private bool continueMessage;
    private bool wait;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(TypeText());
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.X) && !wait)
        {
            if(typing)
            {
                skipCurrentMessage = true;
            }
            else
            {
                continueMessage = true;
            }
        }
    }

    IEnumerator TypeText()
    {
        textBox.text = string.Empty;

        float timer = 0.0f;
        int messageIndex = 0;
        // An empty list goes straight to onDone with the box cleared.
        while (messageIndex < messages.Count)
        {
            continueMessage = false;
            skipCurrentMessage = false;
            typing = false;
            wait = false;

            char[] letters = messages[messageIndex].ToCharArray();
            int letterIndex = 0;
            while (letterIndex < letters.Length)
            {
                typing = true;
                // A letter appears each time timer passes 1, which is roughly one letter per delay
                // seconds; delay 0.05 gives about 20 letters a second. timer isn't reset between
                // messages.
                timer += ((1.0f / delay) * Time.deltaTime);
                if (timer > 1.0f)
                {
                    textBox.text += letters[letterIndex];
                    letterIndex++;
                    timer = 0.0f;
                }
                yield return new WaitForEndOfFrame();
                if(skipCurrentMessage)
                {
                    skipCurrentMessage = false;
                    textBox.text = messages[messageIndex];
                    break;
                }
            }
            typing = false;
            // A message, whether fully typed or skipped, stays on screen until X sets
            // continueMessage.
            while(!continueMessage)
            {
                yield return new WaitForEndOfFrame();
            }

            wait = true;
            yield return new WaitForSeconds(0.2f);
            textBox.text = string.Empty;
            yield return new WaitForSeconds(0.4f);

            messageIndex++;
        }

        typing = false;
        onDone.Invoke();
    }
}
