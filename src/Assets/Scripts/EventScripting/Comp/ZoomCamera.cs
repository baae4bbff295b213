/*
 * Defers ZoomCameraAmount through CreateCallEvent. That method picks a main-system zoom from
 * zoomDepth and sets the secondary virtual camera's priority.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ZoomCamera : PlayComp
{

    public int zoomDepth;
    public CinemachineVirtualCamera secondaryCamera;
    public int secondPriority;

    public ZoomCamera()
    {

    }

    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateCallEvent(ZoomCameraAmount);
    }

    public void ZoomCameraAmount()
    {
        // A value of 1 calls ZoomX1_5, 2 calls ZoomX2, and 0 resets the zoom. Any other value
        // leaves the zoom as it is but still sets the priority.
        if(zoomDepth == 1)
        {
            CoreM.mainSystem.ZoomX1_5();
        }
        else if(zoomDepth == 2)
        {
            CoreM.mainSystem.ZoomX2();
        }
        else if(zoomDepth == 0)
        {
            CoreM.mainSystem.ResetZoom();
        }
        secondaryCamera.m_Priority = secondPriority;
    }

}
