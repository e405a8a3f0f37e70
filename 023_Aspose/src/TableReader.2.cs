/// <summary>
/// Reads a RegionObject: two 16-bit values, the second of which must be 6 or a PlatformException is
/// thrown, then a 32-bit value, three 16-bit values, a ShortQuad, and t() hUZ sub-records.
/// </summary>
internal sealed class TableReader : ReaderBase2
{
    public TableReader()
    {
    }

    internal override Record4 ReadTable(System.IO.BinaryReader reader)
    {
        RegionObject region = new();
        region.d((short)reader.ReadInt16());
        region.v((short)reader.ReadInt16());
        if (region.v() != 6)
        {
            throw new PlatformException(ResourceStrings.GetString(-1405800004));
        }

        region.d(reader.ReadInt32());
        region.c((short)reader.ReadInt16());
        region.t((short)reader.ReadInt16());
        region.n((short)reader.ReadInt16());
        region.d((ShortQuad)new ShortQuadReader().Deserialize(reader));
        region.d(new hUZ[region.t()]);
        for (int i = 0; i < region.ibo().Length; i++)
        {
            region.ibo()[i] = (hUZ)new zUq().YUqiFd(reader);
        }

        return region;
    }
}
