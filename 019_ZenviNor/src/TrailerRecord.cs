/// <summary>
/// Holds three short fields and a nested HeaderRecord behind plain accessors. IsSignatureValid is
/// true when GetFlags() differs from the high byte of GetLink()'s low 16 bits plus 3. For example,
/// a link of 0x0500 gives 8, so flags of 8 return false.
/// </summary>
internal sealed class TrailerRecord : DimensionStyleData
{
    private short _channel;
    private short _packetLength;
    private short _flags;
    private HeaderRecord fragment;

    internal short GetFirstShort() { return _channel; }

    internal void SetFirstShort(short value) { _channel = value; }

    internal short GetSecondShort() { return _packetLength; }

    internal void SetSecondShort(short value) { _packetLength = value; }

    internal short GetThirdShort() { return _flags; }

    internal void SetThirdShort(short value) { _flags = value; }

    internal HeaderRecord GetNestedRecord() { return fragment; }

    internal void SetNestedRecord(HeaderRecord value) { fragment = value; }

    internal bool IsSignatureValid()
    {
        ulong flags = GetFlags();
        return (long)flags != ((ushort)GetLink() >> 8) + 3;
    }
}
