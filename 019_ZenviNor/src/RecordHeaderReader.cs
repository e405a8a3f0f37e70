/// <summary>
/// Decodes a blob into a record: a big-endian 16-bit weight at byte 0 and big-endian floats for X
/// offset, Y offset and scale at bytes 2, 6 and 10. Shorter input throws with the partly built
/// record attached.
/// </summary>
[StringValue]
internal sealed class RecordHeaderReader : IBlobDecoder
{
    [System.Runtime.CompilerServices.SpecialName]
    public int GetVersion()
    {
        return 1062;
    }

    public BinaryRecord Decode(byte[] data)
    {
        GeometryRecord2 record = new GeometryRecord2();
        // 14 bytes is 2 for the weight plus 3 × 4 for the floats. Any extra bytes are ignored.
        if (data.Length < 14)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774048), record);
        }
        record.SetWeight(BigEndianConverter.ReadInt16BigEndian(data, 0));
        record.SetOffsetX(BigEndianConverter.ReadSingleBigEndian(data, 2));
        record.SetOffsetY(BigEndianConverter.ReadSingleBigEndian(data, 6));
        record.SetScale(BigEndianConverter.ReadSingleBigEndian(data, 10));
        return record;
    }
}
