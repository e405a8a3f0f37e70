/// <summary>
/// Plain holder of entries and raw bytes, with no checks on either.
/// </summary>
internal sealed class RecordBuffer
{
    private Offset2D[] entries;
    private byte[] rawBytes;

    public Offset2D[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(Offset2D[] value)
    {
        entries = value;
    }

    public byte[] GetRawBytes()
    {
        return rawBytes;
    }

    public void SetRawBytes(byte[] value)
    {
        rawBytes = value;
    }
}
