/// <summary>
/// Holds one unsigned 16-bit count. ReadCount skips two bytes of the JPEG stream, then reads the
/// next 16-bit value and stores it truncated to ushort.
/// </summary>
internal sealed class SimpleHeaderRecord
{
    private ushort count;

    #region INSTANCE METHODS

    public ushort GetCount()
    {
        return count;
    }

    public void SetCount(ushort value)
    {
        count = value;
    }
    #endregion

    #region STATIC METHODS

    public static SimpleHeaderRecord ReadCount(JpegStreamReader source)
    {
        var descriptor = new SimpleHeaderRecord();

        source.Skip(2);

        int value;
        source.ReadUInt16(out value);

        descriptor.SetCount((ushort)value);

        return descriptor;
    }
    #endregion
}
