using UnityEngine;

/// <summary>
/// One touch from press to release, in screen pixels.
/// </summary>
public class Swipe
{
    public Vector3 _StartPosition;
    public Vector3 _CurrentPosition;
    public Vector3 _EndPosition;
}
