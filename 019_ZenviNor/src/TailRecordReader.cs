/*
 * Reads a 12-byte big-endian record: a tag, a 32-bit cache key and four reserved bytes. The tag is
 * checked before the rest is read, so a tag other than Signature throws with the last eight bytes
 * unread.
 */
#nullable enable
internal sealed class TailRecordReader : DecoderBase
{
  private byte[] reserved;

  public override void Process(BinaryStreamReader6 dgvin)
  {
    this.source = (ColorSpaceTag2) (int) dgvin.ReadBigEndianUInt32();
    this.Initialize();
    this.cacheKey = dgvin.ReadBigEndianUInt32();
    this.reserved = dgvin.ReadBytes(4);
  }

  protected override void Initialize()
  {
    if (this.source != ColorSpaceTag2.Signature)
      throw new InvalidFormatException();
  }
}
