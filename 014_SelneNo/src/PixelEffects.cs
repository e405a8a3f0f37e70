/// <summary>
/// Applies per-pixel color operations in place to packed ARGB ints, each keeping the top (alpha)
/// byte: gamma, brightness, contrast, grayscale, Otsu threshold selection and an adaptive
/// threshold. The array overload of GetOtsuThreshold builds a 256-bin luminance histogram and hands
/// it to the histogram overload. ApplyAdaptiveThreshold first runs ConvertToGrayscale on every
/// tile, then reads only the low byte, relying on all three channels being equal after that step.
/// </summary>
[SingleUse]
internal static class PixelEffects
{
    /// <summary>
    /// Builds three 256-entry lookup tables, red from srcGamma, green from dstGamma and blue from
    /// gamma, each mapping v to 255·(v/255)^(1/g) rounded; e.g. g = 2.2 maps 128 to 186. Each
    /// channel is then replaced through its own table.
    /// </summary>
    public static void ApplyGamma(int[] output, float srcGamma, float dstGamma, float gamma)
    {
        int i;
        byte[] cr = new byte[256];
        byte[] cg = new byte[256];
        byte[] cb = new byte[256];

        for (i = 0; i < 256; ++i)
        {
            cr[i] = (byte)System.Math.Min(255,
                (int)((255.0) * System.Math.Pow(i / 255.0, 1.0 / srcGamma) + 0.5));
            cg[i] = (byte)System.Math.Min(255,
                (int)((255.0) * System.Math.Pow(i / 255.0, 1.0 / dstGamma) + 0.5));
            cb[i] = (byte)System.Math.Min(255,
                (int)((255.0) * System.Math.Pow(i / 255.0, 1.0 / gamma) + 0.5));
        }

        int ARGBColor;
        for (i = 0; i < output.Length; i++)
        {
            ARGBColor = output[i];
            int R = ((ARGBColor >> 16) & 0xff);
            int G = ((ARGBColor >> 8) & 0xff);
            int B = ((ARGBColor >> 0) & 0xff);
            // -16777216 is 0xFF000000, so alpha passes through unchanged.
            output[i] = ((ARGBColor & -16777216)
                         | ((cr[R]) << 16)
                         | ((cg[G]) << 8)
                         | (cb[B]));
        }
    }

    /// <summary>
    /// Adds correction, clamped to [-255, 255], to each of R, G and B, then clamps each result to
    /// 0–255; e.g. R = 250 with correction 10 gives 255.
    /// </summary>
    public static void AdjustBrightness(int[] output, int correction)
    {
        int i, R, G, B;
        if (correction < -255)
        {
            correction = -255;
        }
        else if (correction > 255)
        {
            correction = 255;
        }

        int ARGBColor;

        for (i = 0; i < output.Length; i++)
        {
            ARGBColor = output[i];
            R = ((ARGBColor >> 16) & 0xff) + correction;
            if (R < 0)
            {
                R = 0;
            }
            else if (R > 255)
            {
                R = 255;
            }

            G = ((ARGBColor >> 8) & 0xff) + correction;
            if (G < 0)
            {
                G = 0;
            }
            else if (G > 255)
            {
                G = 255;
            }

            B = ((ARGBColor >> 0) & 0xff) + correction;
            if (B < 0)
            {
                B = 0;
            }
            else if (B > 255)
            {
                B = 255;
            }

            output[i] = ((ARGBColor & -16777216)
                         | (R << 16)
                         | (G << 8)
                         | (B));
        }
    }

    public static void AdjustContrast(int[] output, float correction)
    {
        int i;
        float R, G, B;
        if (correction < -100)
        {
            correction = -100f;
        }
        else if (correction > 100)
        {
            correction = 100f;
        }

        // Maps correction to ((100 + c) / 100)²: 0 gives 1 (no change), 50 gives 2.25, and -100
        // gives 0, which collapses every channel to mid-gray.
        correction = (100f + correction) / 100f;
        correction *= correction;

        int ARGBColor;

        for (i = 0; i < output.Length; i++)
        {
            ARGBColor = output[i];

            R = ((ARGBColor >> 16) & 0xff) / 255.0f;
            G = ((ARGBColor >> 8) & 0xff) / 255.0f;
            B = ((ARGBColor >> 0) & 0xff) / 255.0f;

            // Stretches each channel around 0.5; with factor 2.25 a channel of 200 becomes ((0.784
            // − 0.5) × 2.25 + 0.5) × 255 ≈ 290.6, which the clamps below cut to 255.
            R = (((R - 0.5f) * correction) + 0.5f) * 255.0f;
            G = (((G - 0.5f) * correction) + 0.5f) * 255.0f;
            B = (((B - 0.5f) * correction) + 0.5f) * 255.0f;

            if (R < 0)
            {
                R = 0;
            }
            else if (R > 255)
            {
                R = 255;
            }

            if (G < 0)
            {
                G = 0;
            }
            else if (G > 255)
            {
                G = 255;
            }

            if (B < 0)
            {
                B = 0;
            }
            else if (B > 255)
            {
                B = 255;
            }

            // The byte casts truncate, so 127.5 is stored as 127.
            output[i] = ((ARGBColor & -16777216)
                         | (((byte)R) << 16)
                         | (((byte)G) << 8)
                         | ((byte)B));
        }
    }

    /// <summary>
    /// Counts every pixel of every row into a luminance histogram using 0.2126/0.7152/0.0722
    /// weights on R/G/B; total is the summed row lengths.
    /// </summary>
    public static byte GetOtsuThreshold(int[][] buffer)
    {
        int total = 0;
        int[] histogramm = new int[256];

        foreach (int[] data in buffer)
        {
            foreach (int px in data)
            {
                int gray = (int)(0.2126 * ((px >> 16) & 0xff) + 0.7152 * ((px >> 8) & 0xff) + 0.0722 * (px & 0xff));
                ++histogramm[gray];
            }

            total += data.Length;
        }

        return GetOtsuThreshold(histogramm, total);
    }

    /// <summary>
    /// Returns the bin that maximizes between-class variance wB·wF·(mB − mF)², counting bins up to
    /// i as background. Leading empty bins are skipped, the loop stops once no foreground remains,
    /// and the strict comparison keeps the first maximum. With no positive variance, as when all
    /// pixels share one level, 0 is returned.
    /// </summary>
    public static byte GetOtsuThreshold(int[] histogramm, int total)
    {
        int i;
        float sum = 0;

        for (i = 0; i < histogramm.Length; ++i)
        {
            sum += i * histogramm[i];
        }

        float sumB = 0;
        int wB = 0;
        float varMax = 0;
        int minX = 0;

        // Example: 5 pixels at 0 and 5 at 255 (total 10): at i = 0, wB = wF = 5, mB = 0, mF = 255,
        // giving 5·5·255² and minX = 0; bins 1–254 only repeat that value, and at 255 wF = 0 ends
        // the loop.
        for (i = 0; i < histogramm.Length; ++i)
        {
            wB += histogramm[i]; // Weight Background
            if (wB == 0)
                continue;

            int wF = total - wB; // Weight Foreground
            if (wF == 0)
                break;

            sumB += i * histogramm[i];

            float mB = sumB / wB;   // Mean Background
            float mF = (sum - sumB) / wF; // Mean Foreground

            // Calculate Between Class Variance
            float varBetween = (float)wB * (float)wF * (mB - mF) * (mB - mF);

            // Check if new maximum found
            if (varBetween > varMax)
            {
                varMax = varBetween;
                minX = i;
            }
        }

        return (byte)minX;
    }

    /// <summary>
    /// Writes the weighted luminance into R, G and B and keeps alpha.
    /// </summary>
    public static void ConvertToGrayscale(int[] output)
    {
        for (int i = 0; i < output.Length; i++)
        {
            int argb = output[i];
            byte gray = (byte)(0.2126 * ((argb >> 16) & 0xff) + 0.7152 * ((argb >> 8) & 0xff) + 0.0722 * (argb & 0xff));
            output[i] = (((argb >> 24) & 0xff) << 24)
                        | (gray << 16)
                        | (gray << 8)
                        | gray;
        }
    }

    [SingleUse]
    public static int ToGrayscale(int rgb)
    {
        byte gray = (byte)(0.2126 * (((rgb) >> 16) & 0xff) + 0.7152 * (((rgb) >> 8) & 0xff) + 0.0722 * ((rgb) & 0xff));
        return (((((rgb) >> 24) & 0xff) << 24)
                | (gray << 16)
                | (gray << 8)
                | gray);
    }

    /// <summary>
    /// Binarizes tiled data against a local mean: a pixel becomes 0 when its gray value is at most
    /// (1 − threshold) times the mean of the window of radius r around it, otherwise 255. Tile
    /// bounds are absolute, and only the parts of tiles inside the blockSize area anchored at (0,
    /// 0) are read or written.
    /// </summary>
    public static void ApplyAdaptiveThreshold(BoundedIndices[] imageDatas, SelneNo.Size blockSize, double threshold, int radius)
    {
        if (imageDatas == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522712517));

        SelneNo.Rectangle inputBounds = SelneNo.Rectangle.Empty;
        foreach (BoundedIndices inputDatum in imageDatas)
        {
            SelneNo.Rectangle datumBounds = inputDatum.GetBounds();
            // Tiles must come row by row: a tile at Left 0 must start at the union's current
            // bottom, and any other tile must end at that same bottom.
            if ((datumBounds.Left == 0 && datumBounds.Top != inputBounds.Bottom)
                || (datumBounds.Left > 0
                    && datumBounds.Bottom != inputBounds.Bottom))
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522712526), StringTable.GetString(1522712499));
            inputBounds = SelneNo.Rectangle.Union(inputBounds, inputDatum.GetBounds());
        }

        if (blockSize.Width > inputBounds.Width || blockSize.Height > inputBounds.Height || blockSize.Width <= 0
            || blockSize.Height <= 0)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522712457), StringTable.GetString(1522712178));

        if ((radius <= 1 && radius != -1)
            || (radius > inputBounds.Width || radius > inputBounds.Height))
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522712126), StringTable.GetString(1522712099));
        // An out-of-range threshold falls back to 0.15 instead of throwing.
        threshold = threshold < 0 || threshold > 1 ? 0.15 : threshold;
        int w = blockSize.Width, h = blockSize.Height;
        int r = radius;
        if (radius == -1)
        {
            // For -1, r comes from the block width: (Width / 8) | 1 forces it odd, it is raised to
            // at least 3, then halved; width 64 gives 9 / 2 = 4.
            r = System.Math.Max(3, blockSize.Width / 8 | 1) / 2;
        }

        foreach (BoundedIndices td in imageDatas)
        {
            int[] pixels = td.GetIndices();
            // Every tile is grayed in place, even outside the block, before the copy below reads
            // only the low byte.
            ConvertToGrayscale(pixels);
        }

        int[] data = new int[w * h];

        // Each tile pixel goes to its own place in one w-wide image; pixels outside the block are
        // skipped.
        foreach (BoundedIndices rData in imageDatas)
        {
            SelneNo.Rectangle dataBounds = rData.GetBounds();
            int[] pixels = rData.GetIndices();
            for (int i = 0; i < pixels.Length; i++)
            {
                int px = dataBounds.Left + i % dataBounds.Width;
                int py = dataBounds.Top + i / dataBounds.Width;
                if (px >= 0 && px < w && py >= 0 && py < h)
                    data[py * w + px] = pixels[i] & 255;
            }
        }

        int[] n = new int[w * h];

        // Builds an integral image: the running column sum plus the entry to its left makes n[y·w
        // + x] the sum of data over columns 0..x and rows 0..y.
        for (int iW = 0; iW < w; iW++)
        {
            int sum = 0;
            for (int iH = 0; iH < h; iH++)
            {
                int index2 = iH * w + iW;
                sum += data[index2];
                if (iW == 0)
                    n[index2] = sum;
                else
                    n[index2] = n[index2 - 1] + sum;
            }
        }

        foreach (BoundedIndices imageData in imageDatas)
        {
            SelneNo.Rectangle leftBounds = imageData.GetBounds();
            int startX = System.Math.Max(leftBounds.Left, 0);
            SelneNo.Rectangle rightBounds = imageData.GetBounds();
            int endX = System.Math.Min(rightBounds.Right, w);
            SelneNo.Rectangle topBounds = imageData.GetBounds();
            int startY = System.Math.Max(topBounds.Top, 0);
            SelneNo.Rectangle bottomBounds = imageData.GetBounds();
            int endY = System.Math.Min(bottomBounds.Bottom, h);

            int[] imData = imageData.GetIndices();

            // Here x walks rows and y walks columns; ssi indexes the tile's own array from the
            // row's first clipped column and advances once per column.
            for (int x = startY; x < endY; x++)
            {
                int ssi = (x - topBounds.Top) * topBounds.Width + (startX - leftBounds.Left);
                for (int y = startX; y < endX; y++)
                {
                    int xmin = y - r < 0 ? 0 : y - r;
                    int xmax = y + r >= w ? w - 1 : y + r;
                    int xminMinus = xmin - 1 < 0 ? 0 : xmin - 1;
                    int index2 = x * w + y;
                    int ymin = x - r < 0 ? 0 : x - r;
                    int ymax = x + r >= h ? h - 1 : x + r;
                    int yminMinus = ymin - 1 < 0 ? 0 : ymin - 1;

                    // The four-corner lookup sums columns xminMinus+1..xmax and rows
                    // yminMinus+1..ymax, and count is that rectangle's area; e.g. r = 4 at
                    // interior column 10 covers columns 6..14, nine wide.
                    int sum = n[ymax * w + xmax] - n[yminMinus * w + xmax] - n[ymax * w + xminMinus] +
                              n[yminMinus * w + xminMinus];
                    int count = ((xmax - xminMinus)) * ((ymax - yminMinus));

                    // Comparing value·count with sum·(1 − threshold) avoids a division; with
                    // threshold 0.15 and a window mean of 100, values up to 85 become 0.
                    int v = data[index2] * count <= (long)(sum * (1 - threshold)) ? 0 : 255;

                    imData[ssi] = ((imData[ssi] >> 24) & 0xff) << 24
                                  | (v << 16)
                                  | (v << 8)
                                  | v;
                    ++ssi;
                }
            }
        }
    }
}
