/*
 * Extractor that recognises a fixed set of delimiter bytes and builds KindProvider2 chunks.
 * __n30739c64ffaf20fea1bebacd succeeds only for a ByteMatchingReader whose TryMatchMark matches
 * with this reader.
 */
using System;
using System.Collections.Generic;

#nullable disable

internal sealed class TagReader : ExtractorBase
{
  private readonly List<byte> delimiters = new List<byte>()
  {
    Convert.ToByte(':'),
    Convert.ToByte('<'),
    Convert.ToByte('>'),
    Convert.ToByte('='),
    Convert.ToByte('7')
  };

  public TagReader()
  {
  }

  public override bool __n30739c64ffaf20fea1bebacd(IHasFlag value, out DataChunk3 result)
  {
    ByteMatchingReader reader = value as ByteMatchingReader;
    result = null;
    return reader != null && reader.TryMatchMark(this, out result);
  }

  internal bool IsDelimiter(byte byte1)
  {
    // The high bit is cleared first, so 0xBA (0x3A | 0x80) matches ':' just as 0x3A does.
    byte masked = (byte) (byte1 & 127);
    foreach (byte delimiter in this.delimiters)
    {
      if (delimiter == masked)
        return true;
    }
    return false;
  }

  internal DataChunk3 CreateChunk(long intLength, byte[] value)
  {
    return new KindProvider2(intLength, value);
  }
}
