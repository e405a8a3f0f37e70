/*
 * DjVu chunk whose content is not parsed when it is read: ParseContent stores the reader's bqng
 * value and hands bqnh that value plus GetFlags(). GetChunks builds the SExpression array on its
 * first call by reopening the data at the stored offset through the subclass's OpenStream, then
 * caches it.
 */
using System;
using SelneNo.FileFormats.Djvu;

[Configuration(FormatKind.Serializable)]internal abstract partial class LazyChunkContainer : DjvuChunk {

  public LazyChunkContainer(ChunkReader reader, DjvuChunk parent, DjvuImage image) : base(reader, parent, image) {
  }

  [DefaultConstructor]public LazyChunkContainer():base() {
  }

  protected abstract ChunkReader OpenStream(long offset);

  [Serialized]long contentOffset;

  [Serialized]SExpression[] chunks;

  public SExpression[] GetChunks() {
    if (chunks == null)  {
      chunks = LoadChunks();
    } 

    return chunks;
  }

  /// <summary>
  /// Calling GetChunks first means a value is loaded before it is replaced.
  /// </summary>
  void SetChunks(SExpression[] value) {
    if (GetChunks() != value)  {
      chunks = value;
    } 

  }

  protected override void ParseContent(ChunkReader reader) {
    contentOffset = reader.bqng();
    reader.bqnh(reader.bqng() + GetFlags());
  }

  SExpression[] LoadChunks() {
    // A zero GetFlags() gives an empty array without opening a stream.
    if (GetFlags() == 0)  {
      return new SExpression[0];
    } 

    using (ChunkReader reader = OpenStream(contentOffset))  {
      string text = reader.bqnx();
      return bovc(text);
    } 
    
  }

  [Serializable]sealed class ChunkFactory {
    public static readonly ChunkFactory Instance = new ChunkFactory();

    public static Selector<string, SExpression> cache;

    internal SExpression CreateChunk(string text) {
      return new SExpression(text);
    }

  }

}
