/*
 * Switches the scene camera between orbit, vehicle follow, hood view and a clap-camera dance mode
 * by enabling one controller and disabling the others. Pressing C advances freerideCameraState and
 * applies it. In HOOD state, Update copies the hood target's pose onto the camera every frame.
 * Awake loads the far clip distance from settings, first writing 600 when the stored value is 0.
 */
using UnityEngine;
using EVP;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
#pragma warning disable 649
public class MainCameraManager : MonoBehaviour 
{
    public VehicleCameraController followCam;
    public bl_CameraOrbit cameraOrbit;
    public ClapCamera clapCamera;

    public Transform CameraTarget;
	public static MainCameraManager ins;
	public Camera cam;
    public FreeRideCameraState freerideCameraState = FreeRideCameraState.FOLLOW;
	void Awake()
	{
		if (ins == null) {
			ins = this;
		} else {
			Destroy(this.gameObject);
		}
        cam = GetComponent<Camera>();
        if(AssistantLocator.Get<ISettingsAssistant>().CamFarDistanse == 0)
        {
            AssistantLocator.Get<ISettingsAssistant>().CamFarDistanse = 600;
        }
        cam.farClipPlane = AssistantLocator.Get<ISettingsAssistant>().CamFarDistanse;
    }
    

	public void Update() 
    {
        if (CrossPlatformInputManager.GetButtonUp(KeyCode.C.ToString()) || Input.GetKeyUp(KeyCode.C))
        {
            // Incrementing can reach COUNT, which ChangeCamState wraps back to ORBIT.
            freerideCameraState ++;
            ChangeCamState();
        }
        // Hood view has no controller component, so the camera is pinned to the target's position
        // and rotation here instead.
        if(freerideCameraState == FreeRideCameraState.HOOD && CameraTarget != null)
        {
            transform.position = CameraTarget.transform.position;
            transform.rotation = CameraTarget.transform.rotation;
        }
	}

    /// <summary>
    /// Leaves every controller off, so only Update's HOOD branch moves the camera afterwards.
    /// </summary>
    public void EnableCamFollowTarget(Transform target)
    {
        DisableAllCams();
        CameraTarget = target;
    }

    public void ChangeCamState()
    {
        switch (freerideCameraState)
        {
            case FreeRideCameraState.ORBIT:
                EnableOrbitCam();
                break;
            case FreeRideCameraState.FOLLOW:
                EnableVehicleCamera();
                break;
            case FreeRideCameraState.HOOD:
                EnableCamFollowTarget(CarManager.ins.lastSpawnedCar.camHoodView);
                break;
            default:
                break;
        }
        // When the increment lands on COUNT, no case matches. The state is reset to ORBIT and the
        // recursive call applies it, so pressing C cycles around.
        if(freerideCameraState == FreeRideCameraState.COUNT)
        {
            freerideCameraState = FreeRideCameraState.ORBIT;
            ChangeCamState();
        }
    }
    public void EnableOrbitCam()
    {
        // Falls back to the last spawned car only when no target has been set yet.
        if (CameraTarget == null)
        {
            CameraTarget = CarManager.ins.lastSpawnedCar.transform;
 

        }
        DisableAllCams();
        cameraOrbit.enabled = true;
        
    }


    public void DisableAllCams()
    {
        followCam.enabled = false;
        cameraOrbit.enabled = false;
        clapCamera.enabled = false;
    }

    internal void EnableDanceMode(LocationParams locationParams)
    {
        DisableAllCams();
        clapCamera.enabled = true;
        clapCamera.Play(locationParams);
    }
    internal void EnableStaticCamera(Transform camPos)
    {
        DisableAllCams();
        transform.position = camPos.position;
        transform.rotation = camPos.rotation;
    }
    public void EnableVehicleCamera()
    {
        
        DisableAllCams();
        followCam.enabled = true;
        // Follows whatever CameraTarget currently holds, as set earlier by EnableCamFollowTarget
        // or EnableOrbitCam.
        followCam.target = CameraTarget;
        followCam.mode = VehicleCameraController.Mode.SmoothFollow;
    }
}
