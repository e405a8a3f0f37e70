/*
 * Packs bits, most significant first, into bytes held in a memory stream. WriteBit fills
 * currentByte from bit 7 downward and writes it after the eighth bit. Flush must run before
 * ToArray, or a partial byte is left out.
 */
using System;
using System.IO;

internal sealed class BitWriter3 : IDisposable
{
  private MemoryStream stream;
  private BinaryWriter writer;
  private byte currentByte;
  private int bitCount;
  private bool disposed;

  public BitWriter3()
  {
    this.stream = new MemoryStream();
    this.writer = new BinaryWriter((Stream) this.stream);
  }

  public void WriteBit(int bit)
  {
    // Only 0 or 1 are expected here; any other value ORs extra bits into currentByte.
    this.currentByte = (byte) ((int) this.currentByte | bit << 7 - this.bitCount);
    ++this.bitCount;
    if (this.bitCount != 8)
      return;
    this.writer.Write(this.currentByte);
    this.currentByte = (byte) 0;
    this.bitCount = 0;
  }

  public void WriteBoolBit(bool bit) => this.WriteBit(bit ? 1 : 0);

  public void WriteBits(int value, int count)
  {
    checked
    {
      // Sends the low count bits from highest to lowest, so WriteBits(5, 3) writes 1, 0, 1.
      for (int index = count - 1; index >= 0; --index)
        this.WriteBit(value >> index & 1);
    }
  }

  public void Flush()
  {
    // The unused low bits of a partial byte stay zero as padding.
    if (this.bitCount <= 0)
      return;
    this.writer.Write(this.currentByte);
    this.currentByte = (byte) 0;
    this.bitCount = 0;
  }

  public byte[] ToArray() => this.stream.ToArray();

  public void Dispose() => this.Dispose(true);

  private void Dispose(bool disposing)
  {
    if (this.disposed)
      return;
    if (disposing)
      this.stream.Close();
    this.disposed = true;
  }
}
