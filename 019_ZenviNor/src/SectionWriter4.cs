/*
 * Writes a run-length table at a given stream position. It writes a big-endian 16-bit count first.
 * Only when the count is positive does it go on to write a flags byte, then each run in big-endian
 * form using the flags, and finally the raw data bytes.
 */
#nullable disable

#nullable enable

internal sealed class SectionWriter4
{
    private BinaryStreamWriter3 writer;

    public SectionWriter4(BinaryStreamWriter3 streamWriter) => this.writer = streamWriter;

    internal void WriteSection(RunLengthTable2 table, long position)
    {
        this.writer.SetPosition(position);
        this.writer.WriteUInt16BigEndianChecked((ushort) table.GetCount());
        if (table.GetCount() <= 0)
            return;
        this.writer.WriteSingleByte(table.GetFlags());
        // The loop bound is inclusive, so a count of 3 writes runs 0 through 3, and the runs array
        // must hold count + 1 entries.
        for (int index = 0; index <= table.GetCount(); ++index)
            this.writer.WriteBytesBigEndian(table.GetFlags(), table.GetRuns()[index]);
        for (int index = 0; index < table.GetData().Length; ++index)
            this.writer.WriteByte(table.GetData()[index]);
    }
}
