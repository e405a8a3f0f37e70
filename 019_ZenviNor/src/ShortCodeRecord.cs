/// <summary>
/// Holds one 16-bit code read from a JPEG segment reader: ReadFrom skips two bytes, reads a word
/// and narrows it to ushort.
/// </summary>
internal sealed class ShortCodeRecord
{
    private ushort _code;

    public ushort GetCode()
    {
        return _code;
    }

    public void SetCode(ushort value)
    {
        _code = value;
    }

    public static ShortCodeRecord ReadFrom(JpegSegmentReader reader)
    {
        var record = new ShortCodeRecord();
        reader.Skip(2);
        int code;
        reader.ReadWord(out code);
        record.SetCode((ushort)code);
        return record;
    }
}
