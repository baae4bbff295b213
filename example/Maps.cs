// The example's two map scenes, each a Room loaded into GameCore: Map1 (people, an item, a Reddling,
// things to punch, the scripted corner) and Map2 (the puzzles and the stage). Blank placeholder art.
using Cinemachine;
using UnityEngine;
using static Build;

public static class Maps
{
    /// <summary>
    /// Every room is 30 by 22, with the same pad on both axes. A null music name leaves roomMusic
    /// null; otherwise the room gets a silent 60-second clip named after the song.
    /// </summary>
    static Room NewRoom(string name, string music, int pad)
    {
        GameObject g = Obj(name);
        Room room = g.Add<Room>(r =>
        {
            r.width = 30;
            r.height = 22;
            r.padX = pad;
            r.padY = pad;
            r.roomMusic = music == null ? null : Clip(music, 60f);
        });
        // The virtual camera and its confiner share a child at the room origin. CameraBounds is a
        // trigger polygon on the Ignore Raycast layer and is given no points here.
        GameObject cam = Obj("RoomCamera", 0, 0, g.transform);
        cam.Add<CinemachineVirtualCamera>();
        cam.Add<CinemachineConfiner>();
        Obj("CameraBounds", 0, 0, g.transform, layer: "Ignore Raycast").Add<PolygonCollider2D>(p => p.isTrigger = true);
        // A persistent call, so every entry into the room reruns UpdateLighting.
        Wire(room.onEnterRoom, room.UpdateLighting);
        return room;
    }

    public static void Map1()
    {
        Room room = NewRoom("Map1", "Meadow Theme", 1);
        // The exit names a map by string, matching Map2's westExit of Map1 for the way back.
        room.eastExit = "Map2";
        Transform t = room.transform;
        Obj("Lamp", 3, 3, t, tag: "customlight").Add<SpriteRenderer>(r => r.sprite = Blank("lamp", 4));
        Obj("Shade", -3, 3, t, tag: "customambient").Add<SpriteRenderer>(r => r.sprite = Blank("shade", 4));

        // The Villager's text is set straight on TextBoxComp, while the Hermit below goes through
        // Say with an empty message and only a display name.
        Interactable("Villager", 2, -2, t).Add<TextBoxComp>(c =>
        {
            c.msgPk.displayName = "Villager";
            c.msgPk.message = "Welcome! The damn puzzles are east of here.";
        });

        Interactable("Signpost", 0, 0, t).Add<MultiTextBox>(c =>
        {
            c.messages.Add("East: the puzzle room.");
            c.messages.Add("Mind the Reddling.");
        });

        Interactable("Hermit", 4, -4, t, Say("", "Hermit"));

        // The Elder's replies are child objects made by Source, each holding one TextBoxComp. The
        // two options use Right and Center alignment, and closedSource uses Say's default Left.
        GameObject elder = Interactable("Elder", -2, -2, t);
        elder.Add<TreeDialogue>(d =>
        {
            d.dialogueOptions.treeNodes.Add(new TreeNode { option = "Who are you?", replySource = Source("WhoReply", elder.transform, Say("I am the elder of this meadow.", "Elder", MessagePkg.TextAlignment.Right)) });
            d.dialogueOptions.treeNodes.Add(new TreeNode { option = "Any advice?", replySource = Source("AdviceReply", elder.transform, Say("Push the worm into its hole.", "Elder", MessagePkg.TextAlignment.Center)) });
            d.dialogueOptions.closedSource = Source("Farewell", elder.transform, Say("Farewell, then.", "Elder"));
        });

        // KeyTaken shares the key's spot. The chest book selects the key page while boolean a is
        // false and KeyTaken once a is true.
        GameObject taken = Obj("KeyTaken", 0, -4, t);
        GameObject key = Interactable("RustyKey", 0, -4, t);
        LocalBook chest = Book("KeyChest", t, (key, false), (taken, true));
        // ChangeKeyItems is added before ChangeLogic, so it sits first on the key object.
        // ChangeLogic then sets a on chest to true, the value that selects the KeyTaken page.
        key.Add<ChangeKeyItems>(c => { c.keyItemToChange = Scenes.Items["RustyKey"]; c.promptTextMessage = true; c.modifyMode = ModifyMode.Add; });
        key.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = true; c.localBook = chest; });

        // Flowers carry both the OnPlayerTouch tag and the OnPlayerTouch component, plus a trigger
        // collider and a TextBoxComp holding their message.
        GameObject flowers = Obj("Flowers", 6, -6, t, tag: "OnPlayerTouch");
        flowers.Add<BoxCollider2D>(b => b.isTrigger = true);
        flowers.Add<OnPlayerTouch>();
        flowers.Add<TextBoxComp>(c => c.msgPk.message = "You step on the flowers.");

        // The Reddling has a Rigidbody2D and a 0.8-unit box. Its SpriteRenderer is added inside
        // the setter so mainRenderer points at it, and its frames come from Scenes.Characters
        // under the reddling prefix.
        GameObject reddling = Obj("Reddling", 10, 6, t);
        reddling.Add<Rigidbody2D>();
        reddling.Add<BoxCollider2D>(b => b.size = new Vector2(0.8f, 0.8f));
        reddling.Add<Reddling_1>(r =>
        {
            r.moveSpeed = 0.5f;
            r.mainRenderer = reddling.Add<SpriteRenderer>();
            r.atlasSource = Scenes.Characters;
            r.animationPrefix = "reddling";
            r.walkFps = 0.2f;
            r.stunWait = 1f;
        });

        // Drag 8 damps the crate's motion. PushFromPlayer is added and kept first because the
        // OnHitWithHand setter below wires hand hits to its ApplyPush.
        GameObject crate = Obj("Crate", -6, 2, t);
        crate.Add<SpriteRenderer>(r => r.sprite = Blank("crate"));
        crate.Add<Rigidbody2D>(b => b.drag = 8f);
        crate.Add<BoxCollider2D>();
        PushFromPlayer push = crate.Add<PushFromPlayer>(p => p.power = 10f);
        crate.Add<OnHitWithHand>(h => { h.soundClip = "punch"; Wire(h.onHitWithHand, push.ApplyPush); });

        // The apple tree's OnHitWithHand has no wired call and no sound. SpawnItem holds the Apple
        // item and a position of (0, -1.5, 0).
        GameObject tree = Obj("AppleTree", 6, 2, t);
        tree.Add<BoxCollider2D>(b => b.isTrigger = true);
        tree.Add<OnHitWithHand>();
        tree.Add<SpawnItem>(i => { i.item = Scenes.Items["Apple"]; i.position = new Vector3(0, -1.5f, 0); });

        GameObject ball = Obj("Ball", 10, -2, t);
        ball.Add<SpriteRenderer>(r => r.sprite = Blank("ball"));
        ball.Add<Rigidbody2D>(b => b.drag = 8f);
        ball.Add<BoxCollider2D>(b => b.size = new Vector2(0.6f, 0.6f));
        // AddRandomForce is kept so that each hand hit on the ball calls ApplyRandomForce, with
        // the force between 3 and 6.
        AddRandomForce bounce = ball.Add<AddRandomForce>(f => { f.minForce = 3f; f.maxForce = 6f; });
        ball.Add<OnHitWithHand>(h => { h.soundClip = "punch"; Wire(h.onHitWithHand, bounce.ApplyRandomForce); });

        Scripting.Add(t);

        GameObject bush = Obj("Bush", -6, -2, t);
        bush.Add<BoxCollider2D>(b => b.isTrigger = true);
        // The bush sets only a rustle sound and a text, with no wired call.
        bush.Add<OnHitWithHand>(h => h.soundClip = "rustle");
        bush.Add<TextBoxComp>(c => c.msgPk.message = "The bush rustles.");
    }

    /// <summary>
    /// The Press interactable is created first so it is child 0, which ColorPuzzle relies on
    /// through GetChild(0). boolean_A starts true, so the Idle page, not Press, is the one selected
    /// at start.
    /// </summary>
    static LocalBook Button(string name, float x, Transform parent)
    {
        GameObject g = Obj(name, x, -6, parent);
        GameObject press = Interactable(name + "Press", 0, 0, g.transform);
        GameObject idle = Obj(name + "Idle", 0, 0, g.transform);
        idle.Add<SpriteRenderer>(r => r.sprite = Blank("button"));
        LocalBook book = Book(g, (press, false), (idle, true));
        book.boolean_A = true;
        return book;
    }

    /// <summary>
    /// The four buttons go under the room, not under ColorPuzzle, at x -3, -1, 1 and 3 along y -6.
    /// The zoom camera starts at priority 0.
    /// </summary>
    static void ColorPuzzle(Transform t)
    {
        GameObject g = Obj("ColorPuzzle", 0, -3, t);
        RightColorPuzzle puzzle = g.Add<RightColorPuzzle>(p =>
        {
            p.displayBox = Obj("ColorDisplay", 0, 0, g.transform).Add<SpriteRenderer>();
            p.zoomCamera = Obj("ColorCamera", 0, -4, t).Add<CinemachineVirtualCamera>(c => c.m_Priority = 0);
            p.greenSprite = Blank("green");
            p.yellowSprite = Blank("yellow");
            p.blueSprite = Blank("blue");
            p.redSprite = Blank("red");
            p.waitForInputSprite = Blank("waiting");
            p.correctSprite = Blank("correct");
            p.wrongrSprite = Blank("wrong");
            p.emptySprite = Blank("empty");
            p.greenButton = Button("GreenButton", -3, t);
            p.yellowButton = Button("YellowButton", -1, t);
            p.blueButton = Button("BlueButton", 1, t);
            p.redButton = Button("RedButton", 3, t);
            p.firstPartClearedSource = Source("ColorRoundCleared", g.transform, Say("One more round."));
            p.puzzleClearedSource = Source("ColorCleared", g.transform, Say("The colours are right!"));
            p.onPuzzleFailSource = Source("ColorFailed", g.transform, Say("Wrong colour!"));
        });
        // Each button's child 0 is its Press object; a CallEvent added there forwards a press to
        // the matching colour handler.
        Wire(puzzle.greenButton.transform.GetChild(0).gameObject.Add<CallEvent>().onEventCall, puzzle.GreenButtonPressed);
        Wire(puzzle.yellowButton.transform.GetChild(0).gameObject.Add<CallEvent>().onEventCall, puzzle.YellowButtonPressed);
        Wire(puzzle.blueButton.transform.GetChild(0).gameObject.Add<CallEvent>().onEventCall, puzzle.BlueButtonPressed);
        Wire(puzzle.redButton.transform.GetChild(0).gameObject.Add<CallEvent>().onEventCall, puzzle.RedButtonPressed);
        // ColorSwitch, below the buttons, is the only object wired to StartPuzzle.
        Interactable("ColorSwitch", 0, -8, t).Add<CallEvent>(c => Wire(c.onEventCall, puzzle.StartPuzzle));
    }

    public static void Map2()
    {
        // Map2 uses pad 2 where Map1 uses 1. Its westExit names Map1, mirroring Map1's eastExit.
        Room room = NewRoom("Map2", "Puzzle Theme", 2);
        room.westExit = "Map1";
        Transform t = room.transform;
        room.roomStartSource = Source("RoomStart", t, Say("The puzzle room hums."));
        // Built while GameCore is loaded, so these hold persistent calls to its systems.
        Interactable("Hush", -12, 7, t, Call(CoreM.coreMusicManager.LowerVolume));
        Interactable("Unhush", -10, 7, t, Call(CoreM.coreMusicManager.ReturnVolume));
        Interactable("Storybook", 10, 7, t, Call(CoreM.mainSystem.SkipTitle));
        Interactable("Ending", 12, 7, t, Call(CoreM.roomManager.EndGame));

        // WormRecord is an empty book serving only as the puzzle's clear record. LoadPuzzleStart
        // is wired to onEnterRoom, so it runs on every entry into the room.
        GameObject worm = Obj("WormPuzzle", -10, 0, t);
        LocalBook record = Book("WormRecord", t);
        worm.Add<WormPuzzleBrain>(w =>
        {
            w.puzzleIndex = 1;
            w.clearRecordBook = record;
            w.onClearSource = Source("WormCleared", worm.transform, Say("The worm is home!"));
            Wire(room.onEnterRoom, w.LoadPuzzleStart);
        });

        // The laser uses puzzle index 4 and start direction 0. Its solution parent is an empty
        // child, and its camera starts at priority 0.
        GameObject laser = Obj("LaserPuzzle", 4, 0, t);
        laser.Add<LaserPuzzleBrain>(l =>
        {
            l.puzzleIndex = 4;
            l.startDirection = 0;
            l.clearRecordBook = Book("LaserRecord", t);
            l.puzzleSolutionParent = Obj("LaserPath", 0, 0, laser.transform).transform;
            // The preclear source only plays the success sound, while onClearSource shows the
            // text.
            l.preclearSource = Source("LaserPreclear", laser.transform, g => g.Add<PlaySoundComp>(p => p.playSoundEvent.soundToPlay = "success"));
            l.onClearSource = Source("LaserCleared", laser.transform, Say("The lamp is lit!"));
            l.virtualCam = Obj("LaserCamera", 5, 2, t).Add<CinemachineVirtualCamera>(c => c.m_Priority = 0);
            l.horizontalLine = Blank("horizontal");
            l.verticalLine = Blank("vertical");
            l.lit_leftdown = Blank("lit_leftdown");
            l.lit_leftup = Blank("lit_leftup");
            l.lit_rightdown = Blank("lit_rightdown");
            l.lit_rightup = Blank("lit_rightup");
            l.lit_mirror = Blank("lit_mirror");
            l.lit_lamp = Blank("lit_lamp");
            Wire(room.onEnterRoom, l.LoadPuzzleStart);
        });
        // GetComponent finds the LaserPuzzleBrain because it was added just above; interacting
        // with the switch calls CheckIfCleared.
        Interactable("LaserSwitch", 9, 0, t).Add<CallEvent>(c => Wire(c.onEventCall, laser.GetComponent<LaserPuzzleBrain>().CheckIfCleared));

        ColorPuzzle(t);
        Stage.Add(t);

        Obj("Door", 0, 7.5f, t).Add<ChangeMap>(d => { d.destinationMap = "Map1"; d.position = new Vector3(0, 6, 0); });

        GameObject warp = Obj("Warp", 8, -6, t);
        warp.Add<BoxCollider2D>(b => b.isTrigger = true);
        // TeleportPlayer is added first so the OnTrigger setter can wire to it. The Player tag
        // filter limits the warp to WarpExit at (-6, -7) to the player.
        TeleportPlayer toExit = warp.Add<TeleportPlayer>(p => p.newLocation = Obj("WarpExit", -6, -7, t).transform);
        warp.Add<OnTrigger>(o => { o.tagOnly = "Player"; Wire(o.onTriggerEnter, toExit.TeleportToLocation); });

        GameObject stone = Interactable("SteppingStone", 4, -8, t);
        // The stone holds a LocalTeleportPlayer with newLocation (0, -2, 0), called through its
        // CallEvent on interaction.
        LocalTeleportPlayer hop = stone.Add<LocalTeleportPlayer>(l => l.newLocation = new Vector3(0, -2, 0));
        stone.Add<CallEvent>(c => Wire(c.onEventCall, hop.TeleportToLocation));

        GameObject wisp = Obj("Wisp", 10, 6, t);
        wisp.Add<SpriteRenderer>(r => r.sprite = Blank("wisp"));
        TeleportToPlayer come = wisp.Add<TeleportToPlayer>();
        // Perch is made at the wisp's own start point (10, 6), so TeleportTo returns the wisp to
        // where it began.
        TeleportTo back = wisp.Add<TeleportTo>(b => b.newLocation = Obj("Perch", 10, 6, t).transform);
        AlarmTimer later = wisp.Add<AlarmTimer>(a => { a.time = 2f; Wire(a.eventC, back.TeleportToLocation); });
        GameObject bell = Interactable("Bell", 12, 4, t);
        // The teleport call is wired before SetAlarm. The bell brings the wisp to the player and
        // starts a 2-second alarm, whose eventC sends it back to Perch.
        bell.Add<CallEvent>(c => { Wire(c.onEventCall, come.TeleportToLocation); Wire(c.onEventCall, later.SetAlarm); });
    }
}
