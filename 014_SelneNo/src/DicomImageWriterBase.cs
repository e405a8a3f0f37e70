/*
 * Writes a rectangle of a raster image to the stream as packed pixel bytes, leaving each pixel's
 * byte layout to subclasses through GetBytesPerPixel and WritePixel. WritePixels compares the
 * requested area with the image bounds. An area fully inside is written as one pixel run and an
 * area fully outside as background. A partly overlapping area is written as background rows above,
 * padded rows for the overlap, then background rows below. Background pixels get colour only when
 * the image has a background colour that is not black; otherwise their bytes stay zero.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal abstract class DicomImageWriterBase : DicomWriterBase
{
  protected abstract int GetBytesPerPixel();

  protected abstract void WritePixel(int index, byte red, byte green, byte blue, byte[] buffer);

  protected DicomImageWriterBase(Stream stream, RasterImage raster, DicomOptions saveOptions)
    : base(stream, raster, saveOptions)
  {
  }

  /// <summary>
  /// An area entirely outside the bounds yields Width × Height background pixels; for example, a
  /// 10×5 area gives 50.
  /// </summary>
  public override void WritePixels(Rectangle area)
  {
    Rectangle bounds = this.GetRasterImage().Bounds;
    if (area.IntersectsWith(bounds))
    {
      if (bounds.Contains(area))
      {
        int[] pixels = this.GetArgb32Pixels(area);
        this.WritePixelRun(pixels, 0, pixels.Length);
      }
      else
      {
        // Only the visible part is read from the image; WritePartialRegion makes up the rest as
        // background.
        Rectangle intersection = Rectangle.Intersect(bounds, area);
        this.WritePartialRegion(area, intersection, this.GetArgb32Pixels(intersection));
      }
    }
    else
      this.WriteBackground(area.Width * area.Height);
  }

  /// <summary>
  /// Example: an area of (0,0,10,10) with visible part (2,3,6,4) writes 10×3 background pixels
  /// above. It then writes 4 rows of 2 background, 6 image and 2 background pixels in one buffer,
  /// and finally 10×3 background pixels below.
  /// </summary>
  private void WritePartialRegion(Rectangle area, Rectangle visible, int[] pixels)
  {
    this.WriteBackground(area.Width * (visible.Top - area.Top));
    // When the widths match there is no side padding, so the pixel array goes out directly as one
    // run.
    if (area.Width == visible.Width)
    {
      this.WritePixelRun(pixels, 0, pixels.Length);
    }
    else
    {
      int offset = 0;
      int leftCount = visible.Left - area.Left;
      int rightCount = area.Right - visible.Right;
      // One buffer covers all visible rows, and rowsIndex advances by exactly area.Width per row,
      // which keeps the rows aligned.
      byte[] rows = this.AllocateBuffer(area.Width * visible.Height);
      int rowsIndex = 0;
      for (int row = 0; row < visible.Height; ++row)
      {
        this.FillBackground(rows, rowsIndex, leftCount);
        rowsIndex += leftCount;
        this.FillPixelRun(rows, rowsIndex, pixels, offset, visible.Width);
        rowsIndex += visible.Width;
        offset += visible.Width;
        this.FillBackground(rows, rowsIndex, rightCount);
        rowsIndex += rightCount;
      }
      this.GetStream().Write(rows, 0, rows.Length);
    }
    this.WriteBackground(area.Width * (area.Bottom - visible.Bottom));
  }

  private void WritePixelRun(int[] pixels, int offset, int count)
  {
    byte[] buffer = this.AllocateBuffer(count);
    this.FillPixelRun(buffer, 0, pixels, offset, count);
    this.GetStream().Write(buffer, 0, buffer.Length);
  }

  private void FillPixelRun(byte[] buffer, int start, int[] pixels, int offset, int count)
  {
    for (int index = 0; index < count; ++index)
    {
      int argb = pixels[offset + index];
      // The casts to byte keep the low 8 bits, so each shift selects one channel; the alpha byte
      // is dropped.
      byte red = (byte) (argb >> 16);
      byte green = (byte) (argb >> 8);
      byte blue = (byte) argb;
      this.WritePixel(start + index, red, green, blue, buffer);
    }
  }

  private void FillBackground(byte[] buffer, int start, int a)
  {
    if (!this.GetRasterImage().HasBackgroundColor)
      return;
    Color backgroundColor = this.GetRasterImage().BackgroundColor;
    if (backgroundColor.R > 0 || backgroundColor.G > 0 || backgroundColor.B > 0)
    {
      for (int index = 0; index < a; ++index)
        this.WritePixel(start + index, backgroundColor.R, backgroundColor.G, backgroundColor.B, buffer);
    }
  }

  /// <summary>
  /// The byte size is the pixel count times GetBytesPerPixel, passed through
  /// EvenRounder.RoundUpToEven. Callers index by pixel, so WritePixel must turn a pixel index into
  /// a byte offset.
  /// </summary>
  private byte[] AllocateBuffer(int a) => new byte[EvenRounder.RoundUpToEven(a * this.GetBytesPerPixel())];

  private void WriteBackground(int a)
  {
    // A count of zero writes nothing; this happens when the visible part touches the top or bottom
    // edge of the area.
    if (a == 0)
      return;
    byte[] buffer = this.AllocateBuffer(a);
    this.FillBackground(buffer, 0, a);
    this.GetStream().Write(buffer, 0, buffer.Length);
  }
}
