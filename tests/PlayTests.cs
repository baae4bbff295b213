/*
 * Each test starts a fresh game with NewGame and feeds keys one frame at a time through Press,
 * Hold and Frames. It then reads positions, sprite names, TMP text and the core managers to check
 * walking, room changes, events, menus, saving and global keys. Positions and strings are compared
 * exactly, so moving a scene object or editing its text breaks the matching assertion.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void ArrowsWalkTurnAndAnimate()
    {
        NewGame();
        Vector3 start = Player.transform.position;
        var seen = new System.Collections.Generic.HashSet<string>();
        // Thirty frames of LeftArrow walk about two units. The sprite names seen must be exactly
        // the two walk frames. The idle frame left_0 appears only once no key is held.
        for (int i = 0; i < 30; i++) { Keys("LeftArrow"); seen.Add(Player.mainRenderer.sprite.name); }
        Assert.InRange(start.x - Player.transform.position.x, 1.8f, 2.1f);
        Assert.Equal(TopDownMovement.Facing.Left, Player.facing);
        Assert.Equal(new[] { "left_1", "left_2" }, new System.Collections.Generic.SortedSet<string>(seen));
        // The interaction box moves to a fixed local offset for each facing. Facing down gives the
        // different offset checked further on.
        Assert.Equal(new Vector3(-0.456f, 0.471f, 0), Player.interactionBox.transform.localPosition);
        Keys("");
        Assert.Equal("left_0", Player.mainRenderer.sprite.name);
        // Three frames of DownArrow are enough to turn the player down.
        Hold("DownArrow", 3);
        Assert.Equal(TopDownMovement.Facing.Down, Player.facing);
        Assert.Equal(new Vector3(0, 0.048f, 0), Player.interactionBox.transform.localPosition);
    }

    [Fact]
    public void EdgesDoorAndTeleportsMoveBetweenAndWithinRooms()
    {
        NewGame();
        // Crossing the east edge loads Map2 at a fixed entry point. The fade is back at 1 and the
        // room's own music is playing.
        WalkUntilMapIs("RightArrow", "Map2");
        Assert.Equal(new Vector3(-12.4f, -2f, 0), Player.transform.position);
        Assert.Equal(1f, CoreM.fadeScreen.fadeMaterial.GetFloat("_Fade"));
        Assert.Equal("Puzzle Theme", CoreM.audioEngine.musicPlayer.clip.name);

        // Interacting here puts the Wisp at the player's position two frames later. After about
        // 125 frames it has moved to (10, 6).
        StandAt(11f, 4, TopDownMovement.Facing.Right);
        Press("Z");
        Frames(2);
        Assert.Equal(Player.transform.position, Named("Wisp").transform.position);
        Frames(125);
        Assert.Equal(new Vector3(10, 6, 0), Named("Wisp").transform.position);

        // Pressing Z here moves the player two units down within the same room in three frames.
        StandAt(4, -8.7f, TopDownMovement.Facing.Up);
        Press("Z");
        Frames(3);
        Assert.Equal(new Vector3(4, -10.7f, 0), Player.transform.position);

        // Walking down from here reaches a teleport that sets the player at (-6, -5.8). The loop
        // stops once x is no longer positive, so no steps are taken after the jump.
        StandAt(8, -4.5f, TopDownMovement.Facing.Down);
        for (int i = 0; i < 30 && Player.transform.position.x > 0; i++) Keys("DownArrow");
        Assert.Equal(new Vector3(-6, -5.8f, 0), Player.transform.position);
        Frames(2);
        // y is kept so the west-edge exit can be checked to preserve y while putting x on map 1's
        // east side.
        float y = Player.transform.position.y;

        WalkUntilMapIs("LeftArrow", "Map1");
        Assert.Equal(new Vector3(13.4f, y, 0), Player.transform.position);

        WalkUntilMapIs("RightArrow", "Map2");
        // Leaving map 2 upward from (0, 6) lands at the same (0, 6) in map 1.
        StandAt(0, 6, TopDownMovement.Facing.Up);
        WalkUntilMapIs("UpArrow", "Map1");
        Assert.Equal(new Vector3(0, 6, 0), Player.transform.position);
    }

    [Fact]
    public void InteractingRunsTheChainAndTouchingRunsOnPlayerTouch()
    {
        NewGame();
        // Standing one unit left of the object and facing right shows the right-hand exclamation
        // mark at a fixed world position.
        StandAt(1f, -2, TopDownMovement.Facing.Right);
        Assert.True(Player.exclamationMarkR.gameObject.activeSelf);
        Assert.Equal(new Vector3(2, -1.15f, 0), Player.exclamationMarkR.transform.position);
        Press("Z");
        // The text is read after 100 frames so the whole sentence has been typed.
        Frames(100);
        Assert.Equal("Welcome! The darn puzzles are east of here.", Shown("MessageBoxText"));
        Dismiss();

        // Walking down from here touches an object whose touch event shows the flowers message
        // without any Z press.
        StandAt(6, -4.5f, TopDownMovement.Facing.Down);
        Hold("DownArrow", 20);
        Frames(60);
        Assert.Contains("You step on the flowers.", Shown("MessageBoxText"));
    }

    [Fact]
    public void PunchHitsWithTheHandAndStunsTheReddling()
    {
        NewGame();
        StandAt(-7, -2, TopDownMovement.Facing.Right);
        // X shows the hand attack object at once. After it hits the bush and 60 frames pass, the
        // bush's message is shown and the hand is hidden again.
        Press("X");
        Assert.True(Player.handAttack.gameObject.activeSelf);
        Frames(60);
        Assert.Contains("The bush rustles.", Shown("MessageBoxText"));
        Assert.False(Player.handAttack.gameObject.activeSelf);
        Dismiss();

        // Punching the crate pushes it. Its x is checked against a small range rather than an
        // exact value.
        StandAt(-7, 1.6f, TopDownMovement.Facing.Right);
        Press("X");
        Frames(30);
        Assert.InRange(Named("Crate").transform.position.x, -4.8f, -4.6f);

        // Only whether the ball moved is checked, with a 0.001 tolerance.
        Vector3 ball = Named("Ball").transform.position;
        StandAt(9, -2.4f, TopDownMovement.Facing.Right);
        Press("X");
        Frames(30);
        Assert.True(Vector3.Distance(ball, Named("Ball").transform.position) > 0.001f);

        // The Reddling must close in on the player by more than 0.2 units within 30 frames.
        Transform reddling = Named("Reddling").transform;
        float before = Vector3.Distance(reddling.position, Player.transform.position);
        Frames(30);
        Assert.True(Vector3.Distance(reddling.position, Player.transform.position) < before - 0.2f);

        StandAt(0, -2, TopDownMovement.Facing.Right);
        // The Reddling is placed just in front of the player so the punch lands. Its sprite turns
        // to the stunned one within that Press, and within 20 frames it is knocked past x = 3.
        reddling.position = new Vector3(0.9f, -1.6f, 0);
        Press("X");
        Assert.Equal("reddling_stunned", reddling.GetComponent<SpriteRenderer>().sprite.name);
        Frames(20);
        Assert.True(reddling.position.x > 3f);
    }

    [Fact]
    public void MessagesTypeLetterByLetterAndZCompletesThenCloses()
    {
        NewGame();
        // Right after Z the message box holds only the opening font tag and the name box is empty.
        // Four frames later the first character has been typed.
        StandAt(0, -1.2f, TopDownMovement.Facing.Up);
        Press("Z");
        Assert.Equal("<font=\"Sanchezregular SDF\">", Shown("MessageBoxText"));
        Assert.Equal("", Shown("MessageBoxName"));
        Frames(4);
        Assert.StartsWith("<font=\"Sanchezregular SDF\">(E", Shown("MessageBoxText"));
        // Z while typing completes the message, closing tag included. The next Z moves on to the
        // following message, which starts typing again from its first letter.
        Press("Z");
        Assert.Equal("<font=\"Sanchezregular SDF\">(East: the puzzle room.</font>)", Shown("MessageBoxText"));
        Press("Z");
        Frames(4);
        Assert.StartsWith("<font=\"Sanchezregular SDF\">(M", Shown("MessageBoxText"));
        Dismiss();
        Assert.False(MessageShown);
        // The Hermit's message shows its left-aligned name while the text is still empty, so the
        // name appears before any letter.
        Approach("Hermit");
        Press("Z");
        Assert.True(MessageShown);
        Assert.Equal(("<align=left>Hermit</align>", ""), (Shown("MessageBoxName"), Shown("MessageBoxText")));
        Dismiss();
        // FamilyFriendlify is called directly on a fixed sentence and must replace each filtered
        // word.
        Assert.Equal("Oh geez, it went away. freaking poopy", CoreM.messageControl.FamilyFriendlify("Damn, it died. fucking shit"));
    }

    [Fact]
    public void DialogueOffersOptionsAndRunsTheReplyOrTheClosedSource()
    {
        NewGame();
        StandAt(-1f, -2, TopDownMovement.Facing.Left);
        Press("Z");
        // The selected option is bracketed and coloured, and Walk away has its own colour.
        // Carriage returns are stripped so the check does not depend on line endings.
        Assert.Equal("<color=#32c0ef>[ Who are you? ]</color>\n Any advice?\n <color=#afe8a7>Walk away</color>\n",
            Shown("DialogueBoxText").Replace("\r", ""));
        Press("DownArrow");
        Assert.Contains("<color=#32c0ef>[ Any advice? ]</color>", Shown("DialogueBoxText"));
        // Choosing an option closes the dialogue box within three frames and runs that option's
        // reply, here a message with a centred Elder name.
        Press("Z");
        Frames(3);
        Assert.False(Named("DialogueBox") != null);
        Assert.Equal("<align=center>Elder</align>", Shown("MessageBoxName"));
        Dismiss();

        // Reopening and pressing up selects the first option, whose reply shows the name
        // right-aligned.
        Press("Z", "UpArrow");
        Assert.Contains("[ Who are you? ]", Shown("DialogueBoxText"));
        Press("Z");
        Frames(3);
        Assert.Equal("<align=right>Elder</align>", Shown("MessageBoxName"));
        Dismiss();

        // Cancelling with X and choosing Walk away with Z both run the same closing message.
        Press("Z", "X");
        Frames(60);
        Assert.Contains("Farewell, then.", Shown("MessageBoxText"));
        Dismiss();
        Press("Z", "DownArrow", "DownArrow", "Z");
        Frames(60);
        Assert.Contains("Farewell, then.", Shown("MessageBoxText"));
    }

    [Fact]
    public void HubMenuOpensChoosesEntersAndCloses()
    {
        NewGame();
        Press("C");
        // C opens the hub with Items highlighted, and two rights move the highlight to Load.
        Assert.Equal("<color=yellow>Items</color> Save Load Options ", Shown("HubMenu"));
        Press("RightArrow", "RightArrow");
        Assert.Equal("Items Save <color=yellow>Load</color> Options ", Shown("HubMenu"));
        // Z on Load hides the hub and opens the confirm with NO selected. X closes it and brings
        // the hub back with Load still highlighted.
        Press("Z");
        Assert.Null(Named("HubMenu"));
        Assert.Equal("YES\n<color=yellow>NO</color>\n", Shown("LoadOptionsText").Replace("\r", ""));
        Press("X");
        Frames(2);
        Assert.Null(Named("LoadCanvas"));
        Assert.Equal("Items Save <color=yellow>Load</color> Options ", Shown("HubMenu"));
        // A second C closes the hub, and walking afterwards shows that input has been handed back.
        Press("C");
        Frames(2);
        Assert.Null(Named("HubMenu"));
        float x = Player.transform.position.x;
        Hold("RightArrow", 10);
        Assert.True(Player.transform.position.x > x + 0.5f);
    }

    [Fact]
    public void ItemsMenuListsUsesAndDropsPickedUpItems()
    {
        NewGame();
        Press("C", "Z");
        // With nothing picked up, the list shows a grey NOTHING line. Z, X and C then back out of
        // the list and the hub.
        Assert.Equal("<color=#5e646d>NOTHING</color>", Shown("ItemList"));
        Press("Z", "X", "C");
        Frames(2);

        // Interacting below the start picks up the Rusty Key, and its scene object is gone after
        // the message.
        StandAt(0, -3.4f, TopDownMovement.Facing.Down);
        Press("Z");
        Frames(60);
        Assert.Contains("Got <color=yellow>'Rusty Key'</color>!", Shown("MessageBoxText"));
        Dismiss();
        Assert.Null(Named("RustyKey"));

        // Punching here drops a pickup at (6, 0.5). Standing beside it and pressing Z collects it
        // and removes the clone.
        StandAt(5.5f, 1.6f, TopDownMovement.Facing.Right);
        Press("X");
        Frames(10);
        Assert.Equal(new Vector3(6, 0.5f, 0), Named("PickupItem(Clone)").transform.position);
        StandAt(5.5f, 0.1f, TopDownMovement.Facing.Right);
        Press("Z");
        Dismiss();
        Assert.Null(Named("PickupItem(Clone)"));

        Press("C", "Z");
        // Items are listed in pickup order with a two-digit number and a count such as x01. The
        // highlighted first item's description is shown.
        Assert.StartsWith("01.<color=yellow>Rusty Key</color>", Shown("ItemList"));
        Assert.Contains("02.Apple", Shown("ItemList"));
        Assert.Equal("x01\nx01\n", Shown("ItemAmounts"));
        Assert.Equal("An old key. It might open something.", Shown("ItemDescription"));
        // Selecting the second item opens Use and Drop with Use highlighted. Using it shows a
        // message and consumes it.
        Press("DownArrow", "Z");
        Assert.Equal("<color=yellow>Use</color>\n<color=#eff5ff>Drop</color>\n", Shown("ItemOptionsText").Replace("\r", ""));
        Press("Z");
        Frames(60);
        Assert.Contains("Used Apple", Shown("MessageBoxText"));
        Dismiss();

        // Only the key item remains afterwards, and Drop from its options empties the inventory.
        Press("C", "Z", "Z", "Z");
        Assert.Single(CoreM.keyItemInv.inventory.items);
        Press("DownArrow", "Z");
        Frames(60);
        Assert.Contains("Dropped Rusty Key", Shown("MessageBoxText"));
        Assert.Empty(CoreM.keyItemInv.inventory.items);
    }

    [Fact]
    public void SaveWritesTheStateAndContinueAndLoadRestoreIt()
    {
        NewGame();
        StandAt(0, -3.4f, TopDownMovement.Facing.Down);
        Press("Z");
        Dismiss();
        StandAt(3, 3, TopDownMovement.Facing.Up);
        // C, right and Z open Save, and Up then Z confirms. The file under the test's data folder
        // must hold the room, the item key and an accessKey entry.
        Press("C", "RightArrow", "Z", "UpArrow", "Z");
        Frames(60);
        Assert.True(File.Exists(SavePath));
        string json = File.ReadAllText(SavePath);
        Assert.Contains("\"roomId\": \"Map1\"", json);
        Assert.Contains("\"key\": \"RustyKey\"", json);
        Assert.Contains("\"accessKey\": \"KeyChest\"", json);
        Assert.Equal("Items <color=yellow>Save</color> Load Options ", Shown("HubMenu"));
        // F4 requests quit. The next Boot starts over the same data folder, so the game resumes at
        // (3, 3) in Map1 with the key held and its scene object absent.
        Press("C", "F4");
        Assert.True(Engine.QuitRequested);

        Boot();
        Frames(100);
        Assert.Equal("Map1", LoadedMap);
        Assert.Equal(new Vector3(3, 3, 0), Player.transform.position);
        Assert.Equal(1, CoreM.keyItemInv.inventory.CountOf(Scenes.Items["RustyKey"]));
        Assert.Null(Named("RustyKey"));

        StandAt(-3, -3, TopDownMovement.Facing.Up);
        // The key is removed and the player moved before loading, so Load must bring both back and
        // return input to the player.
        CoreM.keyItemInv.RemoveItem(Scenes.Items["RustyKey"]);
        Press("C", "RightArrow", "RightArrow", "Z", "UpArrow", "Z");
        Frames(100);
        Assert.Equal(new Vector3(3, 3, 0), Player.transform.position);
        Assert.Equal(1, CoreM.keyItemInv.inventory.CountOf(Scenes.Items["RustyKey"]));
        Assert.True(CoreM.coreInput.topDownInput.isRunning);

        StandAt(-3, -3, TopDownMovement.Facing.Up);
        // Options, then two downs and Z, go back to the title, where Continue is the highlighted
        // first entry. Choosing it restores the save again.
        Press("C", "RightArrow", "RightArrow", "RightArrow", "Z", "DownArrow", "DownArrow", "Z");
        Keys("wait 30");
        Assert.StartsWith("<color=#f7d240>Continue</color>", Shown("Menu"));
        Press("Z");
        Frames(100);
        Assert.Equal(new Vector3(3, 3, 0), Player.transform.position);
    }

    [Fact]
    public void InGameOptionsChangeVolumesGoBackOrReturnToTitle()
    {
        NewGame();
        Press("C", "LeftArrow", "RightArrow", "RightArrow", "RightArrow", "Z");
        // Each volume step is a tenth of full volume. Raising Music to 5 sets the music player to
        // 0.5, and lowering Sound to 4 sets the clip player to 0.4.
        Assert.StartsWith("<color=yellow>Music    </color>4", Shown("OptionsText"));
        Press("RightArrow", "DownArrow", "LeftArrow");
        Assert.Contains("Music    </color>5", Shown("OptionsText"));
        Assert.Contains("<color=yellow>Sound    </color>4", Shown("OptionsText"));
        Assert.Equal(0.5f, CoreM.audioEngine.musicPlayer.volume);
        Assert.Equal(0.4f, CoreM.audioEngine.clipPlayer.volume, 3);
        // From Sound, two downs and Z go back to the hub. Reopening options and choosing two rows
        // below Music returns to the title scene.
        Press("DownArrow", "DownArrow", "Z");
        Frames(2);
        Assert.Null(Named("OptionsCanvas"));
        Assert.NotNull(Named("HubMenu"));
        Press("Z", "DownArrow", "DownArrow", "Z");
        Frames(2);
        Assert.Equal("Titlescreen", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void GlobalKeysMuteToggleResolutionAndQuit()
    {
        NewGame();
        // M toggles the global listener volume between 0 and 1, Escape toggles full screen, and F4
        // requests quit.
        Press("M");
        Assert.Equal(0f, AudioListener.volume);
        Press("M");
        Assert.Equal(1f, AudioListener.volume);
        Press("Escape");
        Assert.True(Screen.fullScreen);
        Press("Escape");
        Assert.False(Screen.fullScreen);
        Press("F4");
        Assert.True(Engine.QuitRequested);
    }
}
