/// <summary>
/// Reports entry kind 1399802949 and builds a new MarkerRecord2 on each CreateEntry call.
/// </summary>
[StringValue]
internal sealed class FormatCodec : EntryReaderBase2
{
    internal override int GetEntryKind()
    {
        return 1399802949;
    }
    internal override StyledEntity CreateEntry()
    {
        return new MarkerRecord2();
    }
}
