/*
 * Represents a DjVu chunk of type FGjp whose data is not decoded during parsing. ParseContent
 * records in the serialized dataOffset field the reader position where the data starts, then moves
 * the reader past that data.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Binary)]
internal sealed class ForegroundJpegChunk : DjvuChunk
{
  [Serialized]
  private long dataOffset;

  [DefaultConstructor]
  protected ForegroundJpegChunk()
  {
  }

  public ForegroundJpegChunk(ChunkReader reader, DjvuChunk parent, DjvuImage image)
    : base(reader, parent, image)
  {
  }

  public override ChunkTypes GetChunkType()
  {
    return ChunkTypes.FGjp;
  }

  protected override void ParseContent(ChunkReader reader)
  {
    dataOffset = reader.GetPosition();
    // The number of bytes skipped is whatever GetFlags returns.
    reader.SetPosition(reader.GetPosition() + GetFlags());
  }
}
