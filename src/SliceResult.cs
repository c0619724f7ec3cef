using UnityEngine;

/// <summary>
/// What a cut leaves: the corner the slicer starts from next, and the triangle that was cut off.
/// </summary>
public class SliceResult
{
    public Point _NewStartPoint;
    public Triangle _Triangle;
}
