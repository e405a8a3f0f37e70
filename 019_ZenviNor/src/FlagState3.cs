/*
 * ReedSolomonCodec set up with an interleaving flag and a total data length.
 */
#nullable disable

internal sealed class FlagState3 : ReedSolomonCodec
{
  public FlagState3(bool value, int intLength)
  {
    this.interleaved = value;
    this.totalDataLength = intLength;
  }
}
