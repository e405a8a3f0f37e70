/// <summary>
/// Record whose body is one unsigned 16-bit value, read in ReadBody from eprf() and exposed through
/// Flags.
/// </summary>
internal sealed class HeaderRecord : RecordBase3
{
    private ushort flags;

    public HeaderRecord() { }

    protected override void ReadBody()
    {
        SetFlags(eprf().ReadUInt16());
    }

    public ushort Flags()
    {
        return flags;
    }

    private void SetFlags(ushort value)
    {
        flags = value;
    }
}
