/*
 * Reads a PatternFactory record: four uint fields, a MatrixData2 read by pUq, three ints, then an
 * ASCII string.
 */
using System.IO;
using System.Text;

internal sealed class RecordReader5 : BinaryElementReader
{
    internal override Record ReadElement(BinaryReader reader)
    {
        // The start is set 8 bytes before the current position, so the later count includes bytes
        // consumed before this method.
        long pos = reader.BaseStream.Position - 8L;
        PatternFactory record = new();
        record.d(reader.ReadUInt32());
        record.v(reader.ReadUInt32());
        record.d((bUZ)reader.ReadUInt32());
        record.d((tUZ)reader.ReadUInt32());
        record.d((MatrixData2)new pUq().ReadElement(reader));
        record.d(reader.ReadInt32());
        record.v(reader.ReadInt32());
        record.c(reader.ReadInt32());

        // If the matrix takes 24 bytes, this is 8+16+24+12 = 60, and 60 further bytes become the
        // string.
        int bytesRead = (int)(reader.BaseStream.Position - pos);
        if (bytesRead > 0)
        {
            byte[] rawData = reader.ReadBytes(bytesRead);
            record.d(Encoding.ASCII.GetString(rawData));
        }

        return record;
    }
}
