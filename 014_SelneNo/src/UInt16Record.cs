/// <summary>
/// Holds one 16-bit value; ReadFrom skips two bytes, then stores the marker value from
/// TryReadMarker truncated to 16 bits, without checking its result.
/// </summary>
internal sealed class UInt16Record
{
    private ushort value;

    public ushort GetValue()
    {
        return this.value;
    }

    public void SetValue(ushort newValue)
    {
        this.value = newValue;
    }

    public static UInt16Record ReadFrom(JpegStreamReader reader)
    {
        UInt16Record record = new UInt16Record();
        reader.SkipBytes(2);
        int marker;
        reader.TryReadMarker(out marker);
        record.SetValue((ushort)marker);
        return record;
    }
}
