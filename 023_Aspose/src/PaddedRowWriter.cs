/*
 * Writes a row record to a binary writer: first its header entry when bit 16 of the layout format
 * is set, then each row's bytes, each followed by a skip out to the layout's stride.
 */
using System.IO;

internal sealed class PaddedRowWriter : RecordWriterBase
{
    private readonly RowLayout layout;

    internal PaddedRowWriter(RowLayout layout)
    {
        this.layout = layout;
    }

    internal override void Write(Record3 record, BinaryWriter writer)
    {
        RowRecord rowRecord = (RowRecord)record;
        if (PackedFlags2.IsBit16Set(this.layout.GetFormat()))
        {
            new EntryBinaryWriter().WriteEntry(rowRecord.GetHeader(), writer);
        }

        int index;

        // Bits per pixel times width, divided by 8 and rounded up: 24 bits at width 10 gives 30
        // bytes.
        int rowBytes = (PackedFlags2.HighByte(this.layout.GetFormat()) * this.layout.GetWidth() + 7) / 8;
        int padding = this.layout.GetStride() - rowBytes;
        byte[][] rows = rowRecord.GetRows();
        for (index = 0; index < rows.Length; index++)
        {
            writer.Write(rows[index]);
            // The pad bytes are skipped by seeking, not written; a stride of 32 with 30 row bytes
            // skips 2. This needs a seekable base stream.
            writer.BaseStream.Seek(padding, SeekOrigin.Current);
        }
    }
}
