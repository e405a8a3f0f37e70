/// <summary>
/// Reads a header from a bbr reader. It discards 6 bytes and reads a RecordHeader5. Inside the next
/// record it passes over a uint and an ahzw read, keeps three uint values for the getters, and
/// finally calls ahys with the record's data size and start position.
/// </summary>
internal sealed class HeaderReader2
{
    private uint mFieldOne;

    private uint mFieldTwo;

    private uint mFieldThree;

    public HeaderReader2()
    {
    }

    /// <summary>
    /// Reads the header.
    /// </summary>
    internal void ReadHeader(bbr reader)
    {
        reader.ReadBytes(6);

        RecordHeader5 placeableHeader = new RecordHeader5();
        placeableHeader.Read(reader);

        // The position is captured before any of the record's fields are read, so ahys receives
        // the start of the record as its base.
        int startOfCurrentRecord = (int)reader.BaseStream.Position;
        reader.ReadUInt32();
        reader.ahzw();

        mFieldOne = reader.ReadUInt32();
        mFieldTwo = reader.ReadUInt32();
        mFieldThree = reader.ReadUInt32();

        // The data size comes from the RecordHeader5 read above and is cast from its own type to
        // int.
        reader.ahys((int)placeableHeader.GetDataSize(), startOfCurrentRecord);
    }

    internal uint GetFieldOne()
    {
        return mFieldOne;
    }

    internal uint GetFieldTwo()
    {
        return mFieldTwo;
    }

    internal uint GetFieldThree()
    {
        return mFieldThree;
    }
}
