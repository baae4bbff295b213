/*
 * Checks what events and scene objects show and play in the rooms: cutscene steps, music and
 * sounds, timers and triggers, sprite animation, lighting textures, the typewriter scenes and
 * screen and camera helpers. Most tests enter map 2 through EnterMap2 and watch values frame by
 * frame with Frames(1). They collect what they see into sets or lists, so the assertions hold
 * whatever frame each step lands on. Frame counts are checked against ranges rather than exact
 * numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PresentationTests : GameTest
{
    static Sprite SpriteOf(string name) => Named(name).GetComponent<SpriteRenderer>().sprite;

    [Fact]
    public void CutsceneFadesWaitsMovesTurnsZoomsAndChangesSprites()
    {
        EnterMap2();
        Material fade = CoreM.fadeScreen.fadeMaterial, glow = Named("Cutscene").GetComponent<ChangeMaterialBlock>().material;
        Transform actor = Named("Actor").transform;
        Approach("Cutscene");
        Vector3 actorStart = actor.position, dummyStart = Player.dummyPlayer.transform.position;
        var seen = new HashSet<string>();
        float darkest = 1;
        int frames = 0;
        // The loop runs one frame at a time until the bus is idle, and always for at least two
        // frames since an event starts a frame after it is made. On each frame it records the
        // darkest fade and every actor sprite, zoom width and stage camera priority seen.
        Keys("Z");
        for (; frames < 400 && (frames < 2 || CoreM.eventBus.coreEventBus.isRunningEvent); frames++)
        {
            Frames(1);
            darkest = Mathf.Min(darkest, fade.GetFloat("_Fade"));
            seen.Add(actor.GetComponent<SpriteRenderer>().sprite.name);
            seen.Add("zoom" + CoreM.mainSystem.pixelPerectCamera.refResolutionX);
            seen.Add("priority" + Named("StageCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().m_Priority);
        }
        // The cutscene must take 150 to 180 frames and fade fully out and back in. It must move
        // the actor two units right and the dummy one up, and end with the player facing down, the
        // actor bowing, the glow at 1 and the zoom back at 240.
        Assert.InRange(frames, 150, 180);
        Assert.Equal(0f, darkest);
        Assert.Equal(1f, fade.GetFloat("_Fade"));
        Assert.Contains("actor_walk_2", seen);
        Assert.Contains("zoom160", seen);
        Assert.Contains("priority40", seen);
        Assert.Equal(actorStart + Vector3.right * 2, actor.position);
        Assert.Equal(dummyStart + Vector3.up, Player.dummyPlayer.transform.position);
        Assert.Equal(TopDownMovement.Facing.Down, Player.facing);
        Assert.Equal("actor_bow", actor.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1f, glow.GetFloat("_Glow"));
        Assert.Equal(240, CoreM.mainSystem.pixelPerectCamera.refResolutionX);

        // The sparkle spawned by this source starts at SparkleSpot and is gone within 60 frames.
        Approach("SparkleSource");
        Press("Z");
        Frames(1);
        Assert.Equal(Named("SparkleSpot").transform.position, Named("Sparkle(Clone)").transform.position);
        Frames(60);
        Assert.Null(Named("Sparkle(Clone)"));
    }

    [Fact]
    public void MusicCrossFadesStopsChangesAndSoundsHoldTheBus()
    {
        NewGame();
        AudioSource music = CoreM.audioEngine.musicPlayer;
        Assert.Equal(0.4f, music.volume, 3);
        float quietest = 1;
        // Walking into map 2 must dip the music below 0.1 during the change, then settle on the
        // looping puzzle theme at 0.4.
        for (int i = 0; i < 400 && LoadedMap != "Map2"; i++) { Keys("RightArrow"); quietest = Mathf.Min(quietest, music.volume); }
        for (int i = 0; i < 60; i++) { Frames(1); quietest = Mathf.Min(quietest, music.volume); }
        Assert.True(quietest < 0.1f);
        Assert.Equal(("Puzzle Theme", 0.4f, true), (music.clip.name, music.volume, music.loop));
        Dismiss();

        Approach("MusicBox");
        // The music box leaves the music stopped for 44 to 50 frames before Stage Theme starts.
        // The new clip then plays without looping.
        Keys("Z");
        int held = 0;
        for (int i = 0; i < 60 && music.clip.name != "Stage Theme"; i++) { Frames(1); if (!music.isPlaying) held++; }
        Assert.InRange(held, 44, 50);
        Assert.True(music.isPlaying);
        Assert.False(music.loop);
        Dismiss();

        var warnings = new List<string>();
        // Warnings are captured to check the missing sound key. Use returns null because no
        // message follows.
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Warning) warnings.Add(text); };
        Assert.Null(Use("BadSound"));
        Assert.Contains("KEY CLIPPED missing DOESN'T EXIST IN SOUND BANK", warnings);

        // The jukebox event makes the scene's JukeboxPlaying source the music manager's core
        // source.
        StandAt(-12, -8.2f, TopDownMovement.Facing.Up);
        Press("Z");
        Frames(60);
        Assert.Contains("The jukebox plays a tune.", Shown("MessageBoxText"));
        Dismiss();
        AudioSource track = Named("JukeboxPlaying").GetComponent<AudioSource>();
        Assert.Same(track, CoreM.coreMusicManager.coreSource);
        Assert.True(track.isPlaying && track.loop);
        // Hush fades that source to silence and stops it within 70 frames. Max with 0 keeps a
        // volume just below zero from failing the check.
        Use("Hush");
        Frames(70);
        Assert.Equal((false, 0f), (track.isPlaying, Mathf.Max(0, track.volume)));
        // Unhush starts the track again below full volume and brings it up to 1 within 70 frames.
        Use("Unhush");
        Assert.True(track.isPlaying && track.volume < 1f);
        Frames(70);
        Assert.True(track.isPlaying && track.volume >= 1f);
        // Interacting with the jukebox object itself stops the track.
        Approach("JukeboxPlaying");
        Press("Z");
        Frames(3);
        Assert.False(track.isPlaying);
    }

    [Fact]
    public void TimersTickAndTriggersFireOnTouch()
    {
        EnterMap2();
        LocalBook ticks = Book("Ticks"), alarms = Book("Alarms");
        var tickAt = new List<int>();
        var alarmAt = new List<int>();
        // On each frame the two books' integer_1 are compared with the values from the frame
        // before, and the frame index of each change is recorded. t and a are refreshed in the
        // for-increment.
        for (int i = 0, t = ticks.integer_1, a = alarms.integer_1; i < 150; i++, t = ticks.integer_1, a = alarms.integer_1)
        {
            Frames(1);
            if (ticks.integer_1 != t) tickAt.Add(i);
            if (alarms.integer_1 != a) alarmAt.Add(i);
        }
        // Ticks change about every 60 frames and alarms about every 30.
        Assert.InRange(tickAt[1] - tickAt[0], 59, 61);
        Assert.InRange(alarmAt[3] - alarmAt[2], 29, 31);
        // a0 is a baseline four alarms back. Paused, the alarm adds nothing over 60 frames.
        // Resumed without repeat it fires once more and stops. With resetOnDone set and ResetTime
        // called, it fires twice in 61 frames.
        int a0 = alarms.integer_1 - 4;
        var alarm = Named("Clock").GetComponent<TickAlarmTimer>();
        alarm.PauseTime();
        Frames(60);
        Assert.Equal(a0 + 4, alarms.integer_1);
        alarm.ResumeTime();
        alarm.repeat = false;
        Frames(90);
        Assert.Equal(a0 + 5, alarms.integer_1);
        alarm.resetOnDone = true;
        alarm.ResetTime();
        Frames(61);
        Assert.Equal(a0 + 7, alarms.integer_1);

        // GongRings does not exist until the gong stand is used. Using it shows its message and
        // sets the Gong book's boolean_A.
        Assert.Null(Named("GongRings"));
        Assert.Contains("The gong rings out.", Use("GongStand"));
        Assert.True(Book("Gong").boolean_A);

        LocalBook plate = Book("PlateBook");
        // Walking down onto the plate sets boolean_A, and five frames later integer_1 is between 5
        // and 12. Walking back up off it sets boolean_B.
        StandAt(-12, -8.1f, TopDownMovement.Facing.Down);
        Hold("DownArrow", 10);
        Assert.True(plate.boolean_A);
        Frames(5);
        Assert.InRange(plate.integer_1, 5, 12);
        Assert.False(plate.boolean_B);
        Hold("UpArrow", 15);
        Assert.True(plate.boolean_B);

        // Walking down from here sets WatcherBook.boolean_A.
        StandAt(-8, -6, TopDownMovement.Facing.Down);
        Assert.False(Book("WatcherBook").boolean_A);
        Hold("DownArrow", 10);
        Assert.True(Book("WatcherBook").boolean_A);

        // The same touch is made twice, and only the first pass shows a message.
        for (int pass = 0; pass < 2; pass++)
        {
            StandAt(-9, -8.1f, TopDownMovement.Facing.Down);
            Hold("DownArrow", 10);
            Frames(60);
            Assert.Equal(pass == 0, MessageShown);
            Dismiss();
        }

        // Walking up from here sets BarrelBook.boolean_A.
        StandAt(-12, -6.4f, TopDownMovement.Facing.Up);
        Hold("UpArrow", 10);
        Assert.True(Book("BarrelBook").boolean_A);

    }

    [Fact]
    public void SpritesAnimateFromListsImagesFlipBooksAndNpcData()
    {
        EnterMap2();
        // At load, Guide shows its left sprite. The banner image and Keeng each show a set sprite,
        // with their book's boolean_A true.
        Assert.Equal("guide_left", SpriteOf("Guide").name);
        Assert.Equal(("banner_3", true), (Named("Banner").GetComponent<UnityEngine.UI.Image>().sprite.name, Book("BannerBook").boolean_A));
        Assert.Equal(("keengidle2", true), (SpriteOf("Keeng").name, Book("KeengBook").boolean_A));

        var torch = new List<string>();
        var fountain = new List<string>();
        // Over 48 frames the torch and fountain each switch between two sprites. The shadow must
        // hold the very same sprite object as the torch.
        for (int i = 0; i < 48; i++)
        {
            Frames(1);
            torch.Add(SpriteOf("Torch").name);
            fountain.Add(SpriteOf("Fountain").name);
            Assert.Same(SpriteOf("Torch"), SpriteOf("TorchShadow"));
        }
        // runs keeps the first frame and each frame whose name differs from the frame before, one
        // entry per stretch. So 4 or 5 entries mean three or four changes in 48 frames.
        string[] runs = torch.Where((s, i) => i == 0 || torch[i - 1] != s).ToArray();
        Assert.Equal(new[] { "torch_1", "torch_2" }, runs.Distinct().OrderBy(n => n));
        Assert.InRange(runs.Length, 4, 5);
        Assert.Equal(new[] { "fountain_1", "fountain_2" }, fountain.Distinct().OrderBy(n => n));
        // A new torch scale is copied onto the shadow within one frame.
        Named("Torch").transform.localScale = new Vector3(2, 2, 1);
        Frames(1);
        Assert.Equal(new Vector3(2, 2, 1), Named("TorchShadow").transform.localScale);

        // PlayAnimation plays Keeng's flip book once. keengidle1 shows on 5 to 7 of the 30 frames,
        // and the book ends back on keengidle2.
        Named("Keeng").GetComponent<PlayFlipBook>().PlayAnimation();
        var keeng = new List<string>();
        for (int i = 0; i < 30; i++) { Frames(1); keeng.Add(SpriteOf("Keeng").name); }
        Assert.InRange(keeng.Count(n => n == "keengidle1"), 5, 7);
        Assert.Equal("keengidle2", keeng.Last());
    }

    [Fact]
    public void LightsAndShadesArePaintedIntoTheLightingTextures()
    {
        NewGame();
        // Map 1's lights and shades are painted into the textures at start. Edges are checked one
        // pixel apart, so a shifted painted area fails. The Lamp and Shade objects are gone
        // afterwards, and the lights renderer's alpha is 0.8.
        Texture2D lights = Named("LightsRenderer").GetComponent<SpriteRenderer>().sprite.texture;
        Texture2D ambient = Named("Ambient").GetComponent<SpriteRenderer>().sprite.texture;
        Assert.Equal(1f, lights.GetPixel(288, 224).a);
        Assert.Equal(0f, lights.GetPixel(287, 224).a);
        Assert.Equal((0f, 1f), (ambient.GetPixel(192, 224).r, ambient.GetPixel(192, 224).a));
        Assert.Equal(0f, ambient.GetPixel(191, 224).a);
        Assert.Null(Named("Lamp"));
        Assert.Null(Named("Shade"));
        Assert.Equal(0.8f, Named("LightsRenderer").GetComponent<SpriteRenderer>().color.a);

        // Entering map 2 repaints the shared lights texture and clears the spot map 1 lit.
        WalkUntilMapIs("RightArrow", "Map2");
        Assert.Equal(0f, lights.GetPixel(288, 224).a);
    }

    [Fact]
    public void TypewriterTypesSkipsContinuesAndGoesOn()
    {
        EnterMap2();
        Approach("Storybook");
        // The storybook loads IntroScene, which types its first line. X first completes the line,
        // then moves to the next. After the last line the game returns to GameCore and loads Map1.
        Keys("Z", "wait 10");
        Assert.Equal("IntroScene", SceneManager.GetSceneAt(0).name);
        Assert.StartsWith("Lon", Shown("IntroText"));
        Assert.NotEqual("Long ago, a worm lost its way.", Shown("IntroText"));
        Press("X");
        Assert.Equal("Long ago, a worm lost its way.", Shown("IntroText"));
        Press("X");
        Frames(40);
        Assert.StartsWith("O", Shown("IntroText"));
        Press("X", "X");
        Frames(40);
        Assert.Equal("GameCore", SceneManager.GetSceneAt(0).name);
        Frames(60);
        Assert.Equal("Map1", LoadedMap);

        // With a SAVED entry in PlayerPrefs, the storybook leaves the scene at GameCore instead of
        // loading the intro.
        PlayerPrefs.SetString("SAVED", "{}");
        WalkUntilMapIs("RightArrow", "Map2");
        Approach("Storybook");
        Keys("Z", "wait 2");
        Assert.Equal("GameCore", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void EndingPlaysTheOutroThenReturnsToTheTitle()
    {
        EnterMap2();
        Approach("Ending");
        // The ending loads Outro, whose first line is fully shown after 60 frames. X moves to the
        // second line, and another X returns to the title.
        Keys("Z", "wait 2");
        Assert.Equal("Outro", SceneManager.GetSceneAt(0).name);
        Frames(60);
        Assert.Equal("The worm is home at last.", Shown("OutroText"));
        Press("X");
        Frames(80);
        Assert.Equal("Thank you for playing.", Shown("OutroText"));
        Press("X");
        Frames(40);
        Assert.Equal("Titlescreen", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void ScreenBitsPickLayoutsFollowTheCameraBloomAndFormatRooms()
    {
        EnterMap2();
        // Map 2 spawns the 4:3 layout for the default aspect. Calling Spawn at aspect 2.1 adds the
        // iPhoneX layout, and at 1.7 the 16:9 one.
        Assert.NotNull(Named("Layout_4_3(Clone)"));
        Camera.main.aspect = 2.1f;
        Find<PlatformSpecificSpawner>().Spawn();
        Camera.main.aspect = 1.7f;
        Find<PlatformSpecificSpawner>().Spawn();
        Assert.NotNull(Named("Layout_iPhoneX(Clone)"));
        Assert.NotNull(Named("Layout_16_9(Clone)"));

        // The vignette follows the camera's x and y within a frame but keeps its own z of 3.
        Camera.main.transform.position = new Vector3(3, 4, -10);
        Frames(1);
        Assert.Equal(new Vector3(3, 4, 3), Named("Vignette").transform.position);

        var bloom = Camera.main.GetComponent<FinalComposite>().bloom;
        Assert.Equal((720, 480), (bloom.GetTexture("_SourceTex").width, bloom.GetTexture("_SourceTex").height));

        // The pixel perfect camera starts off, and the PixelOn and PixelOff objects switch it on
        // and off.
        Assert.False(CoreM.mainSystem.pixelPerectCamera.enabled);
        Use("PixelOn");
        Assert.True(CoreM.mainSystem.pixelPerectCamera.enabled);
        Use("PixelOff");
        Assert.False(CoreM.mainSystem.pixelPerectCamera.enabled);

        Room room = CoreM.roomManager.currentRoom;
        // UpdateFormat turns (2.3, 1.8) into (2, 1.5), width 10 into 30 and height 100 into 90. It
        // names the room after the new position.
        room.transform.position = new Vector3(2.3f, 1.8f, 0);
        room.width = 10;
        room.height = 100;
        room.UpdateFormat();
        Assert.Equal((new Vector3(2, 1.5f, 0), 30, 90, "Room_2_1.5"), (room.transform.position, room.width, room.height, room.name));
    }
}
