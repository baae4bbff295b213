/*
 * Base class for hub menus. UIHubControl calls these no-op hooks and shows each menu's GetInfo
 * text as its entry label.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour
{
    public UIHubControl uiHudControl;
    public CoreInput.VirtualInput menuInput { get { return CoreM.coreInput.menusInput; } }

    public virtual void UpdateInput() { }
    public virtual void Close() { }
    public virtual void Open() { }
    public virtual string GetInfo() { return string.Empty; }
}
