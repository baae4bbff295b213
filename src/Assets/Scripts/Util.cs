/*
 * Holds a scene-loading helper component, a four-direction enum and CoreM, a static registry of
 * shared objects such as the player, event bus and audio engine that other scripts reach directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class Util : MonoBehaviour
{
    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}

public enum Cardinal { up,down,left,right }

/// <summary>
/// The fields are filled in at runtime by the components themselves, as MainSystem does in Awake;
/// until then each one is null.
/// </summary>
public static class CoreM
{
    public static MessageControl messageControl;
    public static TopDownMovement player;
    public static RoomManager roomManager;
    public static ItemManager keyItemInv;
    public static SaveSystem saveSystem;

    public static CoreMusicManager coreMusicManager;

    public static FadeScreen fadeScreen;
    public static CoreInput coreInput;

    public static UIHubControl uiHudControl;
    public static ItemManagerUiControl itemManagerControl;

    public static MainSystem mainSystem;
    public static Lighting lighting;

    public static EventBus eventBus;

    public static DialogueControl dialogueControl;
    public static AudioEngine audioEngine;
}
