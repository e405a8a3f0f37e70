/*
 * ITextStream adapter that delegates every read, write, flush and position call to one RingBuffer,
 * built from a width and height or from another instance's buffer.
 */
using System;

#nullable disable
internal sealed class MemoryBuffer : ITextStream
{
  private readonly RingBuffer buffer;

  public MemoryBuffer(int width, int height) => this.buffer = new RingBuffer(width, height);

  public MemoryBuffer(MemoryBuffer other) => this.buffer = new RingBuffer(other.buffer);

  /// <summary>
  /// The text joins two looked-up strings with ebvy() and ebvx(), each multiplied by 8.
  /// </summary>
  public string ReadText() => StringTable2.Lookup(-2077768312) + (this.buffer.ebvy() * 8).ToString() + StringTable2.Lookup(-2076875419) + (this.buffer.ebvx() * 8).ToString();

  public void Attach(ICipherParameters compressor)
  {
    ChunkContainer container;
    // A ChunkContainer is used as given, a KeyParameter is turned into one from crcf(), and any
    // other type throws with its type name; a container whose ccym() is null is also rejected.
    if (compressor is ChunkContainer)
    {
      container = (ChunkContainer) compressor;
    }
    else
    {
      if (!(compressor is KeyParameter))
        throw new ArgumentException(StringTable2.Lookup(-2077768257) + TypeNameFormatter2.akeo((object) compressor));
      container = new ChunkContainer.ChunkSnapshot().ccys(((KeyParameter) compressor).crcf()).ccys();
    }
    if (container.ccym() == null)
      throw new ArgumentException(StringTable2.Lookup(-2077768253));
    this.buffer.ebvx(container);
  }

  public int GetPosition() => this.buffer.ebvx();

  public void Flush() => this.buffer.ebwa();

  public void WriteByte(byte element) => this.buffer.ebvx(element);

  public void WriteBytes(byte[] sourceArray, int startIndex, int count)
  {
    this.buffer.ebvx(sourceArray, startIndex, count);
  }

  public int ReadBytes(byte[] bytes, int startIndex) => this.buffer.ebvx(bytes, startIndex);
}
