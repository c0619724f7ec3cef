using System;
using UnityEngine;

/// <summary>
/// Shakes and greys the view. The derived class owns the cameras; UpdateCameras applies its state
/// once every frame, after the game has moved.
/// </summary>
public abstract class CameraController : MonoBehaviour
{
    private RenderTexture _renderTexture;

    /// <summary>
    /// 0 shows colour, 1 shows grey. While it is above 0 the camera renders into a texture that the
    /// grey pass reads.
    /// </summary>
    public float _GrayScale { get; private set; }

    public void Initialize()
    {
        Initialize_Cameras();
    }

    /// <summary>
    /// Stops any shake or grey that is still running and renders in colour again.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        _GrayScale = 0f;

        Reset_Cameras();
    }

    /// <summary>
    /// Each frame the view is pushed a random way by a power that goes from startPower to endPower
    /// over duration seconds.
    /// </summary>
    public void Tilt(float startPower, float endPower, float duration, Action endCallback)
    {
        StartCoroutine(CoroutineUtil.TimeThread(duration, ratio => {
            float power = Mathf.Lerp(startPower, endPower, ratio);
            SetTilt(Calculator.Vector2To3(Calculator.Vector2XYForce(UnityEngine.Random.value * 360f, power)));
        }, endCallback));
    }

    /// <summary>
    /// Goes from one grey amount to the other over duration seconds, then calls endCallback. Ending
    /// at 0 renders straight to the screen again.
    /// </summary>
    public void SetGrayScale(float from, float to, float duration, Action endCallback)
    {
        if (_renderTexture == null)
        {
            _renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        }

        SetRenderTexture(_renderTexture);
        _GrayScale = from;

        StartCoroutine(CoroutineUtil.TimeThread(duration, ratio => {
            _GrayScale = Mathf.Lerp(from, to, ratio);
        }, () => {
            _GrayScale = to;
            if (to <= 0f)
            {
                SetRenderTexture(null);
            }
            if (endCallback != null)
            {
                endCallback();
            }
        }));
    }

    private void LateUpdate()
    {
        UpdateCameras();
    }

    protected abstract void Initialize_Cameras();
    protected abstract void Reset_Cameras();
    protected abstract void SetRenderTexture(RenderTexture rt);
    protected abstract void SetTilt(Vector3 tiltPosition);
    protected abstract void UpdateCameras();
}
