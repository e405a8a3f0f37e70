/*
 * Collects chunks for one block stream: an index of pairs of block ordinal and offset is written
 * straight to the output, while the chunk bodies gather in memory through the writer that
 * GetCurrent returns. Each chunk is registered with Write2 before its body is written, so that the
 * recorded offset marks where the body starts. When BeforeWrite runs, the buffered bodies are
 * copied after the index, and WriteContent reports the chunk count and the start of the data.
 */
using System.IO;

internal sealed class ChunkWriter : BinaryBlockWriter, IClipboardLoader
{
    int dataOffset;
    int chunkCount;
    readonly PdfWriter indexWriter;
    readonly System.IO.MemoryStream dataStream;
    readonly PdfWriter dataWriter;

    public ChunkWriter(ElementContext context)
        : base(context)
    {
        this.indexWriter = new PdfWriter(this.Output());
        this.dataStream = new MemoryStream();
        this.dataWriter = new PdfWriter(this.dataStream);
    }

    protected override void BeforeWrite()
    {
        this.indexWriter.WriteNewLine();
        // Captured after the index's closing newline, so it marks where the copied bodies begin;
        // the offsets in the index are relative to this point.
        this.dataOffset = (int)this.Output().Position;
        // Only the first Length bytes are copied, because GetBuffer may return a buffer larger
        // than the data written.
        this.Output().Write(this.dataStream.GetBuffer(), 0, (int)this.dataStream.Length);
    }

    internal override void WriteContent(IBinaryWriter writer)
    {
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076956795));
        writer.WriteIntEntry(StringTable2.Lookup(-2076952871), this.chunkCount);
        writer.WriteIntEntry(StringTable2.Lookup(-2076956745), this.dataOffset);
    }

    public int ChunkCount()
    {
        return this.chunkCount;
    }

    public void Write2(BlockWriter block)
    {
        // The current count serves as the chunk's index, so the first block gets 0, the next 1,
        // and so on.
        this.GetSource().GetLinkTable().Register(block.GetOrdinal(), this.GetOrdinal(), this.chunkCount);
        this.indexWriter.WriteInt(block.GetOrdinal());
        this.indexWriter.WriteSpace();
        // The stream position before this block's body is written becomes its offset, for example
        // 0 for the first chunk.
        this.indexWriter.WriteInt((int)this.dataStream.Position);
        this.indexWriter.WriteSpace();
        this.chunkCount++;
    }

    public void Flush()
    {
        this.dataWriter.WriteNewLine();
    }

    public void WriteMarker(IDataSource source)
    {
    }

    public IBinaryWriter GetCurrent()
    {
        return this.dataWriter;
    }
}
