/*
 * Plays a WMF DIB bit-block-transfer record against a target. In one mode it only reports the
 * record's destination rectangle to the target. Otherwise it passes the bitmap, positions, size
 * and raster operation to the target's renderer.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class DibBitBltPlayer : WmfRecordHandler
{
  public override void Play(WmfObject a, bool b, IPositionable c)
  {
    if (!(a is WmfDibBitBlt wmfDibBitBlt))
      throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312921183) + a.GetType().Name);
    // When b is true, only the placement is recorded, sized from Width and Height, and no pixels
    // are drawn.
    if (b)
    {
      c.SetPosition(new Rectangle(wmfDibBitBlt.DstPos, new Size((int) wmfDibBitBlt.Width, (int) wmfDibBitBlt.Height)));
    }
    else
    {
      BitmapRenderer renderer = c.__n5494c4c189119ddac4bbeb55();
      WmfDeviceIndependentBitmap source = wmfDibBitBlt.Source;
      Point dstPos = wmfDibBitBlt.DstPos;
      int x = dstPos.X;
      dstPos = wmfDibBitBlt.DstPos;
      int y = dstPos.Y;
      int width = (int) wmfDibBitBlt.Width;
      int height = (int) wmfDibBitBlt.Height;
      WmfTernaryRasterOperation rasterOperation = wmfDibBitBlt.RasterOperation;
      Point srcPos = wmfDibBitBlt.SrcPos;
      int sourceX = srcPos.X;
      srcPos = wmfDibBitBlt.SrcPos;
      int sourceY = srcPos.Y;
      // The source bitmap's colors are passed as palette indices.
      renderer.PlayBitBlt(source, x, y, width, height, rasterOperation, sourceX, sourceY, null, 0, EmfDibColors.DIB_PAL_INDICES);
    }
  }
}
