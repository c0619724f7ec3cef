/*
 * Positions one orthographic camera for the stage. The base CameraController calls these
 * overrides, and the Set methods only store values. UpdateCameras moves the camera to the stored
 * center plus a tilt offset that lasts a single frame. SetStageWidth sets the view size from the
 * stage width scaled by Calculator.GetScreenHeightRatio.
 */
using UnityEngine;

public class CameraController_Imp : CameraController
{
    // External _CONTENTS
    public Camera _mainCamera;
    public float _camWidth;
    public Vector3 _cameraPosition;
    private Vector3 _tiltPosition;
    // Method
    public void SetStageWidth(float stageWidth)
    {
        // Initialize
        _camWidth = stageWidth;
        // orthographicSize is half the visible height, hence the 0.5 factor; a width of 10 with a
        // ratio of 1.5 gives a size of 7.5.
        _mainCamera.orthographicSize = 0.5f * stageWidth * Calculator.GetScreenHeightRatio();
    }
    public void SetCenterPosition(Vector3 center)
    {
        // Set
        _cameraPosition = center;
        // z is forced to -10 whatever center is passed, so the camera stays behind the z = 0
        // plane.
        _cameraPosition.z = -10.0f;
    }
    // OVERRIDE
    protected override void Initialize_Cameras()
    {
        // Render Camera
        _mainCamera.backgroundColor = ColorSet._Color_Background;
        _mainCamera.farClipPlane = 1000.0f;
    }
    protected override void Reset_Cameras()
    {
        // Render Camera
        _cameraPosition = Vector3.back * 10.0f;
        _mainCamera.targetTexture = null;
    }
    protected override void SetRenderTexture(RenderTexture rt)
    {
        _mainCamera.targetTexture = rt;
    }
    protected override void SetTilt(Vector3 tiltPosition)
    {
        _tiltPosition = tiltPosition;
    }
    protected override void UpdateCameras()
    {
        // Camera Position
        _mainCamera.transform.localPosition = _cameraPosition + _tiltPosition;
        // The tilt is cleared after each use, so SetTilt must be called every frame to keep the
        // offset; otherwise the camera returns to _cameraPosition.
        _tiltPosition = Vector3.zero;
    }
}
