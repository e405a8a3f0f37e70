/// <summary>
/// Writes a long big-endian, filling from the last slot backward and keeping only its low byteCount
/// bytes; reads by shifting each byte in on the right, with no sign extension.
/// </summary>
internal sealed class BigEndianIntegerCodec : ByteConverter2
{
  public BigEndianIntegerCodec()
  {
  }

  public override CodecKind Kind => CodecKind.BigEndian;

  public override bool IsSigned() => false;

  protected override void WriteBigEndian(long value, int byteCount, byte[] buffer, int offset)
  {
    int lastIndex = offset + byteCount - 1;
    for (int index = 0; index < byteCount; ++index)
    {
      // Example: 0x0102 with byteCount 2 puts 0x01 at offset and 0x02 at offset + 1.
      buffer[lastIndex - index] = (byte) value;
      value >>= 8;
    }
  }

  protected override long ReadBigEndian(byte[] buffer, int offset, int count)
  {
    long result = 0;
    for (int index = 0; index < count; ++index)
      result = result << 8 | buffer[offset + index];
    return result;
  }
}
