/*
 * Reads one header record from a binary stream: two 32-bit integers, then four unsigned 16-bit
 * values, in that fixed order, each handed to a HeaderData setter.
 */
using System.IO;

internal sealed class HeaderReader3 : RecordReaderBase
{
    public HeaderReader3()
    {
    }

    internal override Record4 ReadRecord(BinaryReader dataReader)
    {
        HeaderData val = new HeaderData();
        val.d(dataReader.ReadInt32());
        val.v(dataReader.ReadInt32());
        val.d(dataReader.ReadUInt16());
        val.v(dataReader.ReadUInt16());
        val.c(dataReader.ReadUInt16());
        val.t(dataReader.ReadUInt16());
        return val;
    }
}
