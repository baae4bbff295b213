/*
 * Checks start-up from boot to play: which scene the preloader opens, the title menu's New Game,
 * override and options paths, and what a new or saved game loads. WriteSave writes a minimal save
 * at SavePath with a room, a player position, three apples and no books, so a test can start as if
 * the game had been saved.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    void WriteSave(string room, float x, float y) => File.WriteAllText(SavePath,
        "{\"roomId\":\"" + room + "\",\"keyIntegerCollection\":{\"collection\":[{\"key\":\"Apple\",\"integer\":3}]}," +
        "\"bookContainer\":{\"bookBox\":[]},\"playerx\":" + x + ",\"playery\":" + y + "}");

    [Fact]
    public void PreloaderOpensTheTitleOrTheGameWhenASaveExists()
    {
        Boot();
        Frames(1);
        // With no save file boot opens the title; once a save exists it goes straight to GameCore.
        Assert.Equal("Titlescreen", SceneManager.GetSceneAt(0).name);

        WriteSave("Map1", 0, 0);
        Boot();
        Frames(1);
        Assert.Equal("GameCore", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void TitleNewGameWithoutASave()
    {
        Boot();
        Keys("wait 30");
        Assert.Equal("<color=#f7d240>New Game</color> | Options", string.Join(" | ", Shown("Menu").Trim().Split('\n')).Replace("\r", ""));
        Keys("Z", "wait 2");
        Assert.Equal("GameCore", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void TitleNewGameOverASaveAsksAndYesDeletesIt()
    {
        // A save makes boot skip the title, so the test loads it by hand and moves down once to
        // reach New Game.
        WriteSave("Map1", 0, 0);
        Boot();
        Frames(1);
        SceneManager.LoadScene("Titlescreen");
        Keys("wait 30", "DownArrow", "", "Z");
        Assert.Contains("Override previous data?", Shown("Menu"));
        Assert.Contains("<color=yellow>No</color>", Shown("Menu"));
        // No is the default, so Z returns to the menu and keeps the save; choosing Yes afterwards
        // deletes it and starts the game.
        Keys("", "Z");
        Assert.Contains("Continue", Shown("Menu"));
        Assert.True(File.Exists(SavePath));

        Keys("DownArrow", "", "Z", "", "UpArrow", "", "Z", "wait 2");
        Assert.False(File.Exists(SavePath));
        Assert.Equal("GameCore", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void TitleOptionsKeepVolumesInPlayerPrefs()
    {
        Boot();
        // In Options, two right presses leave Music at 3 and one left press on the next row leaves
        // Sound at 0.
        Keys("wait 30", "DownArrow", "", "Z", "", "RightArrow", "", "RightArrow", "", "DownArrow", "", "LeftArrow");
        Assert.Contains("Music    </color><color=#65e238>3</color>", Shown("Menu"));
        Assert.Contains("Sound    </color><color=#a7d6d5>0</color>", Shown("Menu"));
        Keys("X");
        Assert.Contains("New Game", Shown("Menu"));

        // Booting without starting reads the volumes back, showing the values outlive the restart.
        Boot(start: false);
        Assert.Equal(3f, GameOptions.MasterMusicVolume);
        Assert.Equal(0f, GameOptions.MasterSoundVolume);
    }

    [Fact]
    public void NewGameEntersMapOneAtTheSpawnAndFadesIn()
    {
        NewGame();
        Assert.Equal("Map1", LoadedMap);
        Room room = CoreM.roomManager.currentRoom;
        Assert.Equal("Map1", room.name);
        Assert.Equal(Scenes.Spawn, Player.transform.position);
        Assert.Equal(1f, CoreM.fadeScreen.fadeMaterial.GetFloat("_Fade"));
        Assert.Equal("Meadow Theme", CoreM.audioEngine.musicPlayer.clip.name);
        Assert.True(CoreM.audioEngine.MusicIsPlaying);
        // The room's virtual camera follows the player and is confined by a bounding shape, while
        // the loading camera is off and top-down input runs.
        var cam = room.GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>();
        Assert.Same(Player.transform, cam.Follow);
        Assert.NotNull(cam.GetComponent<Cinemachine.CinemachineConfiner>().m_BoundingShape2D);
        Assert.False(CoreM.mainSystem.loadingCamera.gameObject.activeSelf);
        Assert.True(CoreM.coreInput.topDownInput.isRunning);
    }

    [Fact]
    public void SavedGameStartsInItsRoomPositionAndInventory()
    {
        // The saved room, position and apple count are applied within 100 frames, and Map2 shows
        // its entry message.
        WriteSave("Map2", -5, 1);
        Boot();
        Frames(100);
        Assert.Equal("Map2", LoadedMap);
        Assert.Equal(new Vector3(-5, 1, 0), Player.transform.position);
        Assert.Equal(3, CoreM.keyItemInv.inventory.CountOf(Scenes.Items["Apple"]));
        Assert.Contains("The puzzle room hums.", Shown("MessageBoxText"));
    }
}
