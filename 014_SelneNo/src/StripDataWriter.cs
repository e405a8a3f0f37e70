/*
 * Drives a JpegLsScanEncoder for one component index: Encode builds the encoder over the writer
 * and context, then wraps that component's entries from data, starting at startIndex, in a block
 * coder, and passes the coder to the encoder.
 */
using System.Collections.Generic;

internal sealed class StripDataWriter : JpegLsCodecBase
{
  private readonly IList<byte> data;
  private readonly int startIndex;
  private readonly ImageContext context;
  private readonly int componentIndex;

  public StripDataWriter(int componentIndex, IList<byte> data, int startIndex, ImageContext context)
  {
    this.componentIndex = componentIndex;
    this.data = data;
    this.startIndex = startIndex;
    this.context = context;
  }

  public override void Encode(BigEndianWriter3 writer)
  {
    JpegLsScanEncoder encoder = JpegLsCodecBase.CreateJpegLsEncoder(writer, this.context, this.context.ddxj());
    IBlockCoder coder = JpegLsCodecBase.CreateRawDecoder(this.componentIndex, this.data, this.startIndex, this.context, this.context.ddxv()[this.componentIndex]);
    encoder.cmgz(this.componentIndex, coder);
  }
}
