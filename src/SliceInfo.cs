using UnityEngine;

/// <summary>
/// The wall a shot from the slicer's corner reaches, and where it reaches it. _TargetWall stays
/// null when no wall lies in that direction.
/// </summary>
public class SliceInfo
{
    public Wall _TargetWall;
    public Vector3 _ContactPoint;
}
