/// <summary>
/// Image parameter record whose fields are parsed from a byte buffer by ResetState, using the
/// SurfaceState given at construction for its ANSI strings. The read order in ResetState is the
/// binary layout, so a change there shifts every later field.
/// </summary>
[TagAttribute]
internal sealed class ImageRecordReader : ProfileSettings
{
    private SurfaceState textState;
    private double scale;
    private string label;
    private bool visible;
    private bool enabled;
    private bool locked;
    private bool hidden;
    private bool isDefault;

    /// <summary>
    /// Tags the record as owned by ParameterKind.Image and keeps textState for the string reads in
    /// ResetState.
    /// </summary>
    public ImageRecordReader(byte[] data, SurfaceState state)
        : base(data)
    {
        textState = state;
        SetOwner(ParameterKind.Image);
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public string GetLabel2()
    {
        return label;
    }

    public void SetLabel2(string value)
    {
        label = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool GetLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public bool GetHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public bool GetDefault()
    {
        return isDefault;
    }

    public void SetDefault(bool value)
    {
        isDefault = value;
    }

    public override void ResetState()
    {
        base.ResetState();
        SetName(ReadAnsiString(textState));
        // Two 32-bit values are read and discarded to step past them.
        ReadInt32();
        ReadInt32();
        // Three doubles fill the X, Y and Z scale, then a fourth fills the separate scale field.
        SetScaleX(ReadDouble());
        SetScaleY(ReadDouble());
        SetScaleZ(ReadDouble());
        SetScale(ReadDouble());
        // Five 32-bit flags follow; any non-zero value, such as 1 or -1, reads as true.
        SetVisible(ReadInt32() != 0);
        SetEnabled(ReadInt32() != 0);
        SetLocked(ReadInt32() != 0);
        SetHidden(ReadInt32() != 0);
        SetDefault(ReadInt32() != 0);
        // Two trailing ANSI strings fill the inherited label and then label2, in that order.
        SetLabel(ReadAnsiString(textState));
        SetLabel2(ReadAnsiString(textState));
    }
}
