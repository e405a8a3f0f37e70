/*
 * Clips overlapping regions and blends colour into raw sbyte channel data of RasterImageBase
 * images, guided by a GrayscaleRaster coverage mask. The clipping helpers cap a size or offset
 * against the source, target and result dimensions. They report whether anything is left to draw.
 * BlendRows copies or mixes source pixels into a target. BlendColumns paints a fixed colour. In
 * both, full coverage writes the value outright. Partial coverage mixes old and new channels in
 * 16.16 fixed point using a weight table indexed by coverage.
 */
#nullable disable
using System;

internal sealed class RegionHelper {
    /// <summary>
    /// Returns the smallest of the three heights and sets width to the smallest of the three
    /// widths. Example: result height 100, source 80, target 90 returns 80.
    /// </summary>
    public static int ComputeClipSize(GrayscaleRaster source, Bounds2 target, out int width, ImageGammaProcessor resultRect) {
        int height = resultRect.GetHeight();
        if (source.GetHeight() < height)
            height = source.GetHeight();
        if (target.Height() < height)
            height = target.Height();
        width = resultRect.GetWidth();
        if (source.GetWidth() < width)
            width = source.GetWidth();
        if (target.Width() < width)
            width = target.Width();
        return height;
    }

    /// <summary>
    /// A null source returns target unchanged. Otherwise the method throws unless source reaches at
    /// least as far right and down as target and starts no later left or top, and then it returns
    /// source.
    /// </summary>
    public static Bounds2 EnsureWithin(Bounds2 source, Bounds2 target) {
        if (source != null) {
            if (source.GetRight() < target.GetRight() || source.GetBottom() < target.GetBottom() || source.GetLeft() > target.GetLeft() || source.GetTop() > target.GetTop())
                throw new ArgumentException("Source window dimentions must be equal or less than target window. Source window: " + (object)source.GetRight() + ", " + (object)source.GetBottom() + ", " + (object)source.GetLeft() + ", " + (object)source.GetTop() + " target window: " + (object)target.GetRight() + ", " + (object)target.GetBottom() + ", " + (object)target.GetLeft() + ", " + (object)target.GetTop() + StringDecoder.DecodeString(312689988));
            target = source;
        }
        return target;
    }

    public static void BlendRows(
      GrayscaleRaster resultArea,
      RasterImageBase destination,
      SelneNo.Rectangle rectangleWithPadding,
      System.Collections.Generic.List<RasterImageBase> sources,
      SelneNo.RectangleF destRect,
      int[] weightsRightLeft,
      int[] weightsUpDown) {
        // rectangleWithPadding.X is the column count and Height the row count. destRect.X seeds
        // the per-column error, destRect.Y is the stepping threshold, and destRect.Height is the
        // full-coverage level.
        float rowError = destRect.Width;
        int rowOffset = rectangleWithPadding.Y;
        RasterImageBase sourceImage = sources[0];
        RasterImageBase targetImage = sources[1];
        sbyte[] sourceBytes = sourceImage.GetRawData();
        sbyte[] targetBytes = targetImage.GetRawData();
        int targetRed = targetImage.GetRedOffset();
        int targetGreen = targetImage.GetGreenOffset();
        int targetBlue = targetImage.GetBlueOffset();
        // The GetBitDepth value is used as the per-pixel step through the byte array.
        int targetStep = targetImage.GetBitDepth();
        int sourceRed = sourceImage.GetRedOffset();
        int sourceGreen = sourceImage.GetGreenOffset();
        int sourceBlue = sourceImage.GetBlueOffset();
        int sourceStep = sourceImage.GetBitDepth();
        for (int column = 0; column < rectangleWithPadding.X; ++column)
        {
            // Each column restarts the source at the current row offset plus
            // rectangleWithPadding.Width pixels.
            int sourceIndex = (rowOffset + rectangleWithPadding.Width) * sources[0].GetBitDepth();
            double columnError = (double) destRect.X;
            int targetIndex = IndexHelper.ComputeBufferIndex(sources[1], column, 0);
            int maskOffset = resultArea.GetByteOffset(column);
            for (int row = 0; row < rectangleWithPadding.Height; ++row)
            {
                int coverage = resultArea.GetSample(maskOffset + row);
                if (coverage > 0)
                {
                    if (coverage >= (int) destRect.Height)
                    {
                        targetBytes[targetIndex + targetRed] = sourceBytes[sourceIndex + sourceRed];
                        targetBytes[targetIndex + targetGreen] = sourceBytes[sourceIndex + sourceGreen];
                        targetBytes[targetIndex + targetBlue] = sourceBytes[sourceIndex + sourceBlue];
                    }
                    else
                    {
                        int weight = weightsUpDown[coverage];
                        sbyte t = sourceBytes[sourceIndex + sourceRed];
                        sbyte s1 = sourceBytes[sourceIndex + sourceGreen];
                        sbyte s2 = sourceBytes[sourceIndex + sourceBlue];
                        sbyte to = targetBytes[targetIndex + targetRed];
                        sbyte t1 = targetBytes[targetIndex + targetGreen];
                        sbyte t2 = targetBytes[targetIndex + targetBlue];
                        // Bytes are cast to byte to read them as 0..255. Example: weight 32768,
                        // target 100, table value 200 gives (100*32768 + 32768*200) >> 16 = 150.
                        targetBytes[targetIndex + targetRed] = (sbyte) (((int) (byte) to * (65536 - weight) + weight * weightsRightLeft[(int) (byte) t]) >> 16);
                        targetBytes[targetIndex + targetGreen] = (sbyte) (((int) (byte) t1 * (65536 - weight) + weight * weightsRightLeft[(int) (byte) s1]) >> 16);
                        targetBytes[targetIndex + targetBlue] = (sbyte) (((int) (byte) t2 * (65536 - weight) + weight * weightsRightLeft[(int) (byte) s2]) >> 16);
                    }
                }
                // The source advances one pixel only when the error reaches destRect.Y. With
                // destRect.X 0 and Y 2, the error is 1 after row 0 and 2 after row 1, so each
                // source pixel covers two target pixels.
                if ((columnError += 1.0) >= (double) destRect.Y)
                {
                    columnError -= (double) destRect.Y;
                    sourceIndex += sourceStep;
                }
                targetIndex += targetStep;
            }
            // The same accumulation at column level moves the source down by one destination
            // stride.
            if ((double) (rowError += 1f) >= (double) destRect.Y)
            {
                rowError -= destRect.Y;
                rowOffset += destination.__n7c80b8a19a3feca267884d71();
            }
        }
    }

    public static bool IsClipEmpty(GrayscaleRaster source, int x, int y, out int width, out int height, ImageGammaProcessor result)
    {
        // width receives the visible row count and height the visible column count. Example: y 10,
        // source height 50, result height 40 gives 60, capped to 40, minus 10 = 30. The method
        // returns true when either is zero or negative.
        width = y + source.GetHeight();
        if (width > result.GetHeight())
            width = result.GetHeight();
        if (y > 0)
            width -= y;
        height = x + source.GetWidth();
        if (height > result.GetWidth())
            height = result.GetWidth();
        if (x > 0)
            height -= x;
        return width <= 0 || height <= 0;
    }

    public static bool ComputeClipWindow(
      GrayscaleRaster source,
      int left,
      int top,
      int? right,
      out int width,
      out int height,
      ImageGammaProcessor result)
    {
        width = 0;
        height = 0;
        // Only whether right has a value matters. Without one, both outputs are zero and the clip
        // counts as empty.
        if (!right.HasValue)
            return true;
        width = top + source.GetHeight();
        if (width > result.GetHeight())
            width = result.GetHeight();
        if (top > 0)
            width -= top;
        height = left + source.GetWidth();
        if (height > result.GetWidth())
            height = result.GetWidth();
        if (left > 0)
            height -= left;
        return width <= 0 || height <= 0;
    }

    public static void BlendColumns(
      GrayscaleRaster destArea,
      SelneNo.Rectangle srcRect,
      RasterImageBase dest,
      SelneNo.Rectangle destRect,
      int[] weigths,
      sbyte[] destBytes)
    {
        int rowOffset = srcRect.Y;
        // The mask index starts at srcRect.Height and advances by the mask's stride per row.
        // srcRect.X is the row count and srcRect.Width the column count.
        int maskIndex = srcRect.Height;
        sbyte[] bytes = dest.GetRawData();
        int red = dest.GetRedOffset();
        int green = dest.GetGreenOffset();
        int blue = dest.GetBlueOffset();
        int step = dest.GetBitDepth();
        int stride = dest.__n7c80b8a19a3feca267884d71();
        int maskStride = destArea.__n7c80b8a19a3feca267884d71();
        for (int row = 0; row < srcRect.X; ++row)
        {
            int index = rowOffset * step;
            for (int column = 0; column < srcRect.Width; ++column)
            {
                int coverage = destArea.GetSample(maskIndex + column);
                if (coverage != 0)
                {
                    // destRect.X is the full-coverage level. destRect.Y, Width and Height supply
                    // blue, green and red.
                    if (coverage >= destRect.X)
                    {
                        bytes[index + blue] = (sbyte) destRect.Y;
                        bytes[index + green] = (sbyte) destRect.Width;
                        bytes[index + red] = (sbyte) destRect.Height;
                    }
                    else
                    {
                        int weight = weigths[coverage];
                        int inverse = 65536 - weight;
                        // Here the weight applies to the existing pixel and the inverse to the
                        // fill colour, the opposite of BlendRows.
                        bytes[index + blue] = (sbyte) RegionHelper.ClampToByte(((int) (byte) bytes[index + blue] * weight + destRect.Y * inverse) >> 16);
                        bytes[index + green] = (sbyte) RegionHelper.ClampToByte(((int) (byte) bytes[index + green] * weight + destRect.Width * inverse) >> 16);
                        bytes[index + red] = (sbyte) RegionHelper.ClampToByte(((int) (byte) bytes[index + red] * weight + destRect.Height * inverse) >> 16);
                    }
                }
                index += step;
            }
            rowOffset += stride;
            maskIndex += maskStride;
        }
    }

    /// <summary>
    /// Only the upper bound is clamped; 255 stored as sbyte keeps the 0xFF bit pattern.
    /// </summary>
    private static int ClampToByte(int a)
    {
        if (a >= (int) byte.MaxValue)
            return (int) byte.MaxValue;
        return a;
    }
}
