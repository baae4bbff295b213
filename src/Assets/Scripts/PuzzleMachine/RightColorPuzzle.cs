/*
 * Runs a memory puzzle: it shows a color sequence on displayBox, then checks button presses
 * against it one color at a time. Two sequences are played in turn; puzzleI selects the current
 * one and iter the next expected color. Presentation steps are issued through EventCreator, while
 * state, puzzleI and iter change at once inside the press handlers. state is 0 when idle, 1 after
 * StartPuzzle, and 11 once every sequence is cleared.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class RightColorPuzzle : MonoBehaviour
{
    /// <summary>
    /// Seconds each color stays on displayBox; the blank gap after it is a fifth of this, 0.18
    /// seconds.
    /// </summary>
    private const float SHOW_TIME = 0.9f;
    public int state;
    public GameObject puzzleClearedSource;
    public GameObject firstPartClearedSource;
    public GameObject onPuzzleFailSource;

    public Sprite greenSprite;
    public Sprite yellowSprite;
    public Sprite blueSprite;
    public Sprite redSprite;
    public Sprite waitForInputSprite;
    public Sprite correctSprite;
    public Sprite wrongrSprite;

    public LocalBook greenButton;
    public LocalBook yellowButton;
    public LocalBook blueButton;
    public LocalBook redButton;

    public Sprite emptySprite;
    public SpriteRenderer displayBox;
    public CinemachineVirtualCamera zoomCamera;
    int puzzleI;
    int iter;
    /// <summary>
    /// Each entry is one sequence of color codes: 0 green, 1 yellow, 2 blue, 3 red.
    /// </summary>
    List<int[]> puzzles;

    void Start()
    {
        iter = 0;
        puzzleI = 0;

        puzzles = new List<int[]>();
        // The first sequence is yellow then blue; the second is yellow, blue, blue.
        puzzles.Add(new int[]    { 1,2          });
        puzzles.Add(new int[]    { 1, 2, 2     });
        state = 0;
        displayBox.sprite = emptySprite;
    }

    public void StartPuzzle()
    {
        // Only an idle puzzle starts, so repeated calls during a run or after clearing are
        // ignored.
        if ( state == 0 )
        {
            state = 1;
            BuildPuzzleSequence();
        } 
    }

    public void BuildPuzzleSequence()
    {
        // The calls run in this order: fade out, switch to the zoom camera, fade in and show the
        // prompt, then play the sequence and fade back to the normal view with the buttons reset.
        EventCreator.CreateFadeEvent(0.3f, false);
        EventCreator.CreateCallEvent(ViewZoomCamera);
        EventCreator.CreateFadeEvent(0.3f, true);

        EventCreator.CreateTextEvent("Input the correct pattern", "###");
        EventCreator.CreateWaitTimeEvent(0.12f);


        EventCreator.CreateChangeSprite(waitForInputSprite, displayBox );
        EventCreator.CreateWaitTimeEvent(0.3f);
        // For yellow then blue this issues: click, yellow, wait 0.9 s, blank, wait 0.18 s, then
        // the same steps for blue.
        for (int i=0; i< puzzles[puzzleI].Length; i ++ )
        {
            EventCreator.CreatePlaySoundEvent("click", 0.1f);
            switch (puzzles[puzzleI][i])
            {
                case 0:
                    EventCreator.CreateChangeSprite(greenSprite, displayBox);
                    break;
                case 1:
                    EventCreator.CreateChangeSprite(yellowSprite, displayBox);
                    break;
                case 2:
                    EventCreator.CreateChangeSprite(blueSprite, displayBox);
                    break;
                case 3:
                    EventCreator.CreateChangeSprite(redSprite, displayBox);
                    break;
            }

            EventCreator.CreateWaitTimeEvent(SHOW_TIME);
            EventCreator.CreateChangeSprite(emptySprite, displayBox);
            EventCreator.CreateWaitTimeEvent(SHOW_TIME/5f);
        }

        EventCreator.CreateFadeEvent(0.3f, false);
        EventCreator.CreateCallEvent(ShowButton);
        EventCreator.CreateChangeSprite(waitForInputSprite, displayBox);
        EventCreator.CreateCallEvent(HideZoomCamera);
        EventCreator.CreateFadeEvent(0.3f, true);
    }

    public void ShowButton()
    {
        // Clears every flag on all four buttons' LocalBooks.
        greenButton.AllBooleanOff();
        blueButton.AllBooleanOff();
        redButton.AllBooleanOff();
        yellowButton.AllBooleanOff();
    }

    public void HideButtons()
    {
        greenButton.AllBooleanOff();
        blueButton.AllBooleanOff();
        redButton.AllBooleanOff();
        yellowButton.AllBooleanOff();

        // After clearing, turns on only flag "a" on each button.
        greenButton.TurnOnOnly("a");
        blueButton.TurnOnOnly("a");
        yellowButton.TurnOnOnly("a");
        redButton.TurnOnOnly("a");
    }

    public void GreenButtonPressed()
    {
        // Each press handler compares its own color code with the expected entry at iter; the
        // other three follow this pattern.
        if ( puzzles[puzzleI][iter] == 0 )
        {
            CorrectButton();
        } else
        {
            WrongButton();
        }
    }

    public void YellowButtonPressed()
    {
        if (puzzles[puzzleI][iter] == 1)
        {
            CorrectButton();
        }
        else
        {
            WrongButton();
        }
    }

    public void BlueButtonPressed()
    {
        if (puzzles[puzzleI][iter] == 2)
        {
            CorrectButton();
        }
        else
        {
            WrongButton();
        }
    }

    public void RedButtonPressed()
    {
        if (puzzles[puzzleI][iter] == 3)
        {
            CorrectButton();
        }
        else
        {
            WrongButton();
        }
    }

    public void CorrectButton()
    {
        // Example with yellow then blue: yellow makes iter 1, then blue makes iter 2, which equals
        // the length and clears the part.
        iter ++;
        Debug.Log("right button");
        if ( iter >= puzzles[puzzleI].Length )
        {
            EventCreator.CreateFadeEvent(0.3f, false);
            EventCreator.CreateCallEvent(ViewZoomCamera);
            EventCreator.CreateCallEvent(CenterPlayer);
            EventCreator.CreateFadeEvent(0.3f, true);

            EventCreator.CreateWaitTimeEvent(0.12f);
            EventCreator.CreateChangeSprite(correctSprite, displayBox);
            EventCreator.CreatePlaySoundEvent("success", 0.2f);
            EventCreator.CreateWaitTimeEvent(0.4f);

            EventCreator.CreateFadeEvent(0.3f, false);
            EventCreator.CreateWaitTimeEvent(0.2f);
            EventCreator.CreateCallEvent(HideButtons);
            EventCreator.CreateWaitTimeEvent(0.1f);
            EventCreator.CreateCallEvent(HideZoomCamera);
            EventCreator.CreateWaitTimeEvent(0.125f);
            EventCreator.CreateChangeSprite(emptySprite, displayBox);
            EventCreator.CreateFadeEvent(0.3f, true);

            // The counters reset right away, so a new StartPuzzle call plays the next sequence.
            state = 0;
            puzzleI++;
            iter = 0;

            Debug.Log("puzzle part clear");

            if (puzzleI >= puzzles.Count)
            {
                Debug.Log("Puzzle Cleared");
                PlayComp.ExecuteChain(puzzleClearedSource);
                // Setting 11 keeps StartPuzzle from starting again after the last sequence.
                state = 11;
            }
            else
            {
                PlayComp.ExecuteChain(firstPartClearedSource);
            }
        }
    }

    public void CenterPlayer() {
        CoreM.player.TeleportPosition(new Vector3(1f, 0));
    }
    public void ViewZoomCamera()
    {
        CoreM.mainSystem.ZoomX1_5();
        // Priority 50 lets this Cinemachine camera take over from lower-priority virtual cameras;
        // HideZoomCamera sets it back to 0.
        zoomCamera.m_Priority = 50;
    }

    public void HideZoomCamera()
    {
        CoreM.mainSystem.ResetZoom();
        zoomCamera.m_Priority = 0;
    }

    public void WrongButton()
    {
        EventCreator.CreateFadeEvent(0.3f, false);
        EventCreator.CreateCallEvent(ViewZoomCamera);
        EventCreator.CreateCallEvent(HideButtons);
        EventCreator.CreateFadeEvent(0.3f, true);

        EventCreator.CreateWaitTimeEvent(0.12f);
        EventCreator.CreateChangeSprite(wrongrSprite, displayBox);
        // Runs the fail chain directly rather than through EventCreator.
        PlayComp.ExecuteChain(onPuzzleFailSource);
        EventCreator.CreateWaitTimeEvent(0.4f);

        EventCreator.CreateFadeEvent(0.3f, false);
        EventCreator.CreateCallEvent(HideZoomCamera);
        EventCreator.CreateFadeEvent(0.3f, true);

        // Resetting state and iter lets StartPuzzle replay the same sequence from its first color.
        state = 0;
        iter = 0;
    }
}
