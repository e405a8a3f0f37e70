/// <summary>
/// A plain value holding a segment kind and four 2D points; the constructor copies each argument
/// into the field of the same name.
/// </summary>
internal struct EntityRecord6
{
    public SegmentKind3 Kind;
    public Point2D4 First;
    public Point2D4 Second;
    public Point2D4 Third;
    public Point2D4 Fourth;
    public EntityRecord6(SegmentKind3 kind, Point2D4 first, Point2D4 second, Point2D4 third, Point2D4 fourth)
    {
        Kind = kind;
        First = first;
        Fourth = fourth;
        Second = second;
        Third = third;
    }
}
