/// <summary>
/// Holds two Vector3 points as mutable start and end fields.
/// </summary>
internal struct LineSegment3D
{
    internal System.Numerics.Vector3 Start;
    
    internal System.Numerics.Vector3 End;
    
    internal LineSegment3D(System.Numerics.Vector3 start, System.Numerics.Vector3 end)
    {
        Start = start;
        End = end;
    }
}
