// Map 2's stage corner, as a room holds its presentation components: a cutscene, a sparkle spawner,
// pixel-perfect switches, a music box and a jukebox, timers, a gong, pressure plates and a watcher, and
// animated props (sprite lists, an image list, flip books read from CSVs, an NPC renderer, a copying shadow).
using UnityEditor.U2D;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Cinemachine;
using static Build;

public static class Stage
{
    public static void Add(Transform room)
    {
        // Everything in the stage sits under one object at (-10, -7) in the room, so the positions
        // below are offsets from that point.
        Transform s = Obj("Stage", -10, -7, room).transform;
        Cutscene(s);
        Music(s);
        Timers(s);
        Props(s);
    }

    /// <summary>
    /// Each frame gets its own blank sprite, named after the frame.
    /// </summary>
    static FrameInfo Frame(string sprite, float time) => new FrameInfo { sprite = Blank(sprite), frameTime = time };

    static void Cutscene(Transform s)
    {
        GameObject actor = Obj("Actor", 0, 2, s);
        SpriteRenderer look = actor.Add<SpriteRenderer>(r => r.sprite = Blank("actor"));
        // The walk animation has two 0.1-second frames and does not loop, so one pass spans 0.2
        // seconds.
        SpriteAnimator animator = actor.Add<SpriteAnimator>(a => a.animations.Add(new FrameCollection
        {
            name = "walk",
            loops = false,
            frames = new System.Collections.Generic.List<FrameInfo> { Frame("actor_walk_1", 0.1f), Frame("actor_walk_2", 0.1f) }
        }));
        // The glow material starts with _Glow at 0; ChangeMaterialBlock in the cutscene takes it
        // to 1 over 0.5 seconds.
        var glow = new Material(Shader.Find("Glow"));
        glow.SetFloat("_Glow", 0f);
        // At priority 0 this close-up camera loses to higher-priority cameras until ZoomCamera
        // raises it to 40, and the last step sets it back to 0.
        CinemachineVirtualCamera close = Obj("StageCamera", 0, 2, s).Add<CinemachineVirtualCamera>(c => c.m_Priority = 0);
        // Components are listed in chain order. Fades with fadeOut false then true, 0.3 seconds
        // each; a 0.5-second wait; the actor walking 2 units right in 0.5 seconds; the player
        // stepping 1 up; facing down; zoom in; the bow sprite; the glow; zoom back out.
        Interactable("Cutscene", -2, 4, s,
            g => g.Add<RunFade>(f => { f.inTime = 0.3f; f.fadeOut = false; }),
            g => g.Add<RunFade>(f => { f.inTime = 0.3f; f.fadeOut = true; }),
            g => g.Add<EWaitForTime>(w => w.waitTime = 0.5f),
            g => g.Add<MoveRelative>(m => { m.transformToMove = actor.transform; m.moveDirection = TopDownMovement.Facing.Right; m.maxDisplace = 2f; m.duration = 0.5f; m.spriteAnimator = animator; m.animationToPlay = "walk"; }),
            g => g.Add<MoveRelative>(m => { m.isPlayer = true; m.moveDirection = TopDownMovement.Facing.Up; m.maxDisplace = 1f; m.duration = 0.5f; }),
            g => g.Add<ChangePlayerFacing>(f => f.playerFacing = TopDownMovement.Facing.Down),
            g => g.Add<ZoomCamera>(z => { z.zoomDepth = 1; z.secondaryCamera = close; z.secondPriority = 40; }),
            g => g.Add<ChangeSprite>(c => { c.spriteRenderer = look; c.nextSprite = Blank("actor_bow"); }),
            g => g.Add<ChangeMaterialBlock>(c => { c.material = glow; c.floatBlock = "_Glow"; c.toAmount = 1f; c.duration = 0.5f; }),
            g => g.Add<ZoomCamera>(z => { z.zoomDepth = 0; z.secondaryCamera = close; z.secondPriority = 0; }));

        // The sparkle template is built inside Engine.Asset and handed to the spawner as its
        // prefab. Its AlarmTimer plays on awake and, 1 second later, calls DestroyNow with
        // nonParent set.
        GameObject sparkle = Engine.Asset(() =>
        {
            GameObject p = Obj("Sparkle");
            p.Add<SpriteRenderer>(r => r.sprite = Blank("sparkle"));
            DestroySelf gone = p.Add<DestroySelf>(d => d.nonParent = true);
            p.Add<AlarmTimer>(a => { a.time = 1f; a.playOnAwake = true; Wire(a.eventC, gone.DestroyNow); });
            return p;
        });
        SpawnObject spawner = Obj("SparkleSpot", 2, 2, s).Add<SpawnObject>(o => o.prefab = sparkle);
        // location points at the spawner's own transform, which exists only after the component is
        // added, so it is set outside the setter; sparkles appear at SparkleSpot.
        spawner.location = spawner.transform;
        Interactable("SparkleSource", 0, 4, s, Call(spawner.SpawnNow));
        // playOnAwake is set with setting false; PixelOn and PixelOff call the two switch methods
        // directly.
        TurnPixelPerfect pixel = Obj("PixelSetting", 0, 0, s).Add<TurnPixelPerfect>(p => { p.playOnAwake = true; p.setting = false; });
        Interactable("PixelOn", 6, 4, s, Call(pixel.TurnPixelPerfectOn));
        Interactable("PixelOff", 8, 4, s, Call(pixel.TurnPixelPerfectOff));
    }

    static void Music(Transform s)
    {
        // The music box chain stops the music, plays the chime with stopTime set, then changes to
        // a 60-second Stage Theme with a CutTime of 1.
        Interactable("MusicBox", 2, 4, s,
            g => g.Add<StopMusic>(),
            g => g.Add<PlaySoundComp>(p => { p.playSoundEvent.soundToPlay = "chime"; p.playSoundEvent.stopTime = true; }),
            g => g.Add<ChangeMusic>(c => { c.changeMusicEvent.songToPlay = Clip("Stage Theme", 60f); c.changeMusicEvent.CutTime = 1f; }));
        Interactable("BadSound", 4, 4, s, g => g.Add<PlaySoundComp>(p => p.playSoundEvent.soundToPlay = "missing"));

        // Each page's ChangeLogic sets boolean a, idle to true and playing to false. The book
        // below selects idle while a is false and playing while it is true.
        GameObject jukebox = Obj("Jukebox", -2, 0, s);
        GameObject idle = Interactable("JukeboxIdle", 0, 0, jukebox.transform);
        idle.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = true; });
        GameObject playing = Interactable("JukeboxPlaying", 0, 0, jukebox.transform);
        playing.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = false; });
        playing.Add<AudioSource>(a => a.clip = Clip("Jukebox Song", 30f));
        playing.Add<PlayMusic>(p => p.loop = true);
        playing.Add<OnPageEnable>(o => o.onEnabledSource = Source("JukeboxSays", playing.transform, Say("The jukebox plays a tune.")));
        // Playing starts inactive, so only the idle page is active before the book first switches
        // pages.
        playing.SetActive(false);
        Book(jukebox, (idle, false), (playing, true));
    }

    static void Timers(Transform s)
    {
        GameObject clock = Obj("Clock", 4, 2, s);
        LocalBook ticks = Book("Ticks", clock.transform);
        LocalBook alarms = Book("Alarms", clock.transform);
        // The timers are set to 1 and 0.5 seconds with repeat, each wired to IncrementInteger_1 on
        // its own empty book. Alarms is therefore driven at twice the set rate of Ticks.
        clock.Add<TickTimer>(t => { t.time = 1f; t.repeat = true; Wire(t.eventC, ticks.IncrementInteger_1); });
        clock.Add<TickAlarmTimer>(t => { t.time = 0.5f; t.repeat = true; Wire(t.eventC, alarms.IncrementInteger_1); });
        // The rings object starts inactive and is the gong book's only page, selected when a is
        // true.
        GameObject rings = Obj("GongRings", 4, 0, s, active: false);
        rings.Add<OnPageEnable>(o => o.onEnabledSource = Source("GongSays", rings.transform, Say("The gong rings out.")));
        LocalBook gong = Book("Gong", s, (rings, true));
        GameObject stand = Interactable("GongStand", 4, 0, s);
        // A press goes through two hops: CallEvent calls GeneralEvent.CallEvent, whose persistent
        // call runs TurnOn on the gong book with the string "a".
        GeneralEvent strike = stand.Add<GeneralEvent>(g => Wire(g.onCallEvent, gong.TurnOn, "a"));
        stand.Add<CallEvent>(c => Wire(c.onEventCall, strike.CallEvent));

        GameObject plate = Obj("Plate", -2, -2, s);
        LocalBook pressed = Book("PlateBook", plate.transform);
        plate.Add<BoxCollider2D>(b => b.isTrigger = true);
        // For the player only: entering sets A, each stay message adds 1 to integer 1, and leaving
        // sets B.
        plate.Add<OnTrigger>(o =>
        {
            o.tagOnly = "Player";
            Wire(o.onTriggerEnter, pressed.SwitchOnA);
            Wire(o.onTriggerStay, pressed.IncrementInteger_1);
            Wire(o.onTriggerExit, pressed.SwitchOnB);
        });
        GameObject trap = Obj("Trap", 1, -2, s);
        trap.Add<BoxCollider2D>(b => b.isTrigger = true);
        // The trap needs no book, because OnTrigger itself holds the source and the oneshot flag.
        trap.Add<OnTrigger>(o => { o.tagOnly = "Player"; o.oneshot = true; o.onEnterSource = Source("TrapSprings", trap.transform, Say("A trap springs!")); });

        GameObject barrel = Obj("Barrel", -2, 2, s);
        LocalBook bumped = Book("BarrelBook", barrel.transform);
        // The barrel's collider is solid, not a trigger, so contacts reach OnCollision rather than
        // OnTrigger.
        barrel.Add<BoxCollider2D>();
        barrel.Add<OnCollision>(o => { o.tagOnly = "Player"; Wire(o.onCollisionEnter, bumped.SwitchOnA); });

        GameObject watcher = Obj("Watcher", 2, -0.5f, s);
        LocalBook seen = Book("WatcherBook", watcher.transform);
        // GetMask("Default") is 1 because Default is layer 0, so only colliders on layer 0 within
        // radius 1 count.
        watcher.Add<AreaDetect>(a => { a.radius = 1f; a.detectLayer = LayerMask.GetMask("Default"); Wire(a.onDetected, seen.SwitchOnA); });
    }

    static void Props(Transform s)
    {
        GameObject torch = Obj("Torch", 6, 0, s);
        // The renderer is added inside the setter so mainRenerer holds it; two 0.2-second frames
        // make a 0.4-second loop.
        torch.Add<PlaySpriteList>(p => { p.mainRenerer = torch.Add<SpriteRenderer>(); p.loop = true; p.playOnAwake = true; p.spriteList = new[] { Frame("torch_1", 0.2f), Frame("torch_2", 0.2f) }; });

        LocalBook banner = Book("BannerBook", s);
        GameObject flag = Obj("Banner", 6, 2, s);
        // Three images at 10 frames per second span 0.3 seconds per pass; onPlayDone sets A on
        // BannerBook.
        flag.Add<PlayImageList>(p =>
        {
            p.mainRenerer = flag.Add<Image>();
            p.spriteList = new[] { Blank("banner_1"), Blank("banner_2"), Blank("banner_3") };
            p.fps = 10f;
            p.playOnAwake = true;
            Wire(p.onPlayDone, banner.SwitchOnA);
        });

        // This atlas is filled by hand instead of through Atlas. The CSV has quoted Time and Name
        // columns with CRLF line ends; its Name values carry .png, while the sprites are named
        // without it.
        SpriteAtlas keengAtlas = new SpriteAtlas { name = "keeng" };
        keengAtlas.Add(new Object[] { Blank("keengidle1"), Blank("keengidle2") });
        FlipBookAnimation idle = ScriptableObject.CreateInstance<FlipBookAnimation>();
        idle.animationData = new TextAsset("\"Time\",\"Name\"\r\n\"6\",\"keengidle1.png\"\r\n\"12\",\"keengidle2.png\"\r\n");
        idle.animationAtlas = keengAtlas;
        LocalBook bowed = Book("KeengBook", s);
        GameObject keeng = Obj("Keeng", 8, 2, s);
        keeng.Add<SpriteRenderer>();
        // The keeng flip book leaves loops unset, unlike the fountain, and its onPlayDone sets A
        // on KeengBook.
        keeng.Add<PlayFlipBook>(p => { p.flipBookAnimation = idle; p.playOnAwake = true; Wire(p.onPlayDone, bowed.SwitchOnA); });

        FlipBookAnimation splash = ScriptableObject.CreateInstance<FlipBookAnimation>();
        splash.animationData = new TextAsset("\"Time\",\"Name\"\r\n\"6\",\"fountain_1.png\"\r\n\"6\",\"fountain_2.png\"\r\n");
        splash.animationAtlas = Atlas("fountain", "fountain_1", "fountain_2");
        splash.loops = true;
        GameObject fountain = Obj("Fountain", 10, 2, s);
        fountain.Add<SpriteRenderer>();
        fountain.Add<PlayFlipBook>(p => { p.flipBookAnimation = splash; p.playOnAwake = true; });

        NpcData guideLooks = ScriptableObject.CreateInstance<NpcData>();
        guideLooks.idleUp = new[] { Blank("guide_up") };
        guideLooks.idleDown = new[] { Blank("guide_down") };
        guideLooks.idleLeft = new[] { Blank("guide_left") };
        guideLooks.idleRight = new[] { Blank("guide_right") };
        GameObject guide = Obj("Guide", 8, 0, s);
        guide.Add<SpriteRenderer>();
        // Only the idle arrays of NpcData are filled, with one sprite per direction.
        guide.Add<NpcRenderer>(n => { n.npcData = guideLooks; n.lookDirection = Cardinal.left; });

        GameObject shadow = Obj("TorchShadow", 6, -1, s);
        // The torch already has a SpriteRenderer from PlaySpriteList's setter, so GetComponent
        // finds it; the shadow's own renderer is added inside CopySprite's setter.
        shadow.Add<CopySprite>(c => { c.connectedRenderer = shadow.Add<SpriteRenderer>(); c.copySource = torch.GetComponent<SpriteRenderer>(); });
        shadow.Add<CopyScale>(c => c.targetCo = torch.transform);
        // Both copy components were added just above, so GetComponent finds them. OnUpdated calls
        // ApplyCopy and CopyOthersScale through persistent calls, in that order.
        shadow.Add<OnUpdated>(o => { Wire(o.onUpdated, shadow.GetComponent<CopySprite>().ApplyCopy); Wire(o.onUpdated, shadow.GetComponent<CopyScale>().CopyOthersScale); });
    }
}
