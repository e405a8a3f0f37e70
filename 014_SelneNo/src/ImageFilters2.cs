/*
 * Filters PixelBuffer5 images whose pixels are doubles with the channels interleaved, so channel k
 * of pixel p sits at p × channels + k, and PixelRegion masks limit where the work is done. Each
 * mask is clipped to the image bounds and then expanded by FillLinearIndices into pixel indices
 * that the loops read as y × width + x. Convolve, WriteBand, CopyRegion and BlendWithColor write
 * into the array from GetPixels and return the same buffer. CreateSolidMask writes an alpha value
 * into channel 0, and CreateMask and BlendWithColor read that channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Convolution calculation
/// </summary>
internal static class ImageFilters2
{
    /// <summary>
    /// Gauss matrix 5x5
    /// </summary>
    private static readonly double[] GaussMatrix = {1, 4, 6, 4, 1,
        4, 16, 24, 16, 4,
        6, 24, 36, 24, 6,
        4, 16, 24, 16, 4,
        1, 4, 6, 4, 1};

    ///<summary>
    ///Blur of the whole image
    ///</summary>
    internal static PixelBuffer5 Blur(PixelBuffer5 source, bool differentiate)
    {
        PixelRegion maskRectangle = PixelRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
        return Blur(source, maskRectangle, differentiate);
    }

    /// <summary>
    /// Blur in the specified area
    /// </summary>
    internal static PixelBuffer5 Blur(PixelBuffer5 source, PixelRegion mask, bool differentiate)
    {
        // With differentiate false the convolution is skipped and only Downsample is applied.
        if (differentiate)
        {
            // Apply a gauss to provide a rough image
            source = Convolve(source, mask, GaussMatrix, 5, 5, 1f / 16);
        }

        source = source.Downsample();

        return source;
    }

    ///<summary>
    ///Creation of the mask
    ///</summary>
    internal static PixelRegion CreateMask(PixelBuffer5 source)
    {
        if (source.GetChannels() < 4)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312823296));
        }

        int i;
        int j = source.GetWidth();
        int y;
        int Height = source.GetHeight();
        byte[][] w;

        int size = j * Height;
        byte d = source.GetChannels();
        double[] sourceNew = source.GetPixels();
        w = new byte[Height][];
        for (y = 0; y < Height; y++)
        {
            w[y] = new byte[j];
        }

        for (i = 0; i < size; i++)
        {
            // A pixel joins the mask when its first channel is positive. Pixel i sits at row i /
            // width and column i % width, so with width 5, i = 7 is row 1, column 2.
            if (sourceNew[i * d] > 0)
            {
                w[i / j][i % j] = 1;
            }
        }

        return PixelRegion.FromMask(0, 0, w);
    }

    ///<summary>
    ///Convolution in the specified area
    ///</summary>
    internal static PixelBuffer5 Convolve(PixelBuffer5 source, PixelRegion mask, double[] matrix, byte mWidth, byte mHeight, double factor)
    {
        if (mWidth * mHeight != matrix.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312823349));
        }

        PixelRegion src = PixelRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
        // Clipping makes every mask index a valid pixel before ConvolveArea reads and writes
        // through it.
        mask = mask.Intersect(src);

        ConvolveArea(source, mask, matrix, mWidth, mHeight, factor);

        return source;
    }

    /// <summary>
    /// Convolution in the specified area
    /// </summary>
    private static void ConvolveArea(PixelBuffer5 source, PixelRegion mask, double[] matrix, byte mWidth, byte mHeight, double factor)
    {
        if (mWidth * mHeight != matrix.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312823349));
        }

        int k;
        int l;
        int x, y;
        int i, j, l2;
        int image;
        int maskCount;
        double sum;
        double[] result;
        byte bpp = source.GetChannels();
        double[] src;
        int[] p;
        double[] sourceCopy;
        double v;
        int whs;
        image = source.GetWidth();
        int Height = source.GetHeight();
        maskCount = mask.Count();
        src = source.GetPixels();
        p = new int[maskCount];
        mask.FillLinearIndices(p, image, false);

        // Neighbours are read from this copy while src is overwritten, so each output uses only
        // original values. Reading from src would let pixels that were already filtered feed their
        // neighbours.
        sourceCopy = new double[src.Length];
        src.CopyTo(sourceCopy, 0);

        // The half-width taken from mWidth is used as the radius in both directions: 5 gives
        // radius 2 and a 5 × 5 window.
        int maskWidth = (byte)(mWidth / 2);

        // Only neighbours that are themselves in the mask contribute, so pixels outside the area
        // never bleed in.
        KeySet2<int> m = new KeySet2<int>(p);
        result = new double[bpp];

        for (l2 = 0; l2 < maskCount; l2++)
        {
            l = p[l2];
            int xPos = l % image;
            int yPos = l / image;

            sum = 0;
            for (y = -maskWidth; y <= maskWidth; y++)
            {
                for (x = -maskWidth; x <= maskWidth; x++)
                {
                    i = xPos + x;
                    j = yPos + y;

                    if ((i >= 0) && (image > i) && (j >= 0) && (Height > j))
                    {
                        int ind = i + j * image;
                        if (m.Contains(ind))
                        {
                            // The kernel is read row by row, offset by the radius, so (x, y) =
                            // (-2, -2) maps to matrix[0].
                            v = matrix[x + maskWidth + ((y + maskWidth) * mWidth)] * factor;
                            sum += v;
                            whs = ((j * image) + i) * bpp;

                            for (k = 0; k < bpp; k++)
                            {
                                result[k] += ((sourceCopy[whs + k]) * v);
                            }
                        }
                    }
                }
            }

            // Dividing by the summed weights of only the neighbours that contributed gives a
            // weighted average, so factor cancels out and edges are renormalised. At corner (0, 0)
            // the Gauss window keeps 36, 24, 6, 24, 16, 4, 6, 4 and 1, which total 121 before the
            // × 1/16 factor. A non-positive total is replaced by 1 to avoid dividing by zero.
            if (sum <= 0)
            {
                sum = 1;
            }

            int lb = l * bpp;
            for (k = 0; k < bpp; k++)
            {
                src[lb + k] = result[k] / sum;
                // Each output channel is clamped to the range 0 to 1; result is then reset so the
                // next pixel starts its sum from zero.
                if (src[lb + k] > 1)
                {
                    src[lb + k] = 1;
                }

                if (src[lb + k] < 0)
                {
                    src[lb + k] = 0;
                }

                result[k] = 0;
            }
        }
    }

    ///<summary>
    ///Copying the area of one image into another
    ///</summary>
    internal static PixelBuffer5 CopyRegion(PixelBuffer5 last, PixelRegion lastMask, PixelBuffer5 first, PixelRegion firstMask)
    {
        Rectangle intersectionRect;
        if (last.GetChannels() != first.GetChannels())
        {
            throw new Exception(StringDecoder.DecodeString(312824304));
        }

        int j, k;
        int[] dataDest;
        int[] dataSrc;

        PixelRegion x = PixelRegion.Create(0, 0, last.GetWidth(), last.GetHeight());
        PixelRegion y = PixelRegion.Create(0, 0, first.GetWidth(), first.GetHeight());
        PixelRegion z = lastMask.Intersect(x);
        // Bounds come from the masks as passed in, not from their clipped forms.
        intersectionRect = lastMask.Bounds();
        z = z.Translate(-intersectionRect.X, -intersectionRect.Y);
        PixelRegion srcMask2 = firstMask.Intersect(y);
        intersectionRect = firstMask.Bounds();
        srcMask2 = srcMask2.Translate(-intersectionRect.X, -intersectionRect.Y);
        // Both masks are shifted so their bounds start at the origin, intersected, and the shared
        // shape is moved back to each mask's bounds, so the two index lists describe the same
        // shape. For example, with lastMask bounds at (10, 10) and firstMask bounds at (0, 0),
        // pixel (12, 13) of last receives pixel (2, 3) of first.
        PixelRegion srcMask3 = z.Intersect(srcMask2);
        intersectionRect = lastMask.Bounds();
        PixelRegion lastMask2 = srcMask3.Translate(intersectionRect.X, intersectionRect.Y);
        intersectionRect = firstMask.Bounds();
        firstMask = srcMask3.Translate(intersectionRect.X, intersectionRect.Y);


        dataDest = new int[lastMask2.Count()];
        dataSrc = new int[firstMask.Count()];

        lastMask2.FillLinearIndices(dataDest, last.GetWidth(), false);
        firstMask.FillLinearIndices(dataSrc, first.GetWidth(), false);

        double[] dataDestD = last.GetPixels();
        double[] dataSrcD = first.GetPixels();

        // Copies from first into last, pairing the j-th destination index with the j-th source
        // index and copying every channel.
        for (j = 0; j < dataDest.Length; j++)
        {
            int ind1 = dataDest[j];
            int ind2 = dataSrc[j];
            for (k = 0; k < last.GetChannels(); k++)
            {
                dataDestD[ind1 * last.GetChannels() + k] = dataSrcD[ind2 * last.GetChannels() + k];
            }
        }

        return last;
    }

    ///<summary>
    ///Adding an alpha channel that is opaque in the specified area
    ///</summary>
    internal static PixelBuffer5 CreateSolidMask(PixelBuffer5 source, PixelRegion mask)
    {
        PixelBuffer5 ItemNew = source;
        // Inserts a channel at position 0 from new[] { 0d }, and WriteBand then sets it to 1 for
        // the mask's pixels, which CreateMask's positive-value test reads as inside.
        ItemNew = ItemNew.InsertChannels(new[] { 0d }, 0);
        return WriteBand(ItemNew, mask, new[] { 1d }, 0);
    }

    /// <summary>
    /// Fills the specified channel with the specified value in the specified area.
    /// </summary>
    internal static PixelBuffer5 WriteBand(PixelBuffer5 target, PixelRegion mask, double[] value, byte indexOfCompomnent)
    {
        if (target == null)
        {
            throw new ArgumentNullException();
        }

        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824213));
        }

        if (value.Length == 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312824232), StringDecoder.DecodeString(312824138));
        }

        if (indexOfCompomnent >= target.GetChannels())
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312824129));
        }

        if (mask == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824148));
        }

        int i, j;
        double[] bitmapData;
        byte bpp;
        int[] d;

        PixelRegion src = PixelRegion.Create(0, 0, target.GetWidth(), target.GetHeight());
        mask = mask.Intersect(src);
        if (!mask.IsEmpty())
        {
            bpp = target.GetChannels();
            int maskCount = mask.Count();
            // Values that would run past the last channel are dropped. With 4 channels, index 2
            // and 3 values, the test 4 ≥ 5 fails, so 3 − (5 − 4) = 2 values are written, to
            // channels 2 and 3.
            int we = (bpp >= (indexOfCompomnent + value.Length)) ? (value.Length) : (value.Length - ((indexOfCompomnent + value.Length) - bpp));

            bitmapData = target.GetPixels();
            d = new int[mask.Count()];
            mask.FillLinearIndices(d, target.GetWidth(), false);

            for (j = maskCount - 1; j >= 0; j--)
            {
                int x = d[j] * bpp;
                for (i = 0; i < we; i++)
                {
                    bitmapData[x + i + indexOfCompomnent] = value[i];
                }
            }
        }

        return target;
    }

    ///<summary>
    ///Blending the image with a uniform color by its alpha channel
    ///</summary>
    internal static PixelBuffer5 TintWithColor(PixelBuffer5 source, double[] value)
    {
        PixelBuffer5 ItemNew = source;
        return BlendWithColor(ItemNew, value).crux(new byte[1]);
    }

    private static PixelBuffer5 BlendWithColor(PixelBuffer5 source, double[] value)
    {
        if (source == null)
        {
            throw new ArgumentNullException();
        }

        int pixelCount = source.GetWidth() * source.GetHeight();

        double[] pixels = source.GetPixels();

        for (int i = pixelCount - 1; i >= 0; i--)
        {
            // The pixel step is fixed at 4, with alpha in channel 0, so source is expected to have
            // four channels and value at least three entries.
            int pixelOffset = i * 4;
            var alpha = pixels[pixelOffset];
            var beta = 1.0 - alpha;

            // Each colour channel is blended with value by weight (1 − alpha). Alpha 0.25, channel
            // 0.8 and value 0 give 0.25 × 0.8 + 0.75 × 0 = 0.2. Alpha 1 keeps the pixel unchanged,
            // and alpha 0 gives the colour.
            pixels[pixelOffset + 1] = alpha * pixels[pixelOffset + 1] + beta * value[0];
            pixels[pixelOffset + 2] = alpha * pixels[pixelOffset + 2] + beta * value[1];
            pixels[pixelOffset + 3] = alpha * pixels[pixelOffset + 3] + beta * value[2];
        }

        return source;
    }
}
