/// <summary>
/// Reads <see cref="BytePair4"/> records from a stream.
/// </summary>
internal sealed class ByteRecordSerializer : CmxRecordReader, IEncoder<BytePair4>
{
    /// <summary>
    /// Creating the serializer reads nothing; bytes are read only by the encode methods.
    /// </summary>
    public ByteRecordSerializer()
    {
    }

    public void Encode(StreamFilterState state, BytePair4 record)
    {
        this.ReadValues(state, record);
    }

    /// <summary>
    /// Only mode 1 reads the two bytes; any other mode leaves the record and the reader position
    /// unchanged, and quality is ignored.
    /// </summary>
    public void EncodeWithQuality(StreamFilterState state, BytePair4 record, byte mode, int quality)
    {
        if (mode == 1)
        {
            this.ReadValues(state, record);
        }
    }

    /// <summary>
    /// Places the record in the cache items at the tag index without reading from the stream.
    /// </summary>
    public void EncodeWithTag(StreamFilterState state, BytePair4 record, ushort tag)
    {
        state.GetCache().GetItems()[tag] = record;
    }

    /// <summary>
    /// Reads two consecutive bytes, the first into the first value and the second into the second
    /// value.
    /// </summary>
    private void ReadValues(StreamFilterState state, BytePair4 record)
    {
        record.SetFirstValue(state.GetReader().ReadByte());
        record.SetSecondValue(state.GetReader().ReadByte());
    }
}
