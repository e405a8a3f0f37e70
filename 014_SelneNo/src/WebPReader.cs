/*
 * Checks a stream for a fixed 8-byte signature and reads the length-prefixed payload that follows,
 * wrapped as an ObjectLock.
 */
#nullable disable
using SelneNo;

[TagAttribute]
internal sealed class WebPReader : IStreamProbe
{
  public bool IsValidHeader(StreamContainer stream, int startPosition)
  {
    bool flag = false;
    byte[] buffer = new byte[8];
    // Reads from the stream's current position, not from startPosition; a short read returns
    // false, and both 4-byte words are compared big-endian.
    if (stream.Read(buffer) == 8)
    {
      int num1 = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
      int num2 = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
      flag = num1 == 943868237 && num2 == 1819504742;
    }
    return flag;
  }

  public ResourceBase ReadHeader(
    StreamContainer stream,
    int startOffset)
  {
    stream.Seek(8L, SeekOrigin.Begin);
    int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
    // The length must be non-negative and fit in the bytes left after the prefix, else
    // InvalidDataException. ReadHeader seeks to offset 8 itself and ignores startOffset.
    if (count < 0 || (long) count > stream.Stream.Length - stream.Stream.Position)
      throw new System.IO.InvalidDataException();
    byte[] data = PsdIoHelpers.ReadBytes(stream, count);
    return new ObjectLock(data);
  }
}
