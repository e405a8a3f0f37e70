/*
 * Reads one record in a fixed layout, in stream order: a table, a 192-byte block holding two
 * UTF-16 strings, three uint32 values each preceded by 4 skipped bytes, a colour record, and an
 * int16. Changing the order of the reads shifts every field that follows.
 */
using System.IO;
using System.Text;

internal sealed class HeaderReader3 : HeaderReaderBase2
{
    public HeaderReader3()
    {
    }

    internal override Record2 Read(BinaryReader reader)
    {
        eA record = new eA((CellRef)new TableReader2().Read(reader));
        byte[] array = reader.ReadBytes(192);
        // The first 128 bytes hold up to 64 UTF-16 characters. Everything from the first NUL
        // onward is dropped.
        record.d(Encoding.Unicode.GetString(array, 0, 128).Split('\0')[0]);
        record.v(Encoding.Unicode.GetString(array, 128, 64).Split('\0')[0]);
        reader.BaseStream.Seek(4L, SeekOrigin.Current);
        record.v(reader.ReadUInt32());
        reader.BaseStream.Seek(4L, SeekOrigin.Current);
        record.t(reader.ReadUInt32());
        reader.BaseStream.Seek(4L, SeekOrigin.Current);
        record.B(reader.ReadUInt32());
        record.d((ColorData)new RecordReader().ReadRecord(reader));
        record.d(reader.ReadInt16());
        return record;
    }
}
