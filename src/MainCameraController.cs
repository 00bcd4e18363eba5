/*
 * Turns off the main camera and its orbit control while any dialog is open. Open dialogs are
 * tracked in a list, so the camera returns only after the last one reports closing.
 */
using UnityEngine;
using System.Collections.Generic;
#pragma warning disable 649
public class MainCameraController : MonoBehaviour 
{
    public static MainCameraController ins;
	public Camera camera;
    public bl_CameraOrbit cameraOrbit;
    public List<BaseDialog> openedDialogs;
    void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
    }
    /// <summary>
    /// Removing a dialog that was never added does nothing. The camera is re-enabled only when no
    /// dialogs remain.
    /// </summary>
    public void EnableCamera(BaseDialog dialog)
    {
        if (camera == null || cameraOrbit == null)
            return;
        if (openedDialogs.Contains(dialog))
        {
            openedDialogs.Remove(dialog);
        }
        if (openedDialogs.Count == 0)
        {
            camera.enabled = true;
            cameraOrbit.enabled = true;
        }
       
    }
    public void DisableCamera(BaseDialog dialog)
    {
        if (camera == null || cameraOrbit == null)
            return;
        // The Contains check keeps each dialog in the list once, so one EnableCamera call is
        // enough to release it.
        if (!openedDialogs.Contains(dialog))
        {
            openedDialogs.Add(dialog);
        }
        camera.enabled = false;
        cameraOrbit.enabled = false;
    }
}
