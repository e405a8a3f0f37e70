/*
 * Holds a binary block whose payload is one flag byte followed by the data of one of two packers.
 * The TranslationTableSet is used when the compressed flag is set, otherwise the ToneCurve. Both
 * packers are sized by the channel count and created together. The flag alone decides which one
 * GetActiveBlock, GetFlags and ReadFields use.
 */
using System;
using System.Runtime.CompilerServices;
using SelneNo;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class ChunkedPayloadBlock : BinaryRecordBase
{
  [SerializedAttribute]
  private byte[][] chunks;
  [SerializedAttribute]
  private int channelCount;
  [SerializedAttribute]
  private bool compressed;
  [SerializedAttribute]
  private TranslationTableSet translationTables;
  [SerializedAttribute]
  private ToneCurve toneCurve;

  [DefaultConstructorAttribute]
  public ChunkedPayloadBlock(int a)
  {
    this.channelCount = a;
    this.SetCompressed(true);
    this.CreateBlocks();
  }

  public ChunkedPayloadBlock(byte[] a)
  {
    // Uses four channels and takes the flag from the first byte, where any non-zero value means
    // compressed. The array needs at least two bytes.
    this.channelCount = 4;
    this.Payload = a;
    this.SetCompressed(Convert.ToBoolean(a[0]));
    // Needed because SetCompressed(false) on a fresh instance returns early and leaves chunks
    // unallocated.
    this.EnsureChunks();
    this.CreateBlocks();
    this.LoadBlockData(a);
  }

  [SpecialName]
  public override int GetVersion() => 1668641398;

  [SpecialName]
  public override int GetFlags()
  {
    // One flag byte plus the packer bytes, aligned the same way ReadFields pads its output.
    return Alignment.AlignUp(1 + this.GetActiveBlock().GetCombinedBytes().Length);
  }

  [SpecialName]
  public override int GetReserved() => 4;

  public bool IsCompressed() => this.compressed;

  public void SetCompressed(bool a)
  {
    // Chunks are allocated only when the flag changes.
    if (a == this.compressed)
      return;
    this.compressed = a;
    this.EnsureChunks();
  }

  public byte[] GetChunk(int a) => this.chunks[a];

  public PixelPacker GetActiveBlock() => this.IsCompressed() ? (PixelPacker) this.translationTables : (PixelPacker) this.toneCurve;

  public override void ReadFields(StreamContainer a, int b)
  {
    this.WriteSignature(a);
    long pointer = a.Position;
    a.Write(new byte[1]{ Convert.ToByte(this.compressed) });
    byte[] bytes = this.GetActiveBlock().GetCombinedBytes();
    a.Write(bytes);
    Alignment.PadToAlignment(a, pointer);
  }

  public PixelPacker GetCurrentBlock() => this.IsCompressed() ? (PixelPacker) this.translationTables : (PixelPacker) this.toneCurve;

  private void LoadBlockData(byte[] a)
  {
    // Drops the leading flag byte and the last byte: a 10-byte payload yields bytes 1 to 8.
    byte[] dest = new byte[a.Length - 2];
    Array.Copy((Array) a, 1, (Array) dest, 0, dest.Length);
    this.GetActiveBlock().SetRowBytes(dest);
  }

  private void EnsureChunks()
  {
    if (this.chunks != null)
      return;
    this.chunks = new byte[this.channelCount][];
  }

  private void CreateBlocks()
  {
    this.toneCurve = new ToneCurve(this.channelCount);
    this.translationTables = new TranslationTableSet(this.channelCount);
  }
}
