/*
 * Central game controller. It registers itself in CoreM, applies options and camera setup on
 * Start, and keeps one additive map scene loaded beside the core scene. Map loads and map changes
 * are queued through EventCreator as fade and derived events. The scene-swap coroutines raise the
 * bus clear flag when they finish, and activeMap names the loaded map so it can be unloaded before
 * the next one loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.Events;

public class MainSystem : MonoBehaviour
{
    public bool callResoultion = false;
    public bool autoLoadMap;
    public bool useSaveFile;

    public Vector3 spawnPosition;
    public string defaultMap;
    public Camera loadingCamera;

    public string activeMap { get; private set; }
    public PixelPerfectCamera pixelPerectCamera { get; private set; }

    private void Awake()
    {
        // This runs in Awake, so scripts whose Start runs later can reach this instance through
        // CoreM.
        CoreM.mainSystem = this;
    }

    private void Start()
    {
        GameOptions.FirstLoadOptions();
        CoreM.audioEngine.SyncVolumeWithSettings();
        CoreM.fadeScreen.SetBlackScreen();

        pixelPerectCamera = Camera.main.GetComponent<PixelPerfectCamera>();
        if (callResoultion && Camera.main.aspect > 1.9f)
        {
            pixelPerectCamera.upscaleRT = true;
        }

        if(autoLoadMap)
        {
            LoadGame();
        } else
        {
            // When no map is auto-loaded, the scene at index 1 is taken as the active map, so a
            // later map change unloads it.
            if (SceneManager.sceneCount > 1)
            {
                activeMap = SceneManager.GetSceneAt(1).name;
            }

            CoreM.roomManager.FindRoom();
        }
    }

    public void LoadGame()
    {
        // Save data replaces the default map and spawn point; z stays 0 because only x and y are
        // stored.
        if (useSaveFile && CoreM.saveSystem.HasLoad())
        {
            CoreM.saveSystem.LoadGame();
            defaultMap = CoreM.saveSystem.runtimeData.roomId;
            spawnPosition = new Vector3(CoreM.saveSystem.runtimeData.playerx, CoreM.saveSystem.runtimeData.playery);
            CoreM.keyItemInv.inventory.LoadFromCollection(CoreM.saveSystem.runtimeData.keyIntegerCollection);
        }

        EventCreator.CreateDerivedEvent(LoadDefaultedMap, 1);
        EventCreator.CreateFadeEvent(0.3f, true);
    }

    public void Event_RELOADGAME()
    {
        CoreM.fadeScreen.SetBlackScreen();
        // The black screen goes up first, so the reset bus and the reload stay hidden until the
        // fade-in that LoadGame queues.
        CoreM.eventBus.GameReload();
        LoadGame();
    }


    public void LoadDefaultedMap()
    {
        StartCoroutine(AddDefaultMap());
    }

    IEnumerator AddDefaultMap()
    {
        loadingCamera.gameObject.SetActive(true);

        // This is skipped on the first load, when no map has been recorded yet.
        if (activeMap != null && activeMap != string.Empty)
        {
            AsyncOperation aoc = SceneManager.UnloadSceneAsync(activeMap);
            while (!aoc.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        AsyncOperation ao = SceneManager.LoadSceneAsync(defaultMap, LoadSceneMode.Additive);
        while (!ao.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        CoreM.roomManager.FindRoom();
        loadingCamera.gameObject.SetActive(false);
        activeMap = defaultMap;

        CoreM.player.TeleportPosition(spawnPosition);
        // The clear flag is raised last, after the player is placed in the new map.
        CoreM.eventBus.EnableClearFlag();
    }


    /// <summary>
    /// Pending target stored by ChangeMap and read later by ChangeMapRoutine, once its derived
    /// event runs.
    /// </summary>
    string destination;
    Vector3 destPosition;

    public void ChangeMap(string _destination, Vector3 position)
    {
        destination = _destination;
        destPosition = position;

        // The local boolean book stays on for the whole transition and is switched off at the end
        // of ChangeMapRoutine.
        CoreM.player.mainLocalBook.AllBooleanOn();
        CoreM.player.ResetQueries();
        EventCreator.CreateFadeEvent(0.3f, false);
        EventCreator.CreateDerivedEvent(StartChangeRoutine, 1);
        EventCreator.CreateFadeEvent(0.3f, true);
    }

    public void StartChangeRoutine()
    {
        StartCoroutine(ChangeMapRoutine());
    }

    IEnumerator ChangeMapRoutine()
    {
        loadingCamera.gameObject.SetActive(true);
        pixelPerectCamera.enabled = true;
        // Unlike AddDefaultMap, this does not check activeMap, so a map must already be loaded.
        AsyncOperation ao = SceneManager.UnloadSceneAsync(activeMap);
        while (!ao.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        ao = SceneManager.LoadSceneAsync(destination, LoadSceneMode.Additive);
        while (!ao.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        CoreM.roomManager.FindRoom();
        activeMap = destination;
        CoreM.player.TeleportPosition(destPosition);

        loadingCamera.gameObject.SetActive(false);
        yield return new WaitForSeconds(.09f);
        CoreM.player.mainLocalBook.AllBooleanOff();
        CoreM.eventBus.EnableClearFlag();


    }

    private void Update()
    {
      if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles fullscreen and switches to 720×480 each time.
            Screen.SetResolution(720, 480, !Screen.fullScreen);
        }


        if (Input.GetKeyDown(KeyCode.M))
        {
            // M toggles mute through the global listener volume and treats anything above 0.5 as
            // unmuted.
            if(AudioListener.volume > 0.5f)
            {
                AudioListener.volume = 0f;
            } else
            {
                AudioListener.volume = 1f;
            }
        }

        if(Input.GetKeyDown(KeyCode.F4))
        {
            Application.Quit();
        }
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void SkipTitle()
    {
        if(PlayerPrefs.HasKey("SAVED"))
        {
            LoadScene("GameCore");
        } else
        {
            LoadScene("IntroScene");
        }
        
    }

    /// <summary>
    /// Zoom presets shrink the pixel-perfect reference resolution from the 240×160 base; 120×80
    /// gives a 2× view.
    /// </summary>
    public void ResetZoom()
    {
        pixelPerectCamera.refResolutionX = 240;
        pixelPerectCamera.refResolutionY = 160;
    }

    public void ZoomX1_5()
    {
        pixelPerectCamera.refResolutionX = Mathf.FloorToInt(160f);
        // 160 / 1.5 ≈ 106.67 is floored to 106, giving 160×106.
        pixelPerectCamera.refResolutionY = Mathf.FloorToInt(160f / 1.5f);
    }

    public void ZoomX2()
    {
        pixelPerectCamera.refResolutionX = 120;
        pixelPerectCamera.refResolutionY = 80;
    }
}
