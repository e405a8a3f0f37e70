/*
 * Draws a tile image into a Bitmap, an int ARGB list, a long array or a packed raw byte buffer.
 * Each Render walks the tiles in array order and takes the first whose minimum width and height
 * the target meets. It gives the current pixels to the cache, if any, then either blends the tile
 * over the target at the tile's alpha or copies it in. When no tile fits, it draws both diagonals
 * of the target as dashed lines of alternating light and dark pixels, clipped to the area
 * rectangle like the tile drawing.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Bitmap = System.Drawing.Bitmap;

internal sealed partial class ImageRasterizer2 : PixelBlitterBase
{
  /// <summary>
  /// Candidate tiles are searched front to back and the first that fits wins, so their order
  /// matters.
  /// </summary>
  private readonly RenderTile[] tiles;
  private readonly SmallTileSettings smallTile = new SmallTileSettings();
  private readonly RasterData rasterData = new RasterData();

  public ImageRasterizer2()
  {
    // Default set: rasterData is tried before smallTile.
    this.tiles = new RenderTile[2]
    {
      (RenderTile) this.rasterData,
      (RenderTile) this.smallTile
    };
  }

  public ImageRasterizer2(RenderTile metrics)
  {
    // Only the given tile is used; a target smaller than its minimums always falls back to the
    // dashed diagonals.
    this.tiles = new RenderTile[1]
    {
      metrics
    };
  }

  public RenderTile[] GetTiles()
  {
    return this.tiles;
  }

  /// <summary>
  /// Returns the fitting tile's bounds, or the given bounds unchanged when no tile fits.
  /// </summary>
  public override Rectangle GetBoundsFor(Rectangle bounds) => this.FindTile(bounds, out RenderTile _);

  public Rectangle FindTile(
    Rectangle bounds,
    out RenderTile metrics)
  {
    // These are the results when no tile qualifies: the input bounds and a null tile.
    Rectangle rectangle = bounds;
    metrics = (RenderTile) null;
    foreach (RenderTile tile in this.GetTiles())
    {
      // Both minimums must be met; for example, a 40x10 target fails a tile that needs height 16
      // even if its width passes.
      if (bounds.Width >= tile.MinWidth() && bounds.Height >= tile.MinHeight())
      {
        metrics = tile;
        rectangle = tile.GetBounds();
        break;
      }
    }
    return rectangle;
  }

  public override void Render(Bitmap dest, IColorPalette palette, BoundsTileCache cache)
  {
    // The whole bitmap is the target size used to choose a tile.
    Rectangle trgBounds = new Rectangle(0, 0, dest.Width, dest.Height);
    RenderTile tile;
    Rectangle tileBounds = this.FindTile(trgBounds, out tile);
    // The buffer covers only tileBounds. That is the tile's bounds when one fits, or the whole
    // bitmap in the fallback, so the dashed lines can index it as full-bitmap rows.
    int[] srcBuffer = new int[tileBounds.Width * tileBounds.Height];
    BitmapPixelCopier.ReadArgbPixelsRegion(dest, srcBuffer, tileBounds);
    // The cache receives the pixels before any drawing changes them.
    cache?.WriteIntTile(trgBounds, srcBuffer, tileBounds);
    if (tile != null)
    {
      if (tile.IsBlended())
        BlendTile(tileBounds, (IList<int>) srcBuffer, tile.GetBounds(), tile.GetAlpha(), tile.Data(), palette, cache);
      else
        CopyTile(tileBounds, (IList<int>) srcBuffer, tile.GetBounds(), tile.GetAlpha(), tile.Data(), palette, cache);
    }
    else
    {
      DrawDashedLine(0, 0, dest.Width - 1, dest.Height - 1, tileBounds, palette, (IList<int>) srcBuffer);
      DrawDashedLine(dest.Width - 1, 0, 0, dest.Height - 1, tileBounds, palette, (IList<int>) srcBuffer);
    }
    // Writes the changed region back through the palette, the last step on both paths.
    BitmapPixelCopier.WriteArgbPixels(dest, srcBuffer, tileBounds, palette);
  }

  public override void Render(
    IList<int> buffer,
    Rectangle area,
    IObjectWithBounds obj,
    IColorPalette palette,
    BoundsTileCache cache)
  {
    // obj is checked first because its Width, Height and Bounds drive both the tile choice and the
    // fallback.
    if (obj == null)
      throw new ArgumentNullException(StringTable.GetString(1522778984));
    bool flag = false;
    foreach (RenderTile tile in this.GetTiles())
    {
      if (obj.Width >= tile.MinWidth() && obj.Height >= tile.MinHeight())
      {
        // The cache receives the buffer before drawing, the same as in the fallback below.
        cache?.WriteIntListTile(obj.Bounds, buffer, area);
        if (tile.IsBlended())
          BlendTile(area, buffer, tile.GetBounds(), tile.GetAlpha(), tile.Data(), palette, cache);
        else
          CopyTile(area, buffer, tile.GetBounds(), tile.GetAlpha(), tile.Data(), palette, cache);
        flag = true;
        break;
      }
    }
    // A matching tile ends rendering here; otherwise control falls through to the dashed X.
    if (flag)
      return;
    cache?.WriteIntListTile(obj.Bounds, buffer, area);
    // Two diagonals, top-left to bottom-right and top-right to bottom-left, in object coordinates
    // clipped to area.
    DrawDashedLine(0, 0, obj.Width - 1, obj.Height - 1, area, palette, buffer);
    DrawDashedLine(obj.Width - 1, 0, 0, obj.Height - 1, area, palette, buffer);
  }

  /// <summary>
  /// Same selection and fallback as the int list overload, but for 64-bit wide pixels through the
  /// long tile and line routines.
  /// </summary>
  public override void RenderLongs(
    long[] buffer,
    Rectangle area,
    IObjectWithBounds obj,
    IColorPalette palette,
    BoundsTileCache cache)
  {
    if (obj == null)
      throw new ArgumentNullException(StringTable.GetString(1522778973));
    bool flag = false;
    foreach (RenderTile tile in this.GetTiles())
    {
      if (obj.Width >= tile.MinWidth() && obj.Height >= tile.MinHeight())
      {
        cache?.WriteLongTile(obj.Bounds, buffer, area);
        if (tile.IsBlended())
          BlendLongTile(area, buffer, tile.GetBounds(), tile.GetAlpha(), tile.Data(), palette, cache);
        else
          CopyLongTile(area, buffer, tile.GetBounds(), tile.GetAlpha(), tile.Data(), palette, cache);
        flag = true;
        break;
      }
    }
    if (flag)
      return;
    cache?.WriteLongTile(obj.Bounds, buffer, area);
    DrawDashedLongLine(0, 0, obj.Width - 1, obj.Height - 1, area, palette, buffer);
    DrawDashedLongLine(obj.Width - 1, 0, 0, obj.Height - 1, area, palette, buffer);
  }

  /// <summary>
  /// Raw-byte counterpart. Only the copy path and the dashed fallback receive background and
  /// context; the blend path does not.
  /// </summary>
  public override void Render(
    byte[] buffer,
    RawDataSettings settings,
    Rectangle area,
    IObjectWithBounds obj,
    BoundsTileCache cache,
    object background,
    ColorTransformContext context)
  {
    if (obj == null)
      throw new ArgumentNullException(StringTable.GetString(1522778950));
    bool flag = false;
    foreach (RenderTile tile in this.GetTiles())
    {
      if (obj.Width >= tile.MinWidth() && obj.Height >= tile.MinHeight())
      {
        cache?.WriteRawTile(obj.Bounds, buffer, area, settings);
        if (tile.IsBlended())
          BlendRawTile(area, buffer, settings, tile.GetBounds(), tile.GetAlpha(), tile.Data(), cache);
        else
          CopyRawTile(area, buffer, settings, tile.GetBounds(), tile.GetAlpha(), tile.Data(), cache, background, context);
        flag = true;
        break;
      }
    }
    if (flag)
      return;
    cache?.WriteRawTile(obj.Bounds, buffer, area, settings);
    DrawDashedRawLine(0, 0, obj.Width - 1, obj.Height - 1, area, buffer, settings, background, context);
    DrawDashedRawLine(obj.Width - 1, 0, 0, obj.Height - 1, area, buffer, settings, background, context);
  }

  /// <summary>
  /// Walks from (x0, y0) to (x1, y1) in integer Bresenham steps. Each visited pixel inside area is
  /// colored by the parity of its rounded distance to the end point, measured in units of the
  /// average length per step.
  /// </summary>
  private static void DrawDashedLine(
    int x0,
    int y0,
    int x1,
    int y1,
    Rectangle area,
    IColorPalette palette,
    IList<int> buffer)
  {
    int deltaX = Math.Abs(x1 - x0);
    int deltaY = Math.Abs(y1 - y0);
    int stepX = x0 < x1 ? 1 : -1;
    int stepY = y0 < y1 ? 1 : -1;
    // Bresenham error term, held as a long so that doubling it below is done in 64 bits.
    long error = deltaX - deltaY;
    int spanX = Math.Abs(x0 - x1) + 1;
    int spanY = Math.Abs(y0 - y1) + 1;
    int steps = Math.Max(spanX, spanY);
    // The line's length divided by the number of pixels plotted; for example, (0,0) to (3,3) gives
    // spans 4 and 4, steps 4, and sqrt(32)/4 ≈ 1.414.
    double segmentLength = Math.Sqrt((double) (spanX * spanX + spanY * spanY)) / steps;
    int light = ColorUtils.GetWhiteArgb();
    int dark = ColorUtils.GetBlackArgb();
    if (palette != null)
    {
      // With a palette, both dash colors are snapped to their nearest palette entries, so this
      // line writes only palette colors.
      light = palette.GetArgb32Color(palette.GetNearestColorIndex(light));
      dark = palette.GetArgb32Color(palette.GetNearestColorIndex(dark));
    }
    while (true)
    {
      if (area.Contains(x0, y0))
      {
        int offsetX = x0 - x1;
        int offsetY = y0 - y1;
        // Distance to the end in step units, rounded. In the (0,0)-(3,3) example the points get 3,
        // 2, 1, 0, so they are drawn dark, light, dark, light.
        int distance = (int) (Math.Sqrt((double) (offsetX * offsetX + offsetY * offsetY)) / segmentLength + 0.5);
        // Row-major index relative to area's top-left corner, with area.Width as the stride.
        int index = x0 - area.Left + (y0 - area.Top) * area.Width;
        buffer[index] = distance % 2 == 0 ? light : dark;
      }
      // Stops after the end point itself has been plotted.
      if (x0 == x1 && y0 == y1)
        break;
      // Either or both coordinates step; when both tests pass, the move is diagonal.
      long doubledError = error * 2L;
      if (doubledError > -deltaY)
      {
        error -= deltaY;
        x0 += stepX;
      }
      if (doubledError < deltaX)
      {
        error += deltaX;
        y0 += stepY;
      }
    }
  }

  /// <summary>
  /// Same walk and dash pattern as DrawDashedLine, writing into a long buffer.
  /// </summary>
  private static void DrawDashedLongLine(
    int x0,
    int y0,
    int x1,
    int y1,
    Rectangle area,
    IColorPalette palette,
    long[] buffer)
  {
    int deltaX = Math.Abs(x1 - x0);
    int deltaY = Math.Abs(y1 - y0);
    int stepX = x0 < x1 ? 1 : -1;
    int stepY = y0 < y1 ? 1 : -1;
    long error = deltaX - deltaY;
    int spanX = Math.Abs(x0 - x1) + 1;
    int spanY = Math.Abs(y0 - y1) + 1;
    int steps = Math.Max(spanX, spanY);
    double segmentLength = Math.Sqrt((double) (spanX * spanX + spanY * spanY)) / steps;
    int light = ColorUtils.GetWhiteArgb();
    int dark = ColorUtils.GetBlackArgb();
    if (palette != null)
    {
      light = palette.GetArgb32Color(palette.GetNearestColorIndex(light));
      dark = palette.GetArgb32Color(palette.GetNearestColorIndex(dark));
    }
    // The dash colors are converted to wide form once, outside the loop.
    long wideLight = ColorUtils.ArgbToWide(light);
    long wideDark = ColorUtils.ArgbToWide(dark);
    while (true)
    {
      if (area.Contains(x0, y0))
      {
        int offsetX = x0 - x1;
        int offsetY = y0 - y1;
        int distance = (int) (Math.Sqrt((double) (offsetX * offsetX + offsetY * offsetY)) / segmentLength + 0.5);
        int index = x0 - area.Left + (y0 - area.Top) * area.Width;
        buffer[index] = distance % 2 == 0 ? wideLight : wideDark;
      }
      if (x0 == x1 && y0 == y1)
        break;
      long doubledError = error * 2L;
      if (doubledError > -deltaY)
      {
        error -= deltaY;
        x0 += stepX;
      }
      if (doubledError < deltaX)
      {
        error += deltaX;
        y0 += stepY;
      }
    }
  }

  /// <summary>
  /// Same walk and dash pattern, but each pixel is written straight into the packed scanlines of
  /// the raw buffer, following settings.PixelDataFormat.
  /// </summary>
  private static void DrawDashedRawLine(
    int x0,
    int y0,
    int x1,
    int y1,
    Rectangle area,
    byte[] buffer,
    RawDataSettings settings,
    object background,
    ColorTransformContext context)
  {
    int deltaX = Math.Abs(x1 - x0);
    int deltaY = Math.Abs(y1 - y0);
    int stepX = x0 < x1 ? 1 : -1;
    int stepY = y0 < y1 ? 1 : -1;
    long error = deltaX - deltaY;
    int[] packedColors = null;
    byte[][] channelColors = null;
    int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
    // CMYK formats get one byte table per dash color with one byte per channel; other formats get
    // two packed values from ComputeColorRange.
    if (settings.PixelDataFormat == PixelDataFormat.Cmyk || settings.PixelDataFormat == PixelDataFormat.Cmyka)
    {
      channelColors = PixelDataConverter.BuildChannelTables(ColorUtils.GetWhiteArgb(), ColorUtils.GetBlackArgb(), (byte) 255, settings, background, context);
    }
    else
    {
      packedColors = PixelDataConverter.ComputeColorRange((byte) 255, settings, background, context);
      // Left-aligns each packed value in 32 bits so that its top bits are the pixel's bits; for
      // example, 4 bits per pixel gives shift 28 and turns 0xF into 0xF0000000.
      int shift = 32 - bitsPerPixel;
      packedColors[0] = packedColors[0] << shift;
      packedColors[1] = packedColors[1] << shift;
    }
    int lineSize = settings.LineSize;
    int top = area.Top;
    // The buffer starts at area.Left, so this many bytes are subtracted from every absolute byte
    // offset.
    int leftOffset = area.Left * bitsPerPixel / 8;
    int spanX = Math.Abs(x0 - x1) + 1;
    int spanY = Math.Abs(y0 - y1) + 1;
    int steps = Math.Max(spanX, spanY);
    double segmentLength = Math.Sqrt((double) (spanX * spanX + spanY * spanY)) / steps;
    while (true)
    {
      if (area.Contains(x0, y0))
      {
        int offsetX = x0 - x1;
        int offsetY = y0 - y1;
        int distance = (int) (Math.Sqrt((double) (offsetX * offsetX + offsetY * offsetY)) / segmentLength + 0.5);
        int colorIndex = 1;
        if (distance % 2 == 0)
          colorIndex = 0;
        // Absolute bit position of x0 in its row; for example, 4 bits per pixel at x0 = 3 gives
        // bit 12, which is byte 1 at bit offset 4.
        int bitPosition = x0 * bitsPerPixel;
        int byteIndex = (y0 - top) * lineSize + bitPosition / 8 - leftOffset;
        int bitsLeft = bitsPerPixel;
        int bitOffset = bitPosition % 8;
        int bitsToWrite = Math.Min(8 - bitOffset, bitsLeft);
        int freeBits = 8 - bitOffset;
        if (packedColors != null)
        {
          int value = packedColors[colorIndex];
          // Puts the pixel's top bits into the free low bits of the current byte while keeping
          // that byte's other bits, then continues in whole bytes. In the 4-bit example freeBits
          // and bitsToWrite are both 4 and the mask is 0x0F, so the low nibble is replaced and the
          // loop ends. A 16-bit pixel at offset 0 writes two full bytes.
          while (bitsToWrite > 0)
          {
            byte bits = (byte) (value >> (32 - freeBits));
            int mask = (1 << freeBits) - 1;
            mask &= ~((1 << (freeBits - bitsToWrite)) - 1);
            bits = (byte) (bits & mask);
            byte current = (byte) (buffer[byteIndex] & ~mask);
            current |= bits;
            buffer[byteIndex] = current;
            value <<= bitsToWrite;
            freeBits = 8;
            bitsLeft -= bitsToWrite;
            bitsToWrite = Math.Min(8, bitsLeft);
            byteIndex++;
          }
        }
        else
        {
          // The channel tables write one byte per channel in order, starting at the pixel's byte.
          int channelsCount = settings.PixelDataFormat.ChannelsCount;
          byte[] color = channelColors[colorIndex];
          for (int channel = 0; channel < channelsCount; channel++)
          {
            buffer[byteIndex] = color[channel];
            byteIndex++;
          }
        }
      }
      if (x0 == x1 && y0 == y1)
        break;
      long doubledError = error * 2L;
      if (doubledError > -deltaY)
      {
        error -= deltaY;
        x0 += stepX;
      }
      if (doubledError < deltaX)
      {
        error += deltaX;
        y0 += stepY;
      }
    }
  }

  /// <summary>
  /// Source-over blend of the tile at its single constant alpha onto the target pixels in the
  /// overlap of area and tileBounds; the tile's own per-pixel alpha is not read. Each channel
  /// becomes (tile*a + target*t*(1-a)) / (a + t*(1-a)). For example, alpha 128 over an opaque
  /// target gives result alpha 1, and tile red 200 over target red 100 gives 200*0.502 + 100*0.498
  /// ≈ 150.
  /// </summary>
  private static void BlendTile(
    Rectangle area,
    IList<int> buffer,
    Rectangle tileBounds,
    byte alpha,
    byte[] data,
    IColorPalette palette,
    BoundsTileCache cache)
  {
    Rectangle overlap = Rectangle.Intersect(area, tileBounds);
    // Does nothing when the overlap is empty or starts at a negative coordinate.
    if (overlap.X >= 0 && overlap.Y >= 0 && overlap.Width > 0 && overlap.Height > 0)
    {
      CachedColorPalette cachedPalette = null;
      int transparent = 0;
      // With a palette, lookups go through a CachedColorPalette, and the fully transparent value 0
      // is replaced by its nearest palette color.
      if (palette != null && palette.EntriesCount != 0)
      {
        cachedPalette = new CachedColorPalette(palette);
        int transparentIndex = cachedPalette.GetNearestColorIndex(transparent);
        transparent = palette.GetArgb32Color(transparentIndex);
      }
      // The reader gets no palette, so blending uses unquantized tile colors and only the blended
      // result is snapped to the palette.
      PixelBufferReader reader = new PixelBufferReader(alpha, data, tileBounds, null);
      Rectangle relative = overlap;
      relative.Offset(-area.X, -area.Y);
      // Buffer index of the overlap's top-left corner, relative to area.
      int rowStart = relative.X + relative.Y * area.Width;
      // Tile pixels for the whole overlap, stored row after row, each row overlap.Width long.
      int[] tilePixels = reader.ReadRow(overlap);
      for (int row = 0; row < overlap.Height; row++)
      {
        int tileIndex = row * overlap.Width;
        int index = rowStart;
        for (int column = 0; column < overlap.Width; column++)
        {
          int pixel = buffer[index];
          int pixelAlpha = pixel >> 24 & 255;
          int red = pixel >> 16 & 255;
          int green = pixel >> 8 & 255;
          int blue = pixel & 255;
          double sourceAlpha = alpha / 255d;
          double targetAlpha = pixelAlpha / 255d;
          double inverseAlpha = 1d - sourceAlpha;
          double resultAlpha = sourceAlpha + targetAlpha * inverseAlpha;
          // When both alphas are zero the result alpha is zero and the division would be by zero,
          // so the transparent color is written instead.
          if (alpha != 0 || pixelAlpha != 0)
          {
            byte resultRed = (byte) (((tilePixels[tileIndex] >> 16 & 255) * sourceAlpha + red * targetAlpha * inverseAlpha) / resultAlpha);
            byte resultGreen = (byte) (((tilePixels[tileIndex] >> 8 & 255) * sourceAlpha + green * targetAlpha * inverseAlpha) / resultAlpha);
            byte resultBlue = (byte) (((tilePixels[tileIndex] & 255) * sourceAlpha + blue * targetAlpha * inverseAlpha) / resultAlpha);
            // The result alpha is scaled back to 0-255, so an opaque result gives 255.
            int blended = (byte) (resultAlpha * 255d) << 24 | resultRed << 16 | resultGreen << 8 | resultBlue;
            if (cachedPalette != null)
              buffer[index] = palette.GetArgb32Color(cachedPalette.GetNearestColorIndex(blended));
            else
              buffer[index] = blended;
          }
          else if (cachedPalette != null)
          {
            buffer[index] = palette.GetArgb32Color(cachedPalette.GetNearestColorIndex(transparent));
          }
          else
          {
            buffer[index] = transparent;
          }
          index++;
          tileIndex++;
        }
        // Advances by the full area width, since the overlap may be narrower than area.
        rowStart += area.Width;
      }
    }
  }

  /// <summary>
  /// Copies the tile over the overlap without blending. The reader applies the palette, and each
  /// overlap row goes into the buffer with area.Width as the stride.
  /// </summary>
  private static void CopyTile(
    Rectangle area,
    IList<int> buffer,
    Rectangle tileBounds,
    byte alpha,
    byte[] data,
    IColorPalette palette,
    BoundsTileCache cache)
  {
    Rectangle overlap = Rectangle.Intersect(area, tileBounds);
    if (overlap.X >= 0 && overlap.Y >= 0 && overlap.Width > 0 && overlap.Height > 0)
    {
      PixelBufferReader reader = new PixelBufferReader(alpha, data, tileBounds, palette);
      int sourceIndex = 0;
      Rectangle relative = overlap;
      relative.Offset(-area.X, -area.Y);
      int targetIndex = relative.X + relative.Y * area.Width;
      int[] tilePixels = reader.ReadRow(overlap);
      for (int row = 0; row < overlap.Height; row++)
      {
        ArrayCopier.CopyList<int>((IList<int>) tilePixels, (long) sourceIndex, buffer, (long) targetIndex, (long) overlap.Width);
        sourceIndex += overlap.Width;
        targetIndex += area.Width;
      }
    }
  }

  /// <summary>
  /// Long-buffer form of CopyTile: the tile pixels are widened once, then copied row by row.
  /// </summary>
  private static void CopyLongTile(
    Rectangle area,
    long[] buffer,
    Rectangle tileBounds,
    byte alpha,
    byte[] data,
    IColorPalette palette,
    BoundsTileCache cache)
  {
    Rectangle overlap = Rectangle.Intersect(area, tileBounds);
    if (overlap.X >= 0 && overlap.Y >= 0 && overlap.Width > 0 && overlap.Height > 0)
    {
      PixelBufferReader reader = new PixelBufferReader(alpha, data, tileBounds, palette);
      int sourceIndex = 0;
      Rectangle relative = overlap;
      relative.Offset(-area.X, -area.Y);
      int targetIndex = relative.X + relative.Y * area.Width;
      long[] tilePixels = ColorUtils.ArgbArrayToWide(reader.ReadRow(overlap));
      for (int row = 0; row < overlap.Height; row++)
      {
        Array.Copy((Array) tilePixels, sourceIndex, (Array) buffer, targetIndex, overlap.Width);
        sourceIndex += overlap.Width;
        targetIndex += area.Width;
      }
    }
  }

  /// <summary>
  /// Raw form: PixelDataConverter repacks the overlapping tile pixels into the buffer's format.
  /// </summary>
  private static void CopyRawTile(
    Rectangle area,
    byte[] buffer,
    RawDataSettings settings,
    Rectangle tileBounds,
    byte alpha,
    byte[] data,
    BoundsTileCache cache,
    object background,
    ColorTransformContext context)
  {
    Rectangle overlap = Rectangle.Intersect(area, tileBounds);
    if (overlap.X >= 0 && overlap.Y >= 0 && overlap.Width > 0 && overlap.Height > 0)
    {
      PixelDataConverter converter = new PixelDataConverter(alpha, data, tileBounds, settings, background, context);
      converter.RepackPixels(overlap, buffer, area);
    }
  }
}
