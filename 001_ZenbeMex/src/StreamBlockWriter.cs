/*
 * Writes an element whose body is collected in a memory buffer and then saved through a formatter
 * chosen from the buffer size and the export compression. A new FieldIndexWriter is created on
 * each Emit. Items reach it through WriteItem, and it receives the byte length of the saved part.
 */
using System.IO;

internal class StreamBlockWriter : ElementBase3
{
  private MemoryStream buffer;
  private FieldIndexWriter indexWriter;

  public StreamBlockWriter(ExportContext6 context)
    : base(context)
  {
    this.ResetBuffer();
  }

  protected void ResetBuffer() => this.buffer = new MemoryStream();

  internal Stream GetStream() => (Stream) this.buffer;

  internal virtual void WriteBody(ElementWriter2 writer)
  {
  }

  protected virtual void BeforeWrite()
  {
  }

  protected override void Emit(ElementWriter2 writer)
  {
    try
    {
      this.BeforeWrite();
      writer.WriteStart();
      this.indexWriter = new FieldIndexWriter(this.GetContext());
      this.WriteBody(writer);
      // The index child is written before the formatter output and before its index value is set
      // below.
      writer.WriteChild(StringTable.GetString(1247094075), (ElementBase3) this.indexWriter);
      PartWriterBase partWriter = this.CreateFormatter();
      partWriter.WriteXml(writer);
      writer.WriteEnd();
      long startPosition = writer.GetStartPosition();
      partWriter.Save(this.buffer, writer.GetStream(), this.GetOptions());
      long endPosition = writer.GetEndPosition();
      // The saved length is the end position minus the start position, cast to int.
      this.indexWriter.SetCurrentIndex((int) (endPosition - startPosition));
    }
    finally
    {
      // The buffer is replaced even when an exception is thrown, so each Emit starts empty.
      this.ResetBuffer();
    }
  }

  /// <summary>
  /// indexWriter is null until the first Emit, so items can only be added after that.
  /// </summary>
  protected override void WriteItem(RenderContext3 context) => this.indexWriter.AddItem(context);

  internal virtual PartWriterBase CreateFormatter()
  {
    // Buffers shorter than 200 bytes always pass through unchanged, whatever compression is set.
    // An unlisted compression value throws InvalidOperationException.
    if (this.buffer.Length < 200L)
      return new PassThroughFilter2();
    switch (this.GetContext().GetExportOptions().GetCompression())
    {
      case PartCompression.None:
        return new PassThroughFilter2();
      case PartCompression.Wrapped:
        return new WrappedStreamFormat();
      case PartCompression.Compressed:
        return new CompressedPartWriter();
      case PartCompression.Archived:
        return new ArchivedPartWriter();
      default:
        throw new System.InvalidOperationException(StringTable.GetString(1247211682));
    }
  }

  protected FieldIndexWriter GetDataWriter() => this.indexWriter;
}
