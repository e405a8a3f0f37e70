/// <summary>
/// Read-only view over a LayoutBox plus a separate scale factor. The box is either passed in or
/// built from size, margin and alignment. Every accessor except ReadScale forwards to one box
/// method.
/// </summary>
internal sealed class LineWrapper
{
    private LayoutBox box;

    private float scale;

    public LineWrapper(LayoutBox box, float scale)
    {
        this.box = box;
        this.scale = scale;
    }

    public LineWrapper(float size, float scale, FloatRect margin, byte alignment)
    {
        box = new LayoutBox(size, margin, alignment);
        this.scale = scale;
    }

    public float ReadStartValue()
    {
        return box.GetSize();
    }

    public float ReadScale()
    {
        return scale;
    }

    public FloatRect ReadMargin()
    {
        return box.GetMargin();
    }

    public float ReadEndValue()
    {
        return box.GetLeadingInset();
    }

    public float ReadOffset()
    {
        return box.GetInnerSize();
    }

    /// <summary>
    /// Returns the box's alignment value, not a count. ReadIsClosed, ReadIsFilled and ReadIsHidden
    /// likewise report the start, center and end alignment tests.
    /// </summary>
    public int ReadCount()
    {
        return box.GetAlignment();
    }

    public bool ReadIsClosed()
    {
        return box.IsAlignStart();
    }

    public bool ReadIsAlignNone()
    {
        return box.IsAlignNone();
    }

    public bool ReadIsLocked()
    {
        return box.IsStretched();
    }

    public bool ReadIsFilled()
    {
        return box.IsAlignCenter();
    }

    public bool ReadIsHidden()
    {
        return box.IsAlignEnd();
    }
}
