using UnityEngine;

/// <summary>
/// Holds the two easing curves set in the Inspector, both rising from 0 to 1 over 0 to 1, and
/// hands them out as statics.
/// </summary>
public class CurveHolder : MonoBehaviour
{
    // For Inspector
    public AnimationCurve _curve_AcceleratedRising;
    public AnimationCurve _curve_DeAcceleratedRising;

    // For use
    public static AnimationCurve _AcceleratedRising;
    public static AnimationCurve _DeAcceleratedRising;

    /// <summary>
    /// Needs a CurveHolder in the scene.
    /// </summary>
    public static void Initialize()
    {
        CurveHolder holder = FindObjectOfType<CurveHolder>();

        // Ease-in: slow start, fast end.
        _AcceleratedRising = holder._curve_AcceleratedRising;
        // Ease-out: fast start, slow end.
        _DeAcceleratedRising = holder._curve_DeAcceleratedRising;
    }
}
