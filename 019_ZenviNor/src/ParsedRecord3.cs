/// <summary>
/// A text-style record whose Reset reads its fields from the data in a fixed order, after the base
/// reset. The order is a string through the code page settings, two int32 values that are
/// discarded, four doubles for scale, offset, thickness and scale4, five int32 flags that count as
/// true when nonzero, and then two more strings. The second string is stored through SetLabel6 and
/// read back with GetLabel9. The constructor keeps the code page settings for those string reads
/// and sets the owner kind to TextStyle. Apart from Reset, the getters and setters only store and
/// return the values.
/// </summary>
internal sealed class ParsedRecord3 : CadSolidData
{
    private CodePageSettings settings;
    private double scale4;
    private string label9;
    private bool locked;
    private bool hidden;
    private bool frozen;
    private bool selected;
    private bool dirty;

    public ParsedRecord3(byte[] data, CodePageSettings settings)
        : base(data)
    {
        this.settings = settings;
        SetOwner(RecordKind2.TextStyle);
    }

    public double GetScale4()
    {
        return scale4;
    }

    public void SetScale4(double value)
    {
        scale4 = value;
    }

    public string GetLabel9()
    {
        return label9;
    }

    public void SetLabel6(string value)
    {
        label9 = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public bool IsFrozen()
    {
        return frozen;
    }

    public void SetFrozen(bool value)
    {
        frozen = value;
    }

    public bool IsSelected()
    {
        return selected;
    }

    public void SetSelected(bool value)
    {
        selected = value;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    public override void Reset()
    {
        base.Reset();
        SetText(ReadAnsiString(settings));
        ReadInt32();
        ReadInt32();
        SetScale(ReadDouble());
        SetOffset(ReadDouble());
        SetThickness(ReadDouble());
        SetScale4(ReadDouble());
        SetLocked(ReadInt32() != 0);
        SetHidden(ReadInt32() != 0);
        SetFrozen(ReadInt32() != 0);
        SetSelected(ReadInt32() != 0);
        SetDirty(ReadInt32() != 0);
        SetLabel(ReadAnsiString(settings));
        SetLabel6(ReadAnsiString(settings));
    }
}
