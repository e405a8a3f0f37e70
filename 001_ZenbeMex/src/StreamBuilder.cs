/// <summary>
/// SetValue must run before GetValue, because it captures the item's source and align mode.
/// GetValue resolves the source through that mode and splits the computed bidi levels and byte
/// arrays into a checksum and a file source, returned as a pair.
/// </summary>
internal sealed class StreamBuilder : IValueHolder4
{
    public void SetValue(CountedItem item)
    {
        source = item.GetSource();
        alignMode = ((IAlignModeSource)(object)item).GetAlignMode();
    }

    public QueryPair GetValue()
    {
        alignMode.Resolve(source).Compute(true, out var bidiLevels, out var bytes, out var script, out var languageCode, out var scriptRunsT, out var context, out var bytes2, out var bidirectionalControlCharacterCodes);
        ChecksumInfo checksum = new ChecksumInfo(alignMode, bidiLevels, bytes2);
        FileSource fileSource = new FileSource(alignMode, bidiLevels, bytes, script, languageCode, scriptRunsT, context, bytes2);
        return new QueryPair(checksum, fileSource);
    }

    private RandomSource3 source;

    private AlignMode alignMode;
}
