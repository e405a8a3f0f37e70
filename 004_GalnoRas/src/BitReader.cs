/*
 * Reads values from a byte array bit by bit, using a byte index and a bit index (0–7) that every
 * read method uses and advances. Bits are taken least significant first. Multi-byte values are
 * built little-endian, so an unaligned read takes the high bits of the current byte as its lowest
 * bits. SeekToByte and AlignToByte set the bit index back to 0, and GetInt32At reads at an
 * explicit offset without moving either index.
 */
#nullable disable
internal class BitReader
{
  protected byte[] buffer;
  protected int bytePosition;
  protected int bitPosition;

  public BitReader(byte[] data) => this.buffer = data;

  public BitReader(byte[] data, int bytePosition, int bitPosition)
  {
    this.buffer = data;
    this.bytePosition = bytePosition;
    this.bitPosition = bitPosition;
  }

  public byte[] GetBuffer() => this.buffer;

  public int GetBytePosition() => this.bytePosition;

  public int GetBitPosition() => this.bitPosition;

  public bool ReadBit()
  {
    // The shift binds tighter than the mask, so only bit bitPosition of the current byte survives,
    // and num is either 0 or a power of two up to 128.
    int num = (int) this.buffer[this.bytePosition] & 1 << this.bitPosition;
    if (this.bitPosition == 7)
    {
      ++this.bytePosition;
      this.bitPosition = 0;
    }
    else
      ++this.bitPosition;
    return num > 0;
  }

  public int ReadUInt16()
  {
    // Example: with bitPosition 3, the five high bits of the current byte become bits 0–4, the
    // next byte lands at bit 5 and the third at bit 13. The mask keeps 16 bits, and the byte index
    // moves by two with bitPosition unchanged, so exactly 16 bits are consumed.
    int value = (int) this.buffer[this.bytePosition] >> this.bitPosition;
    int shift = 8 - this.bitPosition;
    ++this.bytePosition;
    value |= (int) this.buffer[this.bytePosition] << shift;
    shift += 8;
    ++this.bytePosition;
    return (value | (int) this.buffer[this.bytePosition] << shift) & (int) ushort.MaxValue;
  }

  public int ReadInt32()
  {
    int value;
    if (this.bitPosition == 0)
    {
      value = (int) this.buffer[this.bytePosition] | (int) this.buffer[this.bytePosition + 1] << 8 | (int) this.buffer[this.bytePosition + 2] << 16 | (int) this.buffer[this.bytePosition + 3] << 24;
      this.bytePosition += 4;
    }
    else
    {
      // Unaligned, the 32 bits span five bytes: the fifth byte supplies the top bitPosition bits,
      // and its higher bits fall off the int.
      value = (int) this.buffer[this.bytePosition] >> this.bitPosition | (int) this.buffer[this.bytePosition + 1] << 8 - this.bitPosition | (int) this.buffer[this.bytePosition + 2] << 16 - this.bitPosition | (int) this.buffer[this.bytePosition + 3] << 24 - this.bitPosition | (int) this.buffer[this.bytePosition + 4] << 32 - this.bitPosition;
      this.bytePosition += 4;
    }
    return value;
  }

  public void AlignToByte()
  {
    // Moves to bit 0 of the next byte, even when bitPosition is already 0.
    ++this.bytePosition;
    this.bitPosition = 0;
  }

  public void SeekToByte(int position)
  {
    this.bytePosition = position;
    this.bitPosition = 0;
  }

  public int PeekInt32()
  {
    // Reads little-endian at bytePosition, ignoring bitPosition, and advances four bytes just like
    // ReadInt32's aligned path.
    int num = (int) this.buffer[this.bytePosition] | (int) this.buffer[this.bytePosition + 1] << 8 | (int) this.buffer[this.bytePosition + 2] << 16 | (int) this.buffer[this.bytePosition + 3] << 24;
    this.bytePosition += 4;
    return num;
  }

  public int GetInt32At(int offset)
  {
    return (int) this.buffer[offset] | (int) this.buffer[offset + 1] << 8 | (int) this.buffer[offset + 2] << 16 | (int) this.buffer[offset + 3] << 24;
  }
}
