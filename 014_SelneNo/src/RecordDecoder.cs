/// <summary>
/// Decodes a record of at least two bytes and stores the first two as a big-endian signed 16-bit
/// StackIndex. Shorter data raises PsdFormatException, and GetCount always returns 1024.
/// </summary>
[Label]
internal sealed class RecordDecoder : IChunkReader2
{
    #region Public Methods

    public RecordDecoder()
    {
    }

    /// <internalsonly/>
    public int GetCount()
    {
        return 1024;
    }

    /// <internalsonly/>
    public BinaryRecord ReadChunk(byte[] data)
    {
        DecodedRecord record = new DecodedRecord();

        if (data.Length < 2) // check the size of record
        {
            throw new PsdFormatException(StringTable.GetString(1522749332), record);
        }

        record.StackIndex = BigEndianConverter.ReadBigEndianInt16(data, 0);

        return record;
    }
    #endregion
}
