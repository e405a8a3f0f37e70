internal partial struct PackedColor4
{
  private readonly byte channelA;
  private readonly byte channelB;
  private readonly byte channelC;
  private readonly PackedColor4.ColorFormat format;
  private readonly int packedValue;

  /// <summary>
  /// Splits the value into bytes: bits 0–7 to channelA, 8–15 to channelB, 16–23 to channelC, top
  /// byte to format. For example, 0x01020304 gives A=4, B=3, C=2, format 1, with the whole value
  /// kept too.
  /// </summary>
  public PackedColor4(int value)
  {
    channelA = (byte) value;
    channelB = (byte) ((value & 65280) >> 8);
    channelC = (byte) ((value & 16711680) >> 16);
    format = (PackedColor4.ColorFormat) (byte) (((uint) value & 4278190080U) >> 24);
    packedValue = value;
  }

  public byte GetChannelA() => channelA;

  public byte GetChannelB() => channelB;

  public byte GetChannelC() => channelC;

  public PackedColor4.ColorFormat GetFormat() => format;

  public int GetPackedValue() => packedValue;
}
