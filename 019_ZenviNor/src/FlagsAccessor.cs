/// <summary>
/// Reads and writes a FlagKind2 value stored as one byte by the base class.
/// </summary>
internal sealed class FlagsAccessor : ByteValueBase
{
    public FlagKind2 ReadFlags()
    {
        return (FlagKind2)base.ayyj();
    }

    public void WriteFlags(FlagKind2 flags)
    {
        base.ayyk((byte)flags);
    }
}
