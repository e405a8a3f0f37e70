/// <summary>
/// A channel record whose name is read from the string table; WritePadding moves the reader to acnf
/// plus two unless it already stands there.
/// </summary>
internal sealed class AlignedRecord : ChannelTypeBase
{
    internal AlignedRecord(long position, int size)
        : base(position, size)
    {
    }

    internal override string GetChannelName()
    {
        return StringTable.DecodeString(2109588421);
    }

    internal override void WritePadding(BigEndianReader2 reader)
    {
        if (reader.GetPosition() != (long)(ulong)(this.acnf + 2u))
        {
            reader.SetPosition((long)(this.acnf + 2u));
        }
    }
}
