// Stand-in for the packages the scripts use beside the engine: TextMeshPro's texts, Cinemachine's
// virtual camera and confiner, and InControl's input device (one with nothing pressed). State only.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineVirtualCamera : Behaviour
    {
        public int m_Priority = 10;
        public Transform Follow { get; set; }
    }

    public class CinemachineConfiner : Behaviour
    {
        public Collider2D m_BoundingShape2D;
        /// <summary>
        /// Does nothing here; Cinemachine's version drops the confiner's cached bounding-shape data
        /// so it is rebuilt.
        /// </summary>
        public void InvalidatePathCache() { }
    }
}

namespace InControl
{
    public class InputControl
    {
        public bool IsPressed { get; internal set; }
        public bool WasPressed { get; internal set; }
        public static implicit operator bool(InputControl control) => control.IsPressed;
    }

    public class InputDevice
    {
        public InputControl LeftStickUp { get; } = new InputControl();
        public InputControl LeftStickDown { get; } = new InputControl();
        public InputControl LeftStickLeft { get; } = new InputControl();
        public InputControl LeftStickRight { get; } = new InputControl();
        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action2 { get; } = new InputControl();
        public InputControl Action3 { get; } = new InputControl();
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; } = new InputDevice();
    }
}
