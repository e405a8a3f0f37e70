/*
 * Reads a fixed header from a BinaryReader into an ExtraData2: four 16-bit values and one byte. A
 * trailing byte block follows, whose length each method decides differently.
 */
using System.IO;

/// <summary>
/// Reads extra data records.
/// </summary>
internal sealed class ExtraDataReader : ReaderBase2
{
    public ExtraDataReader()
    {
    }

    internal override Record4 ReadImage(BinaryReader reader)
    {
        var result = new ExtraData2();
        result.d(reader.ReadInt16());
        result.v(reader.ReadInt16());
        result.c(reader.ReadInt16());
        result.t(reader.ReadInt16());
        result.d(reader.ReadByte());

        // Rounds v()*nvf() up to a multiple of 16, turns it into bytes at two per 16-bit word,
        // then multiplies by c(); e.g. 10*3=30 gives 4 bytes, and c()=5 gives 20.
        int planeBytes = (((result.v() * result.nvf()) + 15) >> 4 << 1) * result.c();
        result.d(reader.ReadBytes(planeBytes));
        return result;
    }

    internal ExtraData2 ReadFromStream(BinaryReader reader)
    {
        var result = new ExtraData2();
        result.d(reader.ReadInt16());
        result.v(reader.ReadInt16());
        result.c(reader.ReadInt16());
        result.t(reader.ReadInt16());
        result.d(reader.ReadByte());
        // This variant always reads exactly four trailing bytes.
        result.d(reader.ReadBytes(4));
        return result;
    }
}
