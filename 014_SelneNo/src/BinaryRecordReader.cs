/// <summary>
/// <para>Class file associated with the resource PSD</para>
/// </summary>
[Label]
internal sealed class BinaryRecordReader : IChunkReader2
{
    public BinaryRecordReader()
    {
    }

    /// <summary>
    /// <para>
    /// Gets resource ID</para>
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        return 1062;
    }


    /// <summary>
    /// <para>Receive Resource PSD</para>
    /// </summary>
    /// <param name="data">Resource data</param>
    /// <returns>Resource PSD</returns>
    public BinaryRecord ReadChunk(byte[] data)
    {
        // The data must hold at least 14 bytes: a 2-byte index and three 4-byte big-endian floats.
        BinaryRecord2 resource = new BinaryRecord2();

        // Shorter data throws, and the exception carries the partly built resource.
        if (data.Length < 14)
        {
            throw new PsdFormatException(StringTable.GetString(1522748942), resource);
        }

        resource.Index = BigEndianConverter.ReadBigEndianInt16(data, 0);
        resource.OffsetX = BigEndianConverter.ReadBigEndianSingle(data, 2);
        resource.OffsetY = BigEndianConverter.ReadBigEndianSingle(data, 6);
        resource.Scale = BigEndianConverter.ReadBigEndianSingle(data, 10);

        return resource;
    }


}
