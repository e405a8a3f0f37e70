/// <summary>
/// Fills a RunLengthTable2 from the reader: the start position, then a big-endian UInt16 count.
/// When the count is above zero, it reads a flags byte, count + 1 values each read with
/// ReadBigEndianInt(flags), and as many data bytes as the last value minus one. A count of 2 with
/// values 1, 4, 9 reads 8 data bytes, and a last value below 1 throws InvalidDataException. The end
/// offset is the reader position minus one.
/// </summary>
internal sealed class TableWriter3
{
    private EntryStreamReader reader;

    public TableWriter3(EntryStreamReader reader)
    {
        this.reader = reader;
    }

    internal void WriteTables(RunLengthTable2 table)
    {
        table.SetStartOffset(this.reader.GetPosition());
        table.SetCount(this.reader.ReadUInt16BigEndianCopy());
        if (table.GetCount() > 0)
        {
            table.SetFlags(this.reader.ReadByteOrThrowCopy());
            table.SetRuns(new int[table.GetCount() + 1]);

            for (int i = 0; i <= table.GetCount(); i++)
            {
                table.GetRuns()[i] = this.reader.ReadBigEndianInt(table.GetFlags());
            }
            int length = table.GetRuns()[table.GetRuns().Length - 1] - 1;
            if (length < 0)
            {
                throw new System.IO.InvalidDataException();
            }

            using (System.IO.MemoryStream data = new System.IO.MemoryStream())
            {
                for (int i = 0; i < length; i++)
                {
                    data.WriteByte(this.reader.ReadByteOrThrow());
                }

                table.SetData(data.ToArray());
            }
        }

        table.SetEndOffset(this.reader.GetPosition() - 1);
    }
}
