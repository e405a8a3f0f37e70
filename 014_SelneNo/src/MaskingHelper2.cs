/*
 * Builds masks for raster images and applies them. The pixel methods split the image or masking
 * area into blocks whose size GetSafeBlockSize finds by test-allocating native memory. They visit
 * the blocks column by column, load or build an ARGB pixel array for each block and save it back.
 * Blocks in the last column or row are clipped to the image, so only their real pixels are
 * touched. The vector methods instead clip a Graphics canvas to an outline path, and most methods
 * end by feathering the result when the options are GraphCutMaskingOptions with a positive
 * FeatheringRadius.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.Masking.Options;

internal static class MaskingHelper2
{
    /// <summary>
    /// Replaces, in place, every pixel of first whose pixel at the same position in second has zero
    /// red, green and blue bits, whatever its alpha. Second is read with the same regions, so it
    /// must be at least as large as first.
    /// </summary>
    public static void ReplaceBackground(RasterImage first, RasterImage second, MaskingOptions maskingOptions)
    {
        int x, y, maskRow;
        int backgroundColor = maskingOptions.BackgroundReplacementColor.ToArgb();
        var bufferSize = GetSafeBlockSize(first.Size, Marshal.SizeOf(typeof(Color)));

        var rectFull = new Rectangle(0, 0, first.Width, first.Height);
        int leftBoundWidth = IntegerMath.CeilingDivide(first.Width, bufferSize.Width);
        int bottomBoundHeight = IntegerMath.CeilingDivide(first.Height, bufferSize.Height);
        int miniRowSize = bufferSize.Width * bufferSize.Height;
        for (x = 0; x < leftBoundWidth; x++)
        {
            for (y = 0; y < bottomBoundHeight; y++)
            {
                Rectangle region = new Rectangle(x * bufferSize.Width, y * bufferSize.Height, bufferSize.Width, bufferSize.Height);
                int nextRow = miniRowSize;
                // The last column and row of blocks may reach past the image: for a 10-pixel-wide
                // image with 4-pixel blocks, the third block column runs from X 8 to 12 and is cut
                // to width 2.
                if (x == leftBoundWidth - 1 || y == bottomBoundHeight - 1)
                {
                    // current block contains boundaries and number of valid pixels requires update
                    region.Intersect(rectFull);
                    nextRow = region.Width * region.Height;
                }

                var row = first.LoadArgb32Pixels(region);
                var maskRows = second.LoadArgb32Pixels(region);
                bool sourceChanged = false;
                for (maskRow = 0; maskRow < nextRow; maskRow++)
                {
                    // The test masks off the top byte, which holds alpha in a 32-bit ARGB value.
                    if ((maskRows[maskRow] & 0x00FFFFFF) == 0)
                    {
                        row[maskRow] = backgroundColor;
                        sourceChanged = true;
                    }
                }

                // Blocks in which no pixel was replaced are not written back.
                if (sourceChanged)
                    first.SaveArgb32Pixels(region, row);
            }
        }

        if (maskingOptions is GraphCutMaskingOptions maskingOptions1)
        {
            if (maskingOptions1.FeatheringRadius > 0)
            {
                PixelSmoothingFilter.ApplySmoothing(first, first, maskingOptions1.FeatheringRadius, first.Bounds, maskingOptions.BackgroundReplacementColor);
            }
        }
    }

    /// <summary>
    /// Copies the maskingArea part of source into a new image the size of the area. It keeps pixels
    /// whose mask entry equals maskColor and sets the rest to the background color.
    /// </summary>
    public static RasterImage ApplyMaskToImage(MaskingOptions maskingOptions, Rectangle maskingArea, IList<int> mask, int maskColor, RasterImage source)
    {
        var result = (RasterImage)Image.Create(maskingOptions.ExportOptions, maskingArea.Width, maskingArea.Height);

        var bufferSize = GetSafeBlockSize(maskingArea.Size, Marshal.SizeOf(typeof(Color)));
        var rectFull = new Rectangle(0, 0, maskingArea.Width, maskingArea.Height);
        int leftBoundWidth = IntegerMath.CeilingDivide(maskingArea.Width, bufferSize.Width);
        int bottomBoundHeight = IntegerMath.CeilingDivide(maskingArea.Height, bufferSize.Height);
        int arrayLength = bufferSize.Width * bufferSize.Height;
        // The mask is read as consecutive runs of arrayLength entries, one run per block in the
        // column-by-column block order, because rowPosition always advances by a full block; when
        // the area fits in one block, this is a plain row-major buffer of the area.
        int rowPosition = 0;

        int backgroundColor = maskingOptions.BackgroundReplacementColor.ToArgb();
        for (int x = 0; x < leftBoundWidth; x++)
        {
            for (int y = 0; y < bottomBoundHeight; y++)
            {
                Rectangle region = new Rectangle(x * bufferSize.Width, y * bufferSize.Height, bufferSize.Width, bufferSize.Height);
                int amountOfValidPixels = arrayLength;
                if (x == leftBoundWidth - 1 || y == bottomBoundHeight - 1)
                {
                    // current block contains boundaries and number of valid pixels requires update
                    region.Intersect(rectFull);
                    amountOfValidPixels = region.Width * region.Height;
                }

                // Block regions are relative to the area, so they are shifted by the area's origin
                // to read the matching source pixels.
                var row = source.LoadArgb32Pixels(new Rectangle(region.X + maskingArea.X, region.Y + maskingArea.Y, region.Width, region.Height));
                for (int pixel = 0; pixel < amountOfValidPixels; pixel++)
                {
                    if (mask[rowPosition + pixel] != maskColor)
                        row[pixel] = backgroundColor;
                }

                result.SaveArgb32Pixels(region, row);
                rowPosition += arrayLength;
            }
        }

        if (maskingOptions is GraphCutMaskingOptions maskingOptions1)
        {
            if (maskingOptions1.FeatheringRadius > 0)
                PixelSmoothingFilter.ApplySmoothing(result, result, maskingOptions1.FeatheringRadius, result.Bounds, maskingOptions.BackgroundReplacementColor);
        }

        return result;
    }

    /// <summary>
    /// Builds a two-color image of the mask area, using the body color where the mask equals
    /// maskColor and the background color elsewhere; the mask uses the same block-run layout as in
    /// ApplyMaskToImage.
    /// </summary>
    public static RasterImage CreateMaskedImage(MaskingOptions maskingOptions, Rectangle maskArea, IList<int> mask, int maskColor, Color bodyColor)
    {
        var result = (RasterImage)Image.Create(maskingOptions.ExportOptions, maskArea.Width, maskArea.Height);

        // Moving the area to the origin lets it serve both as the result bounds for clipping edge
        // blocks and as the base for block coordinates.
        maskArea.Offset(-maskArea.X, -maskArea.Y);

        var bufferSize = GetSafeBlockSize(maskArea.Size, Marshal.SizeOf(typeof(Color)));
        int leftBoundWidth = IntegerMath.CeilingDivide(maskArea.Width, bufferSize.Width);
        int bottomBoundHeight = IntegerMath.CeilingDivide(maskArea.Height, bufferSize.Height);
        int miniRowSize = bufferSize.Width * bufferSize.Height;
        // One buffer is reused for all blocks; for clipped edge blocks, only the leading
        // pixelsInRow entries are refreshed.
        var miniRow = new int[miniRowSize];
        int rowPosition = 0;

        int bodyArgb = bodyColor.ToArgb();
        int backgroundColor = maskingOptions.BackgroundReplacementColor.ToArgb();
        for (int i = 0; i < leftBoundWidth; i++)
        {
            for (int j = 0; j < bottomBoundHeight; j++)
            {
                Rectangle region = new Rectangle(i * bufferSize.Width, j * bufferSize.Height, bufferSize.Width, bufferSize.Height);
                int pixelsInRow = miniRowSize;
                if (i == leftBoundWidth - 1 || j == bottomBoundHeight - 1)
                {
                    // current block contains boundaries and number of valid pixels requires update
                    region.Intersect(maskArea);
                    pixelsInRow = region.Width * region.Height;
                }

                for (int pixel = 0; pixel < pixelsInRow; pixel++)
                {
                    miniRow[pixel] = mask[rowPosition + pixel] == maskColor ? bodyArgb : backgroundColor;
                }

                result.SaveArgb32Pixels(region, miniRow);
                rowPosition += miniRowSize;
            }
        }

        if (maskingOptions is GraphCutMaskingOptions maskingOptions1)
        {
            if (maskingOptions1.FeatheringRadius > 0)
                PixelSmoothingFilter.ApplySmoothing(result, result, maskingOptions1.FeatheringRadius, result.Bounds, maskingOptions.BackgroundReplacementColor);
        }

        return result;
    }

    /// <summary>
    /// Produces a mask of the options' masking area that is white where the mask equals maskColor
    /// and the value 0 elsewhere, with no feathering step.
    /// </summary>
    public static RasterImage CreateMaskImage(MaskingOptions maskingOptions, IList<int> mask, int maskColor)
    {
        int x, y, pixel;
        var maskArea = maskingOptions.MaskingArea;
        maskArea.Offset(-maskArea.X, -maskArea.Y);
        var result = (RasterImage)Image.Create(maskingOptions.ExportOptions, maskArea.Width, maskArea.Height);

        var bufferSize = GetSafeBlockSize(maskArea.Size, Marshal.SizeOf(typeof(Color)));
        int leftBoundWidth = IntegerMath.CeilingDivide(maskArea.Width, bufferSize.Width);
        int bottomBoundHeight = IntegerMath.CeilingDivide(maskArea.Height, bufferSize.Height);
        int arrayLength = bufferSize.Width * bufferSize.Height;
        var row = new int[arrayLength];
        int rowPosition = 0;

        int white = Color.White.ToArgb();
        int black = 0;
        for (x = 0; x < leftBoundWidth; x++)
        {
            for (y = 0; y < bottomBoundHeight; y++)
            {
                Rectangle region = new Rectangle(x * bufferSize.Width, y * bufferSize.Height, bufferSize.Width, bufferSize.Height);
                int amountOfValidPixels = arrayLength;
                if (x == leftBoundWidth - 1 || y == bottomBoundHeight - 1)
                {
                    // current block contains boundaries and number of valid pixels requires update
                    region.Intersect(maskArea);
                    amountOfValidPixels = region.Width * region.Height;
                }

                for (pixel = 0; pixel < amountOfValidPixels; pixel++)
                {
                    row[pixel] = mask[rowPosition + pixel] == maskColor ? white : black;
                }

                result.SaveArgb32Pixels(region, row);
                rowPosition += arrayLength;
            }
        }

        return result;
    }

    /// <summary>
    /// Draws source onto a new image the size of the area, clipped either to the outline or, when
    /// invert is set, to everything in the area outside it.
    /// </summary>
    public static Image DrawMaskedImage(MaskingOptions maskingOptions, Rectangle maskArea, Image source, GraphicsPath objectOutline, bool invert)
    {
        var result = Image.Create(maskingOptions.ExportOptions, maskArea.Width, maskArea.Height);
        var canvas = new Graphics(result)
        {
            InterpolationMode = InterpolationMode.HighQualityBicubic,
            SmoothingMode = SmoothingMode.AntiAlias
        };

        var backgroundColor = maskingOptions.BackgroundReplacementColor;
        // A background color whose ARGB value is zero leaves the new image uncleared.
        if (backgroundColor.ToArgb() != 0)
            canvas.Clear(maskingOptions.BackgroundReplacementColor);
        canvas.BeginUpdate();
        if (invert)
        {
            canvas.Clip = new Region(new Rectangle(Point.Empty, maskArea.Size));
            canvas.Clip.Exclude(objectOutline);
        }
        else
        {
            canvas.Clip = new Region(objectOutline);
        }

        // Shifting by the negated area origin puts the area's top-left corner at the result's
        // origin.
        Point drawingPoint = new Point(-maskArea.X, -maskArea.Y);
        canvas.DrawImage(source, drawingPoint);
        canvas.EndUpdate();
        // ensure that changes were saved into the file
        result.Save();

        if (maskingOptions is GraphCutMaskingOptions maskingOptions1)
        {
            if (maskingOptions1.FeatheringRadius > 0 && result is RasterImage rst)
            {
                PixelSmoothingFilter.ApplySmoothing(rst, rst, maskingOptions1.FeatheringRadius, rst.Bounds, backgroundColor);
            }
        }

        return result;
    }

    /// <summary>
    /// Paints white over the clip region of a new image sized to the masking area, where the clip
    /// is either the outline or its complement. Nearest-neighbour interpolation with no smoothing
    /// keeps the clip edge hard, and pixels outside the clip keep the new image's initial content.
    /// </summary>
    public static Image CreateGraphicsMask(MaskingOptions maskingOptions, GraphicsPath objectOutline, bool invertMask)
    {
        var maskArea = maskingOptions.MaskingArea;
        var areaSize = maskArea.Size;
        var result = Image.Create(maskingOptions.ExportOptions, areaSize.Width, areaSize.Height);
        var canvas = new Graphics(result)
        {
            InterpolationMode = InterpolationMode.NearestNeighbor,
            SmoothingMode = SmoothingMode.None
        };
        canvas.BeginUpdate();
        if (invertMask)
        {
            canvas.Clip = new Region(new Rectangle(Point.Empty, areaSize));
            canvas.Clip.Exclude(objectOutline);
        }
        else
        {
            canvas.Clip = new Region(objectOutline);
        }

        canvas.Clear(Color.White);
        canvas.EndUpdate();

        // ensure that changes were saved into the file
        result.Save();

        return result;
    }

    /// <summary>
    /// Returns the first size, found by halving, whose byte count bytesInOnePixel * width * height
    /// can be allocated natively. On OutOfMemoryException it halves the height, rounding up, until
    /// the height is 1, and then halves the width. For a 1000 x 1000 image that fails, the next
    /// tries are 1000 x 500 and then 1000 x 250. A 1 x 1 size is returned without trying.
    /// </summary>
    public static Size GetSafeBlockSize(Size imageSize, int bytesInOnePixel)
    {
        if (imageSize.Width == 1 && imageSize.Height == 1)
            return imageSize;

        try
        {
            // The product is computed in long, so large images do not overflow int before the
            // allocation attempt.
            long arrLenMax = (long)bytesInOnePixel * imageSize.Width * imageSize.Height;
            NativeMemory2.AllocateNative(arrLenMax, 0);
            return imageSize;
        }
        catch (OutOfMemoryException)
        {
            // continuous regress
            if (imageSize.Height > 1)
            {
                var size = GetSafeBlockSize(new Size(imageSize.Width, IntegerMath.CeilingDivide(imageSize.Height, 2)), bytesInOnePixel);
                return size;
            }

            return GetSafeBlockSize(new Size(IntegerMath.CeilingDivide(imageSize.Width, 2), imageSize.Height), bytesInOnePixel);
        }
    }

    /// <summary>
    /// For example, x 2 and y 3 in a width of 10 give index 32.
    /// </summary>
    public static int GetPixelIndex(int x, int y, Size maskMetrics)
    {
        // index of the pixel in a row-major buffer
        return x + maskMetrics.Width * y;
    }

    /// <summary>
    /// The weights sum to 1, so opaque white gives 255 and any fully transparent color gives 0,
    /// with the result scaled linearly by alpha.
    /// </summary>
    public static double GetLuminance(Color image)
    {
        return (image.R * 0.36 + image.G * 0.53 + image.B * 0.11) * image.A / 255d;
    }

    /// <summary>
    /// Options for a 1-bit CCITT Group 4 TIFF in which a sample of 0 means black.
    /// </summary>
    public static ImageOptionsBase CreateTiffOptions()
    {
        var result = new TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax4)
        {
            Photometric = SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack,
            BitsPerSample = new ushort[] { 1 }
        };
        return result;
    }
}
