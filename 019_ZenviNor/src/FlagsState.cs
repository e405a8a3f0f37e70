/// <summary>
/// Adds a local flags word, an index, a count and a style to FieldBase and checks them in IsValid.
/// The constructor sets layer info to 16385, which is one of IsValid's conditions. IsLocked and
/// SetLocked work on bit 0 of the local flags field, whereas GetBit0 and SetBit0 go through the
/// base HasFlag and SetFlag.
/// </summary>
internal sealed class FlagsState : FieldBase
{
    private int flags;

    private int index;

    private int count;

    private PropertyHolder style;

    public FlagsState(CadEntityFlags source)
        : base(source)
    {
        SetLayerInfo((CadLayerInfo)16385);
    }

    public bool GetBit0()
    {
        return HasFlag(0);
    }

    public void SetBit0(bool value)
    {
        SetFlag(0, value);
    }

    public bool IsLocked()
    {
        return (GetFlags() & 1) > 0;
    }

    public void SetLocked(bool value)
    {
        // Masking with -2 clears only bit 0, so the other bits survive: flags 6 stays 6, then
        // becomes 7 when value is true.
        SetFlags(GetFlags() & -2);
        if (value)
        {
            SetFlags(GetFlags() | 1);
        }
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    /// <summary>
    /// Hides the base GetCount, and IsValid checks base.GetCount() rather than this count.
    /// </summary>
    public new int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public PropertyHolder GetStyle()
    {
        return style;
    }

    public void SetStyle(PropertyHolder value)
    {
        style = value;
    }

    public bool IsValid()
    {
        // All four conditions must hold, and a null style fails before its version is read.
        if (GetLayerInfo() == (CadLayerInfo)16385 && base.GetCount() == 28 && GetSecondValue() == 16 && GetStyle() != null)
            return GetStyle().GetVersion() == 900097;
        return false;
    }
}
