/*
 * Reads and writes an optional RectangleF against a stream-filter state. Both read paths skip 4
 * bytes and store the rectangle returned by awuc; EncodeWithQuality does this only when its byte
 * argument is 1. EncodeWithTag passes the current value to the context's bzto.
 */
using System.IO;
using SelneNo;

internal sealed class RectangleFSerializer : IEncoder<OptionalValue<RectangleF>>
{
  public RectangleFSerializer()
  {
  }

  public void Encode(StreamFilterState a, OptionalValue<RectangleF> b)
  {
    // The 4 bytes ahead of the rectangle are skipped unread.
    a.GetStream().Seek(4L, SeekOrigin.Current);
    b.SetValue(a.GetReader().awuc());
  }

  public void EncodeWithQuality(StreamFilterState a, OptionalValue<RectangleF> b, byte c, int g)
  {
    if (c != (byte) 1)
      return;
    a.GetStream().Seek(4L, SeekOrigin.Current);
    b.SetValue(a.GetReader().awuc());
  }

  public void EncodeWithTag(StreamFilterState a, OptionalValue<RectangleF> b, ushort c)
  {
    a.GetContext().bzto(b.GetValue());
  }
}
