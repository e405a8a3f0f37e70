/*
 * Adapts an IBinaryWriter to IClipboardLoader. Each block leaves its ordinal in the stream and its
 * offset in the entry table, and the other calls pass straight to the writer.
 */
using System.Runtime.CompilerServices;

internal sealed class ContentWriterAdapter : IClipboardLoader
{
    private readonly IBinaryWriter writer;
    private readonly EntryTable2 entries;

    public ContentWriterAdapter(IBinaryWriter writer, EntryTable2 entries)
    {
        this.writer = writer;
        this.entries = entries;
    }

    public void Write2(BlockWriter block)
    {
        // The offset is taken before writing, so the entry points at the ordinal itself rather
        // than past it.
        this.entries.SetEntry(block.GetOrdinal(), (int)this.GetCurrent().Position);
        this.GetCurrent().WriteLong(block.GetOrdinal());
    }

    public void Flush() => this.GetCurrent().Flush();

    public void WriteMarker(IDataSource source) => this.GetCurrent().Write(source);

    [SpecialName]
    public IBinaryWriter GetCurrent() => this.writer;
}
