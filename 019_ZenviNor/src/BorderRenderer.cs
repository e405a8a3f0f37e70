/*
 * Moves a rectangle of a raster canvas by fixed offsets and then fills the strips the move leaves
 * behind. SetBounds reads the area's pixels and lays them back at the area shifted left by offsetX
 * and up by offsetY. FillBorders then writes the bottom and right strips through TileWriter2,
 * using a FillOperation built from the canvas and its bits per pixel.
 */
using System;
using ZenviNor;

#nullable disable
internal sealed class BorderRenderer : IBoundsAware
{
  private readonly RasterCanvas image;
  private readonly int bitsPerPixel;
  private readonly int offsetY;
  private readonly int offsetX;

  internal BorderRenderer(RasterCanvas img, int bpp, int offsetY, int offsetX)
  {
    this.image = img;
    this.bitsPerPixel = bpp;
    this.offsetY = offsetY;
    this.offsetX = offsetX;
  }

  public void SetBounds(Rectangle normalizedArea)
  {
    // With both offsets zero the copy would land on itself, so nothing is read, moved or filled.
    if (this.offsetY == 0 && this.offsetX == 0)
      return;
    // Rectangle is built here with left first and top second, matching the order this constructor
    // takes.
    Rectangle destRect = new Rectangle(normalizedArea.Left - this.offsetX, normalizedArea.Top - this.offsetY, normalizedArea.Width, normalizedArea.Height);
    int[] numArray = this.image.ReadPixels(normalizedArea);
    this.image.Layout(destRect, numArray);
    this.FillBorders(normalizedArea);
  }

  private void FillBorders(Rectangle area)
  {
    Rectangle dest = Rectangle.Empty;
    int height = area.Height;
    // A positive offset sizes the strip only when the area does not start at zero and the offset
    // fits inside it; in every other non-zero case the strip covers the whole height.
    if (this.offsetY > 0 && area.Top > 0 && this.offsetY <= area.Height)
      height = this.offsetY;
    else if (this.offsetY == 0)
      height = 0;
    int width = area.Width;
    if (this.offsetX > 0 && area.Left > 0 && this.offsetX <= area.Width)
      width = this.offsetX;
    else if (this.offsetX == 0)
      width = 0;
    FillOperation operands = new FillOperation(this.image, this.bitsPerPixel);
    if (height > 0)
    {
      dest = new Rectangle(area.Left, area.Bottom - height, area.Width, height);
      TileWriter2.WriteTiles(dest, (IBoundsAware) operands, (IContentSource) this.image);
    }
    if (width <= 0)
      return;
    Rectangle rect = new Rectangle(area.Right - width, area.Top, width, area.Height);
    // After a bottom strip, the right strip is shortened so the corner is filled once; area 100x50
    // at (10,10) with offsets 5 and 3 gives bottom (10,55,100,5) and right (107,10,3,45).
    if (!dest.IsEmpty && !rect.Equals(dest))
      rect = new Rectangle(area.Right - width, area.Top, width, area.Height - height);
    TileWriter2.WriteTiles(rect, (IBoundsAware) operands, (IContentSource) this.image);
  }
}
