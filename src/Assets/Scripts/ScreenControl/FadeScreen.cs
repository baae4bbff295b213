/*
 * Drives the screen fade by writing the _Fade float on a shared material: 0 for black, 1 for
 * clear, and values in between through UpdateFade. Registers itself on CoreM in Awake.
 */
using UnityEngine;
using UnityEngine.Events;

public class FadeScreen : MonoBehaviour
{
    public Material fadeMaterial;

    private void Awake()
    {
        CoreM.fadeScreen = this;
    }

    public void SetBlackScreen()
    {
        fadeMaterial.SetFloat("_Fade", 0.0f);
    }
    public void UpdateFade(float amount)
    {
        fadeMaterial.SetFloat("_Fade", amount);
    }

    public void SetClearScreen()
    {
        fadeMaterial.SetFloat("_Fade", 1.0f);
    }
}
