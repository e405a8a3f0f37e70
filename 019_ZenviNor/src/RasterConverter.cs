/*
 * Renders a region of a RasterCanvas to BMP in a temporary stream, then transcodes it as 24-bit
 * RGB into a new memory stream held by the returned bundle. Images that are not a RasterCanvas
 * raise NotSupportedException.
 */
using System;

internal static class RasterConverter
{
 public static StreamBundle Convert(RasterCanvas canvas)
 {
  return Convert((CadRasterImage2)canvas, (ZenviNor.RectangleF)canvas.__n18bb25ccec122b23cebc0db1());
 }
 public static StreamBundle Convert(CadRasterImage2 image, ZenviNor.RectangleF bounds)
 {
  RasterCanvas canvas = image as RasterCanvas;
  if (canvas == null)
  {
   throw new System.NotSupportedException(ResourceStrings2.GetString(-923685882));
  }
  // The int casts truncate toward zero, so an X of 10.7 and a width of 99.9 become 10 and 99.
  ZenviNor.Rectangle area = new ZenviNor.Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
  StreamBundle bundle = new StreamBundle();
  bundle.SetMemory(new System.IO.MemoryStream());
  using (System.IO.MemoryStream rendered = ImageStreamHelper.RenderToStream(canvas, area, ImageFormatId.GetBmp()))
  {
   // Rewound so the transcoder reads the BMP from its first byte.
   rendered.Position = 0L;
   ImageStreamHelper.TranscodeStream(rendered, bundle.GetMemory(), PixelFormat3.Format24bppRgb);
  }
  return bundle;
 }
}
