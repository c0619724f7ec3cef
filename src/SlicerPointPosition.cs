/// <summary>
/// Which corner of the field the slicer waits on.
/// </summary>
public enum SlicerPointPosition
{
    RIGHT,
    TOP,
    LEFT,
    BOTTOM
}
