/*
 * Polls keyboard and InControl gamepad input every frame into three separate input states:
 * top-down movement, menus and messages. SwitchTopDown, SwithcMenu and SwithcMessage each turn
 * exactly one of them on, and AllOff turns all of them off. Each frame, a state that isn't running
 * is zeroed, so code that reads the wrong context sees no presses. Awake registers the component
 * as CoreM.coreInput and starts in top-down mode.
 */
using UnityEngine;
using InControl;

public class CoreInput : MonoBehaviour
{
	[HideInInspector] public VirtualInput topDownInput;
	[HideInInspector] public VirtualInput menusInput;
	[HideInInspector] public VirtualInput messageInput;

	void Awake ()
	{
		CoreM.coreInput = this;

        topDownInput = new VirtualInput();
        menusInput = new VirtualInput();
        messageInput = new VirtualInput();

		SwitchTopDown();

	}
	
	void Update ()
    {
		this.topDownInput.Update();
		this.menusInput.Update();
		this.messageInput.Update ();
	}

	public void SwitchTopDown()
	{
		this.messageInput.isRunning = false;
		this.topDownInput.isRunning = true;
		this.menusInput.isRunning = false;
	}

	public void SwithcMenu()
	{
		this.messageInput.isRunning = false;
		this.topDownInput.isRunning = false;
		this.menusInput.isRunning = true;
	}

	public void SwithcMessage()
	{
		this.messageInput.isRunning = true;
		this.topDownInput.isRunning = false;
		this.menusInput.isRunning = false;
	}
	 
	public void AllOff()
	{
		this.messageInput.isRunning = false;
		this.topDownInput.isRunning = false;
		this.menusInput.isRunning = false;
	}

	/// <summary>
	/// One input context. The ispressed fields mean held this frame; the just fields are true only
	/// on the frame a key or stick direction goes down.
	/// </summary>
	public class VirtualInput
    {
		public bool up_key_ispressed;
		public bool down_key_ispressed;
		public bool left_key_ispressed;
		public bool right_key_ispressed;
		public bool up_key_just;
		public bool down_key_just;
		public bool left_key_just;
		public bool right_key_just;
		public bool interact_key_just;
		public bool menu_key_just;
		public bool action_key_just;
        
        public bool isRunning;

		public void Update()
		{
			if(this.isRunning)
			{
				this.CheckInput();
			}
			else
			{
				this.NoInput();
			}
		}

		private void CheckInput()
		{
			InputDevice device = InputManager.ActiveDevice;

			// A direction counts as held if its arrow key is down or the left stick points that
			// way; the stick control is read through its bool conversion.
			up_key_ispressed = Input.GetKey(KeyCode.UpArrow) || device.LeftStickUp;
			down_key_ispressed = Input.GetKey(KeyCode.DownArrow) || device.LeftStickDown;
			left_key_ispressed = Input.GetKey(KeyCode.LeftArrow) || device.LeftStickLeft;
			right_key_ispressed = Input.GetKey(KeyCode.RightArrow) || device.LeftStickRight;

			up_key_just = Input.GetKeyDown(KeyCode.UpArrow) || device.LeftStickUp.WasPressed;
			down_key_just = Input.GetKeyDown(KeyCode.DownArrow) || device.LeftStickDown.WasPressed;
			left_key_just = Input.GetKeyDown(KeyCode.LeftArrow) || device.LeftStickLeft.WasPressed;
			right_key_just = Input.GetKeyDown(KeyCode.RightArrow) || device.LeftStickRight.WasPressed;

			// Action maps to X or the second gamepad action button, interact to Z or the first,
			// and menu to C or the third.
			action_key_just = Input.GetKeyDown(KeyCode.X) || device.Action2.WasPressed;
			interact_key_just = Input.GetKeyDown(KeyCode.Z) || device.Action1.WasPressed;
			menu_key_just = Input.GetKeyDown(KeyCode.C) || device.Action3.WasPressed;

		}

		private void NoInput()
		{
			up_key_ispressed = false;
			down_key_ispressed = false;
			left_key_ispressed = false;
			right_key_ispressed = false;
			up_key_just = false;
			down_key_just = false;
			left_key_just = false;
			right_key_just = false;
			action_key_just = false;
			interact_key_just = false;
			menu_key_just = false;
		}
	}

}
