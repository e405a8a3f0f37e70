/// <summary>
/// Casts ayyj's result to FlagKind4; setting passes the flag to ayyk as a byte.
/// </summary>
internal sealed class ByteFlagAccessor : ByteValueBase
{
    public FlagKind4 GetFlag()
    {
        return (FlagKind4)ayyj();
    }

    public void SetFlag(FlagKind4 value)
    {
        ayyk((byte)value);
    }
}
