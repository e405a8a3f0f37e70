/// <summary>
/// Serializes a DataSection into an ArchiveWriter: an offset, a 16-bit count, and, only when that
/// count is positive, an mtr value followed by mts entries and mtt items.
/// </summary>
internal sealed class RecordWriter3
{
    private ArchiveWriter writer;

    public RecordWriter3(ArchiveWriter writer)
    {
        this.writer = writer;
    }

    internal void Write(DataSection section, long offset)
    {
        writer.d(offset);
        writer.v((ushort)section.mtq());

        if (section.mtq() > 0)
        {
            writer.v(section.mtr());

            for (int i = 0; i <= section.mtq(); i++)
            {
                writer.d((int)section.mtr(), section.mts()[i]);
            }

            foreach (var dashDot in section.mtt())
            {
                writer.d(dashDot);
            }
        }
    }
}
