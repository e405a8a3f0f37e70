/// <summary>
/// Holds four boolean settings kept as bits 15, 14, 13 and 11 of the inherited bit field, plus an
/// integer, a float and an array of points. Each getter and setter reads or writes one of these
/// values directly. The points array is stored and returned by reference, so a caller that changes
/// its elements changes the stored points.
/// </summary>
internal sealed class TextLayoutSettings : ShapeBase3
{
    private int intValue;

    private float floatValue;

    private ZenviNor.PointF[] points;

    public bool GetFlag15()
    {
        return this.GetBitFlag(15);
    }

    public void SetFlag15(bool value)
    {
        this.SetBitFlag(15, value);
    }

    public bool GetFlag14()
    {
        return this.GetBitFlag(14);
    }

    public void SetFlag14(bool value)
    {
        this.SetBitFlag(14, value);
    }

    public bool GetFlag13()
    {
        return this.GetBitFlag(13);
    }

    public void SetFlag13(bool value)
    {
        this.SetBitFlag(13, value);
    }

    public bool GetFlag11()
    {
        return this.GetBitFlag(11);
    }

    public void SetFlag11(bool value)
    {
        this.SetBitFlag(11, value);
    }

    public int GetIntValue()
    {
        return this.intValue;
    }

    public void SetIntValue(int value)
    {
        this.intValue = value;
    }

    public float GetFloatValue()
    {
        return this.floatValue;
    }

    public void SetFloatValue(float value)
    {
        this.floatValue = value;
    }

    public ZenviNor.PointF[] GetPoints()
    {
        return this.points;
    }

    public void SetPoints(ZenviNor.PointF[] value)
    {
        this.points = value;
    }
}
