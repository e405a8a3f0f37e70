[LabelAttribute]
internal sealed class DeviceFlagRecordFactory : IChunkReader2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceFlagRecordFactory"/> class.
    /// </summary>
    public DeviceFlagRecordFactory()
    {
    }

    public int GetCount()
    {
        // A fixed value returned for this reader.
        return 1040;
    }

    public BinaryRecord ReadChunk(byte[] data1)
    {
        // Reads only the first byte, and Enabled is true only when it is exactly 1. An empty array
        // throws.
        return new EnabledFlagRecord() { Enabled = data1[0] == 1 };
    }
}
