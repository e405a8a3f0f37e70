/// <summary>
/// Stores a rectangle as left, top, width and height, but reads and writes it as left, top, right
/// and bottom. ReadData turns right and bottom into sizes by subtraction and WriteData adds them
/// back, so left 10 and right 50 read in as width 40 and are written out as 50 again.
/// </summary>
internal sealed class ShapeBounds2 : RecordBase4
{
    private int theLeft;
    private int theTop;
    private int theWidth;
    private int theHeight;

    internal ShapeBounds2() : base(NodeKind4.ChildAnchor, 0)
    {
    }

    protected override void ReadData(System.IO.BinaryReader br)
    {
        theLeft = br.ReadInt32();
        theTop = br.ReadInt32();
        int right = br.ReadInt32();
        SetWidth(right - theLeft);
        int bottom = br.ReadInt32();
        SetHeight(bottom - theTop);
    }

    protected override void WriteData(RecordWriter writer)
    {
        writer.WriteInt32(theLeft);
        writer.WriteInt32(theTop);
        writer.WriteInt32(theLeft + theWidth);
        writer.WriteInt32(theTop + theHeight);
    }

    internal int GetLeft()
    {
        return theLeft;
    }

    internal void SetLeft(int value)
    {
        theLeft = value;
    }

    internal int GetTop()
    {
        return theTop;
    }

    internal void SetTop(int value)
    {
        theTop = value;
    }

    internal int GetWidth()
    {
        return theWidth;
    }

    internal void SetWidth(int value)
    {
        theWidth = value;
    }

    internal int GetHeight()
    {
        return theHeight;
    }

    internal void SetHeight(int value)
    {
        theHeight = value;
    }
}
