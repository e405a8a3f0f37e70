/// <summary>
/// Copies a length-prefixed block of bytes from a BinaryOffsetReader and later writes it back
/// unchanged. The third short read gives the byte count, and the stream is moved back four bytes
/// before the block is copied.
/// </summary>
internal sealed class BinaryPayload2
{
    private byte[] payload;

    public static BinaryPayload2 ReadPayload(BinaryOffsetReader reader)
    {
      BinaryPayload2 result = new BinaryPayload2();
      reader.ReadShort();
      reader.ReadShort();
      int length = reader.ReadShort();
      reader.ReadByteAsShort();
      reader.GetBaseStream().Position -= 4;
      result.payload = reader.ReadBytes(length);
      return result;
    }

    public void WritePayload(OffsetWriter writer)
    {
      writer.Write(payload);
    }

    public int PayloadLength()
    {
      return payload.Length;
    }
}
