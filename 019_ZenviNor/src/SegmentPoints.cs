using System.Numerics;

/// <summary>
/// Start and end points of a segment.
/// </summary>
internal struct SegmentPoints
{
    internal Vector3 Start;
    internal Vector3 End;

    internal SegmentPoints(Vector3 start, Vector3 end)
    {
        Start = start;
        End = end;
    }
}
