/// <summary>
/// Read-only holder for image header values (height, channel count, bits per channel, color mode)
/// and two PackedValueTable objects; the constructor only passes the length field position on to
/// RecordBase.
/// </summary>
internal sealed class ImageHeaderInfo : RecordBase
  { 
  private int imageHeight;
  private short channelCount;
  private short bitsPerChannel;
  private ushort colorMode;
  private PackedValueTable lowTable;
  private PackedValueTable highTable;
  internal ImageHeaderInfo(long lengthFieldPosition ) :base(lengthFieldPosition) {}
  public int GetImageHeight() {  return  imageHeight;}
  public short GetChannelCount() {  return  channelCount;}
  public short GetBitsPerChannel() {  return  bitsPerChannel;}
  public ushort GetColorMode() {  return  colorMode;}
  public PackedValueTable GetLowTable() {  return  lowTable;}
  public PackedValueTable GetHighTable() {  return  highTable;}
}
