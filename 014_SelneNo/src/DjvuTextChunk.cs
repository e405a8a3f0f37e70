/*
 * Models a Djvu record whose chunk type is reported as Txtz; construction is passed to DjvuRecord,
 * and its data is opened by chaining the given position and then its own flags through the base
 * reader.
 */
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

/// <summary>
/// Represents a Djvu text chunk
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class DjvuTextChunk : DjvuRecord
{
  [DefaultConstructor]
  private protected DjvuTextChunk()
  {
  }

  public DjvuTextChunk(ChunkReader reader, DjvuChunk chunk, DjvuImage image)
    : base(reader, chunk, image)
  {
  }

  [SpecialName]
  public override ChunkTypes GetChunkType()
  {
    return ChunkTypes.Txtz;
  }

  protected override ChunkReader OpenStream(long position)
  {
    return this.GetReader().bqny(position).bqnj(this.GetFlags());
  }
}
