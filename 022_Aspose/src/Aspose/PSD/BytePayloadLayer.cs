/*
 * Image context that stores a raw byte buffer, its bit depth and a version alongside the channel
 * source given to its base.
 */
namespace Aspose.PSD
{
  internal sealed class BytePayloadLayer : ImageContextBase
  {
    private readonly byte[] buffer;
    private readonly int bitsDepth;
    private readonly int version;

    internal BytePayloadLayer(ChannelSource info, byte[] buffer, int bitsDepth, int version)
      : base(info)
    {
      this.buffer = buffer;
      this.bitsDepth = bitsDepth;
      this.version = version;
    }
  }
}
