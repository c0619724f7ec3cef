using UnityEngine;

/// <summary>
/// Angles are in degrees, counter-clockwise from the +x axis, on the XY play plane.
/// </summary>
public static class Calculator
{
    public static Vector3 Vector2To3(Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }

    /// <summary>
    /// A vector of length force pointing at angle: 90 degrees with force 2 gives (0, 2).
    /// </summary>
    public static Vector2 Vector2XYForce(float angle, float force)
    {
        float radian = angle * Mathf.Deg2Rad;

        return new Vector2(Mathf.Cos(radian) * force, Mathf.Sin(radian) * force);
    }

    /// <summary>
    /// The angle of the vector's XY part, from -180 to 180: (0, -1) gives -90.
    /// </summary>
    public static float XYMeter2Angle(Vector3 vector)
    {
        return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Screen height over width: 1.5 for a 1280 x 1920 screen.
    /// </summary>
    public static float GetScreenHeightRatio()
    {
        return (float)Screen.height / Screen.width;
    }
}
