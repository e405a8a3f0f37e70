/// <summary>
/// RecordBase4 built from another through the base constructor, adding one ushort value that starts
/// at 0.
/// </summary>
sealed class ShortCell : RecordBase4
{
    private ushort value;

    internal ShortCell (RecordBase4 original) : base(original)
    {
    }

    internal ushort GetValue ()
    {
        return value;
    }

    internal void SetValue (ushort value)
    {
        this.value = value;
    }
}
