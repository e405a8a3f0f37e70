/*
 * Reads a block of fixed-length rows from a binary stream into a result record, sizing rows from
 * header fields. When bit 16 of the header flags is set, a leading sub-record is read and stored
 * first. Each row is followed by a skip to the next stride boundary.
 */
using System.IO;


internal sealed class BlockDataReader : BlobReaderBase
{
    private readonly mUE header;
    internal BlockDataReader(mUE header)
    {
        this.header = header;
    }

    internal override Record3 ReadBlocks(BinaryReader reader)
    {
        OUE result = new();
        if (PackedFlags2.IsBit16Set(this.header.mkx()))
        {
            result.d((JUE)new KUf().QUyiFd(reader));
        }

        byte[][] rows;
        // Bytes per row come from the high byte of the flags times c(), divided by 8 and rounded
        // up; for example 24 times 10 gives 30 bytes.
        int rowLength = (PackedFlags2.HighByte(this.header.mkx()) * this.header.c() + 7) / 8;
        // The stride v() must be at least the row length; the difference is skipped after each
        // row.
        int skip = this.header.v() - rowLength;
        long rowCount = this.header.mkw();
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        // Only the last row needs to fit without its trailing skip; for example 3 rows, stride 32,
        // length 30 need 2*32+30 = 94 bytes.
        if (rowLength < 0 || skip < 0 || rowCount < 0 ||
            (rowCount > 0 && (rowCount - 1) * (long)this.header.v() + rowLength > remaining))
        {
            throw new InvalidDataException();
        }

        rows = new byte[rowCount][];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = reader.ReadBytes(rowLength);
            reader.BaseStream.Seek(skip, SeekOrigin.Current);
        }

        result.d(rows);
        return result;
    }
}
