/// <summary>
/// Holds an annotation's place in a tree (its own index, its parent's index and its depth), a
/// bounding rectangle and a text label in plain fields with get/set pairs. The boolean and the byte
/// are not stored here; they go through inherited base-class calls.
/// </summary>
internal sealed class AnnotationStyle : ShapeBase3
{
    private int index;

    private int parentIndex;

    private int depth;

    private ZenviNor.RectangleF bounds;

    private string label;

    /// <summary>
    /// GetFlag and SetFlag both pass index 15 to the base calls, so the two must keep using the
    /// same index.
    /// </summary>
    public bool GetFlag()
    {
        return ayyn(15);
    }

    public void SetFlag(bool value)
    {
        ayyp(15, value);
    }

    public byte GetByte()
    {
        return ayyo();
    }

    public void SetByte(byte value)
    {
        ayyq(value);
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public int GetParentIndex()
    {
        return parentIndex;
    }

    public void SetParentIndex(int value)
    {
        parentIndex = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public ZenviNor.RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.RectangleF value)
    {
        bounds = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
