/*
 * Switches the pixel-perfect camera held by CoreM.mainSystem on or off, either once in Awake to
 * the value of setting when playOnAwake is true, or through its two public methods.
 */
using UnityEngine;
using UnityEngine.Events;

public class TurnPixelPerfect : MonoBehaviour
{
    public bool playOnAwake;
    public bool setting;

    private void Awake()
    {
        if ( playOnAwake ) {
            CoreM.mainSystem.pixelPerectCamera.enabled = setting;
        }
    }

    public void TurnPixelPerfectOff()
    {
        CoreM.mainSystem.pixelPerectCamera.enabled = false;
    }

    public void TurnPixelPerfectOn()
    {
        CoreM.mainSystem.pixelPerectCamera.enabled = true;
    }
}
