/// <summary>
/// Bundles a header ObjectTable with four SegmentInfo lists, all created in the constructor. The
/// getters have no matching setters, so callers fill and read these same instances rather than
/// replacing them.
/// </summary>
internal sealed class ShapeBuffers
{
    SegmentInfo points;
    SegmentInfo colors;
    SegmentInfo tags;
    SegmentInfo names;
    ObjectTable header;

    public ShapeBuffers()
    {
        header = new ObjectTable();
        points = new SegmentInfo();
        colors = new SegmentInfo();
        tags = new SegmentInfo();
        names = new SegmentInfo();
    }

    public ObjectTable GetHeader() { return header; }

    public SegmentInfo GetPointList() { return points; }
    public SegmentInfo GetColorList() { return colors; }
    public SegmentInfo GetTagList() { return tags; }
    public SegmentInfo GetNameList() { return names; }
}
