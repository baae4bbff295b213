// Test helper: runs the example's scenes as the host does, with keys fed through Program.RunLine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly List<string> errors = new List<string>();
    /// <summary>
    /// Each test gets its own data folder, so saves from one test never reach another. Dispose
    /// deletes it.
    /// </summary>
    protected readonly string data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(data);
        Application.logMessageReceived += Record;
        // The engine is set up but not started. Tests start it through Boot() or NewGame().
        Boot(false);
    }

    void Record(string text, string trace, LogType type)
    {
        // Only errors and exceptions are recorded. Warnings never fail a test.
        if (type == LogType.Exception || type == LogType.Error) errors.Add(text + "\n" + trace);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Directory.Delete(data, true);
        // This assertion comes after the unsubscribe and the delete, so cleanup still happens when
        // it fails.
        Assert.Empty(errors);
    }

    protected string SavePath => Path.Combine(data, SaveSystem.GAMESAVEPATH);

    /// <summary>A fresh engine over the same data folder, started at the Preloader.</summary>
    protected void Boot(bool start = true)
    {
        Engine.Reset();
        Engine.PersistentDataPath = data;
        Scenes.Register();
        if (start) Engine.Start("Preloader");
    }

    protected static void Keys(params string[] lines)
    {
        foreach (string line in lines) Program.RunLine(line);
    }

    protected static void Frames(int n) => Program.RunLine("wait " + n);

    /// <summary>Boots, chooses New Game on the title and waits until map 1 has faded in.</summary>
    protected void NewGame()
    {
        Boot();
        Keys("wait 30", "Z", "wait 90");
    }

    /// <summary>
    /// The map is taken to be the second loaded scene. This is null while only one scene is loaded.
    /// </summary>
    protected static string LoadedMap => SceneManager.sceneCount > 1 ? SceneManager.GetSceneAt(1).name : null;
    protected static TopDownMovement Player => CoreM.player;
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static GameObject Named(string name) => GameObject.Find(name);
    protected static LocalBook Book(string name) => Named(name).GetComponent<LocalBook>();
    protected static bool MessageShown => CoreM.messageControl.textbox.gameObject.activeSelf;
    protected static string Shown(string textObject) => Named(textObject)?.GetComponent<TMPro.TMP_Text>().text;

    /// <summary>Stands the player at a spot facing a way, as the game's own teleport does.</summary>
    protected static void StandAt(float x, float y, TopDownMovement.Facing facing)
    {
        Player.TeleportPosition(new Vector3(x, y, 0));
        Player.UpdateIdleFacing(facing);
        Player.UpdateInteractionBox();
        Frames(2);
    }

    /// <summary>Presses each key for one frame, each followed by two frames with nothing held (an event starts a frame after it is made).</summary>
    protected static void Press(params string[] keys)
    {
        foreach (string key in keys) Keys(key, "", "");
    }

    /// <summary>Presses Z until no message is shown and the event bus is idle.</summary>
    protected static void Dismiss()
    {
        // The cap of 150 rounds stops a stuck message or event from hanging the test.
        for (int i = 0; i < 150 && (MessageShown || CoreM.eventBus.coreEventBus.isRunningEvent); i++)
        {
            if (MessageShown) Press("Z");
            else Frames(5);
        }
    }

    protected static void WalkUntilMapIs(string key, string map)
    {
        for (int i = 0; i < 400 && LoadedMap != map; i++) Keys(key);
        // Sixty frames let the new map fade in before it is checked.
        Frames(60);
        Assert.Equal(map, LoadedMap);
        Dismiss();
    }

    /// <summary>Stands just below the named object, facing it.</summary>
    protected static void Approach(string name)
    {
        Vector3 at = Named(name).transform.position;
        StandAt(at.x, at.y - 1.2f, TopDownMovement.Facing.Up);
    }

    /// <summary>Presses Z at the named object, then the keys; returns the message that follows in full (null if none) and dismisses it.</summary>
    protected static string Use(string name, params string[] keys)
    {
        Approach(name);
        Press("Z");
        Press(keys);
        // This waits up to 120 frames for a message while an event runs. If the event ends first,
        // no message came.
        for (int i = 0; i < 120 && !MessageShown && CoreM.eventBus.coreEventBus.isRunningEvent; i++) Frames(1);
        if (!MessageShown) return null;
        // The first Z completes the typing, so the text read next is the whole message.
        Press("Z");
        string said = Shown("MessageBoxText");
        Dismiss();
        return said;
    }

    /// <summary>A new game, walked east into map 2 (the puzzle room).</summary>
    protected void EnterMap2()
    {
        NewGame();
        WalkUntilMapIs("RightArrow", "Map2");
    }

    protected static void Hold(string key, int frames)
    {
        for (int i = 0; i < frames; i++) Keys(key);
    }
}
