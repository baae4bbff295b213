/*
 * Collects small Unity components wired together by inspector events and an event bus. PlayComp
 * subclasses split their work into Execute, which usually hands the component to EventCreator with
 * a processType code and the caller's bus, and Play, which holds the action itself; ExecuteChain
 * runs every PlayComp on an object in order. Room and RoomManager frame the play area, camera
 * confiner, music and room-entry chains, with RoomManager and SaveSystem publishing themselves on
 * CoreM in Awake. SaveSystem writes SaveData as JSON to PlayerPrefs or a file, and BookContainer
 * swaps between a dictionary for lookups and a list for serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Gives its rigidbody an impulse of size power pointing straight away from the player.
/// </summary>
public class PushFromPlayer : MonoBehaviour
{
	private void Awake()
	{
		this.rbody = base.GetComponent<Rigidbody2D>();
	}

	public void ApplyPush()
	{
		// The offset runs from this object to the player, and assigning it to a Vector2 drops z.
		// Normalizing and then scaling by -power flips it away: an offset of (3, 4) becomes (0.6,
		// 0.8), and power 10 gives (-6, -8). If both share a position, Normalize leaves a zero
		// vector and nothing moves.
		this.stunVelocity = CoreM.player.transform.position - base.transform.position;
		this.stunVelocity.Normalize();
		this.stunVelocity.x = this.stunVelocity.x * -this.power;
		this.stunVelocity.y = this.stunVelocity.y * -this.power;
		this.rbody.AddForce(this.stunVelocity, ForceMode2D.Impulse);
	}

	public float power;

	private Vector2 stunVelocity;

	private Rigidbody2D rbody;
}

/// <summary>
/// Execute passes itself to EventCreator; Play sets the player's idle facing to playerFacing.
/// </summary>
public class ChangePlayerFacing : PlayComp
{
	public override void Execute(EventBusType eb = null)
	{
		EventCreator.CreateEvent(this, eb);
	}

	public override void Play()
	{
		CoreM.player.UpdateIdleFacing(this.playerFacing);
	}

	public TopDownMovement.Facing playerFacing;
}

public class LocalTeleportPlayer : MonoBehaviour
{
	public void TeleportToLocation()
	{
		// newLocation is an offset added to the player's current position, whereas TeleportPlayer
		// moves to an absolute transform.
		CoreM.player.TeleportPosition(CoreM.player.transform.position + this.newLocation);
	}

	public Vector3 newLocation;
}

/// <summary>
/// Marks an object's cell in a shared puzzle grid, looked up through PuzzleGrids by the puzzleGrid
/// number.
/// </summary>
public class MoveInGrid : PlayComp
{
	private void Start()
	{
		PuzzleGrid grid = PuzzleGrids.GetGrid(this.puzzleGrid);
		// Cells are row-major, index = x + y * width, so in a grid 5 wide the cell (2, 3) is index
		// 17. Start writes gridId there; ClearPuzzleGridSpot writes 0 and SetIndexInGrid any given
		// value to the same cell.
		grid.grid[this.x + this.y * grid.width] = this.gridId;
	}

	public override void Execute(EventBusType eb = null)
	{
		EventCreator.CreateMoveInGridEvent(this);
	}

	public void ClearPuzzleGridSpot()
	{
		PuzzleGrid grid = PuzzleGrids.GetGrid(this.puzzleGrid);
		grid.grid[this.x + this.y * grid.width] = 0;
	}

	public void SetIndexInGrid(int indexP)
	{
		PuzzleGrid grid = PuzzleGrids.GetGrid(this.puzzleGrid);
		grid.grid[this.x + this.y * grid.width] = indexP;
	}

	public int x;

	public int y;

	public int gridId;

	public int puzzleGrid;

	public Transform trasnformToMove;

	public bool usePlayerOrientation;

	public TopDownMovement.Facing moveDirection;

	public float duration;

	public float maxDisplace;

	public UnityEvent onP_1;

	public UnityEvent onP_2;

	public UnityEvent onP_3;

	public UnityEvent onP_4;
}

/// <summary>
/// Slides a transform by maxDisplace in one of four directions over duration seconds, then raises
/// the clear flag on connectBus.
/// </summary>
public class MoveRelative : PlayComp
{
	public override void Execute(EventBusType eb)
	{
		// The timer runs from 1 down to 0, and relativeMoved marks the next Play call as the first
		// of this run. With isPlayer set, the player's dummyPlayer transform replaces
		// transformToMove.
		this.processType = 2;
		this.timer = 1f;
		this.relativeMoved = true;
		if (this.isPlayer)
		{
			this.transformToMove = CoreM.player.dummyPlayer.transform;
		}
		EventCreator.CreateEvent(this, eb);
	}

	public override void Play()
	{
		if (this.relativeMoved)
		{
			// Only on the first Play call does the animation start and startPos get captured, so
			// the slide begins from where the transform is when playback starts, not when Execute
			// ran.
			if (this.spriteAnimator != null && this.animationToPlay != string.Empty)
			{
				this.spriteAnimator.PlayAnimation(this.animationToPlay);
			}
			this.startPos = this.transformToMove.position;
			this.relativeMoved = false;
		}
		// Each call subtracts deltaTime / duration: with duration 2 at 60 fps that is about 0.0083
		// a frame, so roughly 120 calls. A duration of 0 makes the step infinite and finishes on
		// the first call.
		this.timer -= 1f / this.duration * Time.deltaTime;
		Vector3 nextPos = Vector3.zero;
		// Lerp clamps its factor to [0, 1], so once timer drops below 0 the transform lands
		// exactly on startPos plus direction times maxDisplace. A Facing value outside these four
		// cases leaves nextPos at the world origin.
		switch (this.moveDirection)
		{
		case TopDownMovement.Facing.Up:
			nextPos = Vector3.Lerp(this.startPos, this.startPos + Vector3.up * this.maxDisplace, 1f - this.timer);
			break;
		case TopDownMovement.Facing.Right:
			nextPos = Vector3.Lerp(this.startPos, this.startPos + Vector3.right * this.maxDisplace, 1f - this.timer);
			break;
		case TopDownMovement.Facing.Down:
			nextPos = Vector3.Lerp(this.startPos, this.startPos + Vector3.down * this.maxDisplace, 1f - this.timer);
			break;
		case TopDownMovement.Facing.Left:
			nextPos = Vector3.Lerp(this.startPos, this.startPos + Vector3.left * this.maxDisplace, 1f - this.timer);
			break;
		}
		this.transformToMove.position = nextPos;
		if (this.timer < 0f)
		{
			this.connectBus.EnableClearFlag();
		}
	}

	public Transform transformToMove;

	public bool usePlayerOrientation;

	public TopDownMovement.Facing moveDirection;

	public float duration;

	public bool isPlayer;

	public float maxDisplace;

	public SpriteAnimator spriteAnimator;

	public string animationToPlay;

	public Vector3 startPos;

	private float timer;

	private bool relativeMoved;
}

public class TeleportPlayer : MonoBehaviour
{
	public void TeleportToLocation()
	{
		CoreM.player.TeleportPosition(this.newLocation);
	}

	public Transform newLocation;
}

public class TeleportTo : MonoBehaviour
{
	public void TeleportToLocation()
	{
		base.transform.position = this.newLocation.position;
	}

	public Transform newLocation;
}

public class TeleportToPlayer : MonoBehaviour
{
	public void TeleportToLocation()
	{
		base.transform.position = CoreM.player.transform.position;
	}
}

/// <summary>
/// Searches the scene for a WormPuzzleBrain on every call and does nothing if none is found.
/// </summary>
public class WormPuzzleComp : MonoBehaviour
{
	public void CheckIfPuzzleCleared()
	{
		WormPuzzleBrain wormPuzzleBrain = UnityEngine.Object.FindObjectOfType<WormPuzzleBrain>();
		if (wormPuzzleBrain != null)
		{
			wormPuzzleBrain.CheckIfCleared();
		}
	}
}

/// <summary>
/// Base for bus-driven actions: Execute is the entry point, Play holds the action, and both are
/// empty here. Subclasses set processType before handing themselves to EventCreator: 0 for
/// SpawnItem, 1 for TreeDialogue, 2 for the timed ones.
/// </summary>
public class PlayComp : MonoBehaviour
{
	public virtual void Execute(EventBusType eb = null)
	{
	}

	public virtual void Play()
	{
	}

	public static void ExecuteChain(PlayComp[] playableScripts, EventBusType eb = null)
	{
		for (int i = 0; i < playableScripts.Length; i++)
		{
			playableScripts[i].Execute(eb);
		}
	}

	public static void ExecuteChain(GameObject source, EventBusType eb = null)
	{
		// GetComponents returns the PlayComps on this one object, not on its children, and each is
		// executed in turn with the same bus.
		PlayComp[] components = source.GetComponents<PlayComp>();
		for (int i = 0; i < components.Length; i++)
		{
			components[i].Execute(eb);
		}
	}

	[HideInInspector]
	public int processType;

	public EventBusType connectBus;
}

/// <summary>
/// Creates a key-item pickup from the instance_pickup_item resource, assigns item to it and parents
/// it to the current room.
/// </summary>
public class SpawnItem : PlayComp
{
	public override void Execute(EventBusType eb = null)
	{
		this.processType = 0;
		EventCreator.CreateEvent(this, eb);
	}

	public override void Play()
	{
		GameObject pickupPrefab = Resources.Load<GameObject>("worldobjects/instance_pickup_item");
		GameObject pickup = UnityEngine.Object.Instantiate<GameObject>(pickupPrefab, this.position, Quaternion.identity);
		ChangeKeyItems changeKeyItems = pickup.GetComponentInChildren<ChangeKeyItems>();
		changeKeyItems.keyItemToChange = this.item;
		// nonRelative treats position as a world point; otherwise it is an offset from this
		// object. infrontOfplayer overrides both with a 0.1-unit step from this object's own
		// position in the direction the player faces.
		if (this.nonRelative)
		{
			pickup.transform.position = this.position;
		}
		else
		{
			pickup.transform.position = base.transform.position + this.position;
		}
		if (this.infrontOfplayer)
		{
			switch (CoreM.player.facing)
			{
			case TopDownMovement.Facing.Up:
				pickup.transform.position = base.transform.position + Vector3.up * 0.1f;
				break;
			case TopDownMovement.Facing.Right:
				pickup.transform.position = base.transform.position + Vector3.right * 0.1f;
				break;
			case TopDownMovement.Facing.Down:
				pickup.transform.position = base.transform.position + Vector3.down * 0.1f;
				break;
			case TopDownMovement.Facing.Left:
				pickup.transform.position = base.transform.position + Vector3.left * 0.1f;
				break;
			}
		}
		// Requires RoomManager.currentRoom to be set, as FindRoom does.
		pickup.transform.SetParent(CoreM.roomManager.currentRoom.transform);
	}

	public ItemScriptable item;

	public bool nonRelative;

	public bool infrontOfplayer;

	public Vector3 position;
}

public class OnEnabled : MonoBehaviour
{
	/// <summary>
	/// Runs each time the component becomes enabled, including the first activation.
	/// </summary>
	private void OnEnable()
	{
		this.onEnabledCalled.Invoke();
	}

	public UnityEvent onEnabledCalled;
}

public class OnUpdated : MonoBehaviour
{
	public void Update()
	{
		this.onUpdated.Invoke();
	}

	public UnityEvent onUpdated;
}

/// <summary>
/// Emits one text event per message, in list order, each carrying the same speaker name.
/// </summary>
public class MultiTextBox : PlayComp
{
	public override void Execute(EventBusType eb = null)
	{
		for (int i = 0; i < this.messages.Count; i++)
		{
			// A non-empty name is wrapped in alignment tags: Right and Center get their own tag
			// and any other value falls back to left, giving for example
			// <align=center>Name</align>. A null or empty name passes through unwrapped.
			if (this.nameDisplay != null && !this.nameDisplay.Equals(string.Empty))
			{
				string alignTag = "<align=left>";
				switch (this.nameAlignment)
				{
				case MessagePkg.TextAlignment.Right:
					alignTag = "<align=right>";
					break;
				case MessagePkg.TextAlignment.Center:
					alignTag = "<align=center>";
					break;
				}
				EventCreator.CreateTextEvent(this.messages[i], string.Format("{0}{1}{2}", alignTag, this.nameDisplay, "</align>"));
			}
			else
			{
				EventCreator.CreateTextEvent(this.messages[i], this.nameDisplay);
			}
		}
	}

	public string nameDisplay;

	public List<string> messages;

	public MessagePkg.TextAlignment nameAlignment;
}

public class TextBoxComp : PlayComp
{
	public override void Execute(EventBusType eb = null)
	{
		EventCreator.CreateTextEvent(this.msgPk);
	}

	public MessagePkg msgPk;
}

public class TreeDialogue : PlayComp
{
	public override void Execute(EventBusType eb = null)
	{
		this.processType = 1;
		EventCreator.CreateEvent(this, eb);
	}

	public override void Play()
	{
		CoreM.dialogueControl.BeginDialgue(this.dialogueOptions);
	}

	public TreeNodeCollection dialogueOptions;
}

[Serializable]
public class TreeNodeCollection
{
	public List<TreeNode> treeNodes;

	public GameObject closedSource;
}

[Serializable]
public class TreeNode
{
	public string option;

	public GameObject replySource;
}

/// <summary>
/// One-shot delayed UnityEvent: SetAlarm schedules CallEvent after time seconds, and playOnAwake
/// schedules it from Awake.
/// </summary>
public class AlarmTimer : MonoBehaviour
{
	private void Awake()
	{
		if (this.playOnAwake)
		{
			this.SetAlarm();
		}
	}

	public void SetAlarm()
	{
		// Invoke finds the method by its name string, so renaming CallEvent stops the alarm
		// without any error. Calling SetAlarm again before it fires schedules a second call
		// instead of restarting the first.
		base.Invoke("CallEvent", this.time);
	}

	public void CallEvent()
	{
		this.eventC.Invoke();
	}

	public float time;

	public UnityEvent eventC;

	public bool playOnAwake;
}

/// <summary>
/// A timed pause on the bus: it keeps the bus it was given, and Play counts down over waitTime
/// seconds before raising that bus's clear flag.
/// </summary>
public class EWaitForTime : PlayComp
{
	public override void Execute(EventBusType eb = null)
	{
		this.connectBus = eb;
		this.timer = 1f;
		this.processType = 2;
		EventCreator.CreateEvent(this, this.connectBus);
	}

	public override void Play()
	{
		// The timer is normalized from 1 to 0: waitTime 0.5 subtracts 2 * deltaTime per call, so
		// it goes below 0 after about half a second of frames.
		this.timer -= 1f / this.waitTime * Time.deltaTime;
		if (this.timer < 0f)
		{
			this.connectBus.EnableClearFlag();
		}
	}

	public float waitTime;

	private float timer;
}

/// <summary>
/// Counts a normalized timer down over time plus a random variance and fires eventC, optionally
/// restarting; it can be paused and reset.
/// </summary>
public class TickAlarmTimer : MonoBehaviour
{
	public float FinalTime
	{
		get
		{
			// Variance is kept in seconds: time 10 with timeVariance 0.2 gives a FinalTime between
			// 8 and 12 on the first run.
			return this.time + this.currentVariance;
		}
	}

	private void Start()
	{
		this.done = false;
		this.timer = 1f;
		// The first run draws from -timeVariance to +timeVariance, but restarts after firing draw
		// only from 0 to timeVariance, so later cycles are never shorter than time.
		this.currentVariance = this.time * UnityEngine.Random.Range(-this.timeVariance, this.timeVariance);
	}

	private void Update()
	{
		// While paused, the remaining fraction is kept for ResumeTime.
		if (this.isPaused)
		{
			return;
		}
		if (this.done)
		{
			return;
		}
		this.timer -= 1f / this.FinalTime * Time.deltaTime;
		if (this.timer < 0f)
		{
			this.eventC.Invoke();
			// resetOnDone and repeat both restart the countdown with a new variance. done is set
			// only when neither is on, and after that Update does nothing until ResetTime.
			if (this.resetOnDone)
			{
				this.timer = 1f;
				this.currentVariance = this.time * UnityEngine.Random.Range(0f, this.timeVariance);
			}
			if (this.repeat)
			{
				this.timer = 1f;
				this.currentVariance = this.time * UnityEngine.Random.Range(0f, this.timeVariance);
			}
			else if (!this.resetOnDone)
			{
				this.done = true;
			}
		}
	}

	/// <summary>
	/// Restarts the countdown and clears done but keeps the current variance.
	/// </summary>
	public void ResetTime()
	{
		this.timer = 1f;
		this.done = false;
	}

	public void PauseTime()
	{
		this.isPaused = true;
	}

	public void ResumeTime()
	{
		this.isPaused = false;
	}

	public float timeVariance;

	public float time;

	public UnityEvent eventC;

	public bool repeat;

	public bool resetOnDone;

	private float timer;

	private bool done;

	private bool isPaused;

	private float currentVariance;
}

public class TickTimer : MonoBehaviour
{
	private void Start()
	{
		// CallEvent reschedules itself by name when repeat is on, so it fires every time seconds
		// from Start onward.
		base.Invoke("CallEvent", this.time);
	}

	public void CallEvent()
	{
		this.eventC.Invoke();
		if (this.repeat)
		{
			base.Invoke("CallEvent", this.time);
		}
	}

	public float time;

	public UnityEvent eventC;

	public bool repeat;
}

/// <summary>
/// Full-screen post-effect: optional bloom built from a halving chain of temporary textures,
/// followed by a final blit through finalComp.
/// </summary>
public class FinalComposite : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (this.iterations > 0)
		{
			// The bloom material is built from bloomShader on first use; HideAndDontSave keeps it
			// out of the hierarchy and out of saved scenes.
			if (this.bloom == null)
			{
				this.bloom = new Material(this.bloomShader);
				this.bloom.hideFlags = HideFlags.HideAndDontSave;
			}
			int width = source.width / 2;
			int height = source.height / 2;
			RenderTextureFormat format = source.format;
			// The 16 slots match the [0, 16] range on iterations.
			RenderTexture[] textures = new RenderTexture[16];
			RenderTexture currentDestination = textures[0] = RenderTexture.GetTemporary(width, height, 0, format);
			Graphics.Blit(source, currentDestination, this.bloom, BoxDownPass);
			RenderTexture currentSource = currentDestination;
			// Each down pass halves the size. A 1920x1080 source with iterations 4 gives 960x540,
			// 480x270, 240x135 and 120x67. The loop stops early if the height would drop below 2,
			// leaving i at the first unfilled slot.
			int i = 1;
			for (; i < this.iterations; i++)
			{
				width /= 2;
				height /= 2;
				if (height < 2)
				{
					break;
				}
				currentDestination = textures[i] = RenderTexture.GetTemporary(width, height, 0, format);
				Graphics.Blit(currentSource, currentDestination, this.bloom, BoxDownPass);
				currentSource = currentDestination;
			}
			// i -= 2 skips the smallest texture, already in currentSource, and starts at the one
			// above it. Each up pass blits into the larger texture and releases the smaller, so in
			// the example textures 3, 2 and 1 are freed and textures[0] remains. With iterations 1
			// this loop does not run.
			for (i -= 2; i >= 0; i--)
			{
				currentDestination = textures[i];
				textures[i] = null;
				Graphics.Blit(currentSource, currentDestination, this.bloom, BoxUpPass);
				RenderTexture.ReleaseTemporary(currentSource);
				currentSource = currentDestination;
			}
			// The apply pass reads the original frame as _SourceTex and the upsampled texture as
			// its main input, writing a full-size result.
			this.bloom.SetTexture("_SourceTex", source);
			RenderTexture result = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
			Graphics.Blit(currentSource, result, this.bloom, ApplyBloomPass);
			RenderTexture.ReleaseTemporary(currentSource);
			currentSource = result;
			Graphics.Blit(currentSource, destination, this.finalComp);
			// By this point every temporary texture from this frame has been released: the chain
			// textures in the up loop, textures[0] after the apply pass, and result after the
			// final blit.
			RenderTexture.ReleaseTemporary(currentSource);
		}
		else
		{
			// With iterations 0 the bloom material is never created and only finalComp runs.
			Graphics.Blit(source, destination, this.finalComp);
		}
	}

	public Shader bloomShader;

	public Material finalComp;

	[NonSerialized]
	public Material bloom;

	[Range(0f, 16f)]
	public int iterations;

	private const int BoxDownPass = 0;

	private const int BoxUpPass = 1;

	private const int ApplyBloomPass = 2;
}

/// <summary>
/// A rectangular room centred on its transform. Its properties derive bounds from width and height,
/// Start fits the edge collider to them, and EnterRoom sets up the camera, music and room-start
/// events.
/// </summary>
[RequireComponent(typeof(EdgeCollider2D))]
public class Room : MonoBehaviour
{
	/// <summary>
	/// The Clean bounds are the raw half-extents: with position (0, 0), width 30 and height 22 they
	/// span x -15..15 and y -11..11.
	/// </summary>
	public float CleanTop
	{
		get
		{
			return base.transform.position.y + this.height * 0.5f;
		}
	}

	public float CleanDown
	{
		get
		{
			return base.transform.position.y - this.height * 0.5f;
		}
	}

	public float CleanRight
	{
		get
		{
			return base.transform.position.x + this.width * 0.5f;
		}
	}

	public float CleanLeft
	{
		get
		{
			return base.transform.position.x - this.width * 0.5f;
		}
	}

	/// <summary>
	/// These bounds shrink each side by padX or padY: padX 1 and padY 2 give x -14..14 and y -9..9
	/// for that room. Start's edge collider and IsInsideRoom use them.
	/// </summary>
	public float Top
	{
		get
		{
			return base.transform.position.y + this.height * 0.5f - this.padY;
		}
	}

	public float Down
	{
		get
		{
			return base.transform.position.y - this.height * 0.5f + this.padY;
		}
	}

	public float Right
	{
		get
		{
			return base.transform.position.x + this.width * 0.5f - this.padX;
		}
	}

	public float Left
	{
		get
		{
			return base.transform.position.x - this.width * 0.5f + this.padX;
		}
	}

	public float CamTop
	{
		get
		{
			return base.transform.position.y + this.height * 0.5f;
		}
	}

	/// <summary>
	/// The camera rectangle is the unpadded room extended 4 units below its bottom edge only, so y
	/// -15..11 for that room.
	/// </summary>
	public float CamDown
	{
		get
		{
			return base.transform.position.y - this.height * 0.5f - 4f;
		}
	}

	public float CamRight
	{
		get
		{
			return base.transform.position.x + this.width * 0.5f;
		}
	}

	public float CamLeft
	{
		get
		{
			return base.transform.position.x - this.width * 0.5f;
		}
	}

	private TopDownMovement player
	{
		get
		{
			return CoreM.player;
		}
	}

	public void UpdateCameraBounds()
	{
		this.virtCam = base.GetComponentInChildren<CinemachineVirtualCamera>();
		PolygonCollider2D boundingShape = base.GetComponentInChildren<PolygonCollider2D>();
		// The polygon is moved to the world origin because the points below are world coordinates,
		// and any offset would shift the confiner. InvalidatePathCache makes the confiner rebuild
		// from the new shape.
		boundingShape.transform.position = Vector3.zero;
		CinemachineConfiner cinemachineConfiner = this.virtCam.GetComponent<CinemachineConfiner>();
		Vector2[] points = new Vector2[]
		{
			new Vector2(this.CamLeft, this.CamTop),
			new Vector2(this.CamRight, this.CamTop),
			new Vector2(this.CamRight, this.CamDown),
			new Vector2(this.CamLeft, this.CamDown)
		};
		boundingShape.points = points;
		cinemachineConfiner.m_BoundingShape2D = boundingShape;
		cinemachineConfiner.InvalidatePathCache();
	}

	private void Start()
	{
		base.tag = "room";
		base.gameObject.layer = LayerMask.NameToLayer("terrain");
		this.outerBoundsCollider = base.GetComponent<EdgeCollider2D>();
		// Five points, with the first one repeated, close the loop, because an edge collider does
		// not join its ends by itself.
		Vector2[] points = new Vector2[]
		{
			new Vector2(this.Left, this.Top),
			new Vector2(this.Right, this.Top),
			new Vector2(this.Right, this.Down),
			new Vector2(this.Left, this.Down),
			new Vector2(this.Left, this.Top)
		};
		this.outerBoundsCollider.points = points;
	}

	public void UpdateLighting()
	{
		CoreM.lighting.ResetLight();
		CoreM.lighting.ResetAmbient();
		CoreM.lighting.ApplyLighting();
		CoreM.lighting.ApplyAmbient();
	}

	public void EnterRoom()
	{
		base.gameObject.SetActive(true);
		// Camera setup runs only on the first entry, while virtCam is null; later entries keep the
		// follow target and bounds set then.
		if (this.virtCam == null)
		{
			this.virtCam = base.GetComponentInChildren<CinemachineVirtualCamera>();
			this.virtCam.Follow = CoreM.player.transform;
			this.UpdateCameraBounds();
		}
		// With no clip the music stops. A different clip changes track using musicFadeIn, the same
		// clip while stopped restarts with no fade, and the same clip already playing is left
		// alone.
		if (this.roomMusic == null)
		{
			CoreM.audioEngine.StopMusic();
		}
		else if (this.roomMusic != CoreM.audioEngine.musicPlayer.clip)
		{
			EventCreator.CreateChangeMusicEvent(this.musicFadeIn, this.roomMusic, null);
		}
		else if (!CoreM.audioEngine.MusicIsPlaying)
		{
			EventCreator.CreateChangeMusicEvent(0f, this.roomMusic, null);
		}
		// onEnterRoom runs before the roomStartSource chain.
		this.onEnterRoom.Invoke();
		if (this.roomStartSource != null)
		{
			PlayComp.ExecuteChain(this.roomStartSource, null);
		}
	}

	public void UpdateFormat()
	{
		Vector3 position = base.transform.position;
		// Position is snapped with MiddleFloor and the size is clamped to 30..90 by 22..90. A room
		// at (10.7, -3.2) moves to (10.5, -3.5) and is named Room_10.5_-3.5.
		position.x = this.MiddleFloor(position.x);
		position.y = this.MiddleFloor(position.y);
		this.width = Mathf.Clamp(this.width, 30, 90);
		this.height = Mathf.Clamp(this.height, 22, 90);
		base.transform.position = position;
		this.roomId = string.Format("Room_{0}_{1}", position.x, position.y);
		base.name = this.roomId;
	}

	/// <summary>
	/// The comparisons are strict against the padded bounds, so a point exactly on a padded edge
	/// counts as outside.
	/// </summary>
	public bool IsInsideRoom(float x, float y)
	{
		return x < this.Right && x > this.Left && y < this.Top && y > this.Down;
	}

	/// <summary>
	/// Rounds down to a whole or half unit: a fraction below 0.49 drops to the integer, otherwise
	/// to the integer plus 0.5. So 3.3 gives 3, both 3.49 and 3.7 give 3.5, and -2.3 gives -2.5
	/// because Floor(-2.3) is -3.
	/// </summary>
	public float MiddleFloor(float value)
	{
		if (value - Mathf.Floor(value) < 0.49f)
		{
			return Mathf.Floor(value);
		}
		return Mathf.Floor(value) + 0.5f;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		// The gizmo always outlines the 30 by 22 minimum size, not width and height, and draws a
		// second outline 0.01 larger.
		Gizmos.DrawWireCube(base.transform.position, new Vector3(30f, 22f, 0f));
		Gizmos.DrawWireCube(base.transform.position, new Vector3(30.01f, 22.01f, 0f));
	}

	public int width;

	public int height;

	public int padX;

	public int padY;

	public Color ambientC;

	public UnityEvent onEnterRoom;

	public GameObject roomStartSource;

	public AudioClip roomMusic;

	public float musicFadeIn = 0.09f;

	[Header("Exits")]
	public string northExit;

	public string southExit;

	public string westExit;

	public string eastExit;

	private string roomId;

	private CinemachineVirtualCamera virtCam;

	private EdgeCollider2D outerBoundsCollider;
}

/// <summary>
/// Holds the active Room and the room database, and registers itself on CoreM in Awake so other
/// components can use it from Start onward.
/// </summary>
public class RoomManager : MonoBehaviour
{
	public TopDownMovement player
	{
		get
		{
			return CoreM.player;
		}
	}

	private void Awake()
	{
		CoreM.roomManager = this;
	}

	private void Start()
	{
		Debug.Log(this.roomdb.rooms.Count);
	}

	public void FindRoom()
	{
		// Enters the first active Room found; if there is none, currentRoom is null and the call
		// throws.
		this.currentRoom = UnityEngine.Object.FindObjectOfType<Room>();
		this.currentRoom.EnterRoom();
	}

	public bool InRoom(float x, float y)
	{
		return this.currentRoom.IsInsideRoom(x, y);
	}

	public void EndGame()
	{
		SceneManager.LoadScene("Outro");
	}

	public DbRoomContainer GetDbRoomContainer(string _name)
	{
		return this.roomdb.GetRoom(_name);
	}

	public Room currentRoom;

	public RoomDb roomdb;
}

/// <summary>
/// Saves and restores SaveData as indented JSON, in PlayerPrefs under SAVED when usePrefs is on and
/// otherwise in a file under persistentDataPath.
/// </summary>
public class SaveSystem : MonoBehaviour
{
	private void Awake()
	{
		// runtimeData exists from Awake, so local books can register before any load.
		this.runtimeData = new SaveData();
		CoreM.saveSystem = this;
		this.dataPath = Path.Combine(Application.persistentDataPath, GAMESAVEPATH);
	}

	[ContextMenu("DELETE SAVE")]
	public void DELETESAVE()
	{
		// Clears both stores whatever usePrefs is set to; File.Delete does nothing when the file
		// is absent.
		PlayerPrefs.DeleteKey("SAVED");
		this.dataPath = Path.Combine(Application.persistentDataPath, GAMESAVEPATH);
		File.Delete(this.dataPath);
	}

	public void RegisterLocalBook(LocalBook localBook)
	{
		if (this.runtimeData != null)
		{
			this.runtimeData.bookContainer.PutBook(localBook);
		}
	}

	public void LoadGame()
	{
		string text = string.Empty;
		// usePrefs must match the setting that was active during SaveGame, or the read misses the
		// data; a missing file makes File.OpenText throw.
		if (this.usePrefs)
		{
			text = PlayerPrefs.GetString("SAVED");
		}
		else
		{
			using (StreamReader streamReader = File.OpenText(this.dataPath))
			{
				text = streamReader.ReadToEnd();
			}
		}
		this.runtimeData = JsonUtility.FromJson<SaveData>(text);
		// JsonUtility does not serialize dictionaries, so the lookup dictionary is rebuilt from
		// the saved list, and a duplicate accessKey makes that rebuild throw.
		this.runtimeData.bookContainer.ConvertToDict();
		CoreM.player.transform.position = new Vector3(this.runtimeData.playerx, this.runtimeData.playery);
	}

	public bool HasLoad()
	{
		// Only the store selected by usePrefs is checked.
		if (this.usePrefs)
		{
			return PlayerPrefs.HasKey("SAVED");
		}
		return File.Exists(this.dataPath);
	}

	public void SaveGame()
	{
		// Inventory, player position and active map are copied into runtimeData, and the book
		// dictionary is flattened into its list before serializing.
		this.runtimeData.keyIntegerCollection = KeyIntegerCollection.GetKeyIntegerCollection(CoreM.keyItemInv.inventory);
		this.runtimeData.ConvertToList();
		this.runtimeData.playerx = CoreM.player.transform.position.x;
		this.runtimeData.playery = CoreM.player.transform.position.y;
		this.runtimeData.roomId = CoreM.mainSystem.activeMap;
		string text = JsonUtility.ToJson(this.runtimeData, true);
		Debug.Log(text);
		if (this.usePrefs)
		{
			PlayerPrefs.SetString("SAVED", text);
		}
		else
		{
			using (StreamWriter streamWriter = File.CreateText(this.dataPath))
			{
				streamWriter.Write(text);
			}
		}
	}

	private void Update()
	{
	}

	public const string GAMESAVEPATH = "15654689GameSAVE000.txt";

	public SaveData runtimeData;

	public bool usePrefs;

	private string dataPath;
}

[Serializable]
public class SaveData
{
	public SaveData()
	{
		this.bookContainer = new BookContainer();
	}

	public void ConvertToList()
	{
		this.bookContainer.ConvertToList();
	}

	public string roomId;

	public KeyIntegerCollection keyIntegerCollection;

	public BookContainer bookContainer;

	public float playerx = 4.3f;

	public float playery = 3.7f;
}

/// <summary>
/// BookBox records keyed by accessKey. dict is the live store used by every lookup and update, and
/// bookBox is the list form for JSON, kept in step only by ConvertToList and ConvertToDict.
/// </summary>
[Serializable]
public class BookContainer
{
	public BookContainer()
	{
		this.bookBox = new List<BookBox>();
		this.dict = new Dictionary<string, BookBox>();
	}

	public void ConvertToDict()
	{
		this.dict = new Dictionary<string, BookBox>();
		for (int i = 0; i < this.bookBox.Count; i++)
		{
			this.dict.Add(this.bookBox[i].accessKey, this.bookBox[i]);
		}
	}

	/// <summary>
	/// Rebuilds the list from dict in the dictionary's enumeration order.
	/// </summary>
	public void ConvertToList()
	{
		this.bookBox = new List<BookBox>();
		foreach (KeyValuePair<string, BookBox> keyValuePair in this.dict)
		{
			this.bookBox.Add(keyValuePair.Value);
		}
	}

	public bool HasBook(string _accessKey)
	{
		return this.dict.ContainsKey(_accessKey);
	}

	public bool GetBookBox(string _accessKey, out BookBox bookBox)
	{
		bookBox = null;
		if (this.dict.ContainsKey(_accessKey))
		{
			bookBox = this.dict[_accessKey];
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false when the key is missing; otherwise BookLogical decides the match.
	/// </summary>
	public bool MatchWithLogical(string _access, BookLogical bl)
	{
		BookBox bb;
		return this.GetBookBox(_access, out bb) && bl.MatchBooleansBox(bb);
	}

	public bool MatchesFirstInteger(string _access, int expected)
	{
		BookBox bookBox;
		return this.GetBookBox(_access, out bookBox) && expected == bookBox.integer_1;
	}

	public bool MatchesSecondInteger(string _access, int expected)
	{
		BookBox bookBox;
		return this.GetBookBox(_access, out bookBox) && expected == bookBox.integer_2;
	}

	/// <summary>
	/// Each flag copies one group of fields: four booleans, two integers or two strings. On an
	/// existing entry a false flag keeps the old values, and on a new entry it leaves the defaults
	/// false, 0 and null.
	/// </summary>
	public void UpdateLocalBook(string bookid, BookLogical bookLogics, bool doBools = true, bool doInteger = true, bool doString = true)
	{
		if (this.dict.ContainsKey(bookid))
		{
			if (doBools)
			{
				this.dict[bookid].boolean_A = bookLogics.boolean_A;
				this.dict[bookid].boolean_B = bookLogics.boolean_B;
				this.dict[bookid].boolean_C = bookLogics.boolean_C;
				this.dict[bookid].boolean_D = bookLogics.boolean_D;
			}
			if (doInteger)
			{
				this.dict[bookid].integer_1 = bookLogics.integer_1;
				this.dict[bookid].integer_2 = bookLogics.integer_2;
			}
			if (doString)
			{
				this.dict[bookid].string_1 = bookLogics.string_1;
				this.dict[bookid].string_2 = bookLogics.string_2;
			}
		}
		else
		{
			BookBox bookBox = new BookBox();
			bookBox.accessKey = bookid;
			if (doBools)
			{
				bookBox.boolean_A = bookLogics.boolean_A;
				bookBox.boolean_B = bookLogics.boolean_B;
				bookBox.boolean_C = bookLogics.boolean_C;
				bookBox.boolean_D = bookLogics.boolean_D;
			}
			if (doInteger)
			{
				bookBox.integer_1 = bookLogics.integer_1;
				bookBox.integer_2 = bookLogics.integer_2;
			}
			if (doString)
			{
				bookBox.string_1 = bookLogics.string_1;
				bookBox.string_2 = bookLogics.string_2;
			}
			this.dict.Add(bookBox.accessKey, bookBox);
		}
	}

	/// <summary>
	/// Keyed by localBook.name, and all eight fields are always copied, so two LocalBooks with the
	/// same name share one entry.
	/// </summary>
	public void PutBook(LocalBook localBook)
	{
		if (this.dict.ContainsKey(localBook.name))
		{
			this.dict[localBook.name].boolean_A = localBook.boolean_A;
			this.dict[localBook.name].boolean_B = localBook.boolean_B;
			this.dict[localBook.name].boolean_C = localBook.boolean_C;
			this.dict[localBook.name].boolean_D = localBook.boolean_D;
			this.dict[localBook.name].integer_1 = localBook.integer_1;
			this.dict[localBook.name].integer_2 = localBook.integer_2;
			this.dict[localBook.name].string_1 = localBook.string_1;
			this.dict[localBook.name].string_2 = localBook.string_2;
			return;
		}
		BookBox bookBox = new BookBox();
		bookBox.accessKey = localBook.name;
		bookBox.boolean_A = localBook.boolean_A;
		bookBox.boolean_B = localBook.boolean_B;
		bookBox.boolean_C = localBook.boolean_C;
		bookBox.boolean_D = localBook.boolean_D;
		bookBox.integer_1 = localBook.integer_1;
		bookBox.integer_2 = localBook.integer_2;
		bookBox.string_1 = localBook.string_1;
		bookBox.string_2 = localBook.string_2;
		this.dict.Add(bookBox.accessKey, bookBox);
	}

	public List<BookBox> bookBox;

	public Dictionary<string, BookBox> dict;
}

[Serializable]
public class BookBox
{
	public string accessKey;

	public bool boolean_A;

	public bool boolean_B;

	public bool boolean_C;

	public bool boolean_D;

	public int integer_1;

	public int integer_2;

	public string string_1;

	public string string_2;
}
