using System;
using SelneNo;

/// <summary>
/// Provides methods for image processing operations such as gamma correction, brightness adjustment, grayscale conversion, and local
/// thresholding.
/// </summary>
/// <remarks>The ImagePixelOps class offers a set of static utilities for working with image data, enabling common
/// adjustments and conversions typically required in image editing or computer vision scenarios. All methods modify the
/// provided pixel data in place unless stated otherwise. Pixel values are generally represented as integers in ARGB
/// format.</remarks>
[ApiAttribute]
internal static class ImagePixelOps
{
    /// <summary>
    /// Applies gamma correction to the pixel data of an image using the specified gamma values for the red, green, and
    /// blue channels.
    /// </summary>
    /// <remarks>Gamma correction can be used to adjust the brightness and contrast of an image. Incorrect gamma
    /// values may result in loss of detail or unrealistic colors. The method modifies the input array in
    /// place.</remarks>
    /// <param name="values">An array of integers representing the image pixels in ARGB format. Each element encodes the alpha, red, green,
    /// and blue channels of a single pixel. The array must not be null. The array is modified in place to reflect the
    /// gamma-corrected pixel data.</param>
    /// <param name="gammaRed">The gamma value to apply to the red channel. Must be a positive, non-zero value. A value of 1.0 leaves the
    /// red channel unchanged; values greater than 1.0 increase brightness, while values between 0 and 1.0 decrease
    /// it.</param>
    /// <param name="gammaGreen">The gamma value to apply to the green channel. Must be a positive, non-zero value. A value of 1.0 leaves the
    /// green channel unchanged; values greater than 1.0 increase brightness, while values between 0 and 1.0 decrease
    /// it.</param>
    /// <param name="gammaBlue">The gamma value to apply to the blue channel. Must be a positive, non-zero value. A value of 1.0 leaves the
    /// blue channel unchanged; values greater than 1.0 increase brightness, while values between 0 and 1.0 decrease
    /// it.</param>
    public static void ApplyGamma(int[] values, float gammaRed, float gammaGreen, float gammaBlue)
    {
        byte[] gammaRedTable = new byte[256];
        byte[] gammaGreenTable = new byte[256];
        byte[] gammaBlueTable = new byte[256];

        // The tables are built once per call, so each pixel costs three lookups rather than three
        // Pow calls.
        for (int i = 0; i < 256; i++)
        {
            // Each entry is round(255 * (i / 255)^(1 / gamma)). Gamma 2.0 maps 64 to 128, while 0
            // and 255 map to themselves for any positive gamma.
            gammaRedTable[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / gammaRed)) + 0.5));
            gammaGreenTable[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / gammaGreen)) + 0.5));
            gammaBlueTable[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / gammaBlue)) + 0.5));
        }

        for (int i = 0; i < values.Length; i++)
        {
            int val = values[i];
            int color_a = (val >> 0x18) & 0xff;
            int color_r = (val >> 0x10) & 0xff;
            int color_g = (val >> 0x08) & 0xff;
            int color_b = (val >> 0x00) & 0xff;
            // Alpha is written back unchanged. Alpha of 128 or more lands in bit 31 and makes the
            // packed int negative, which the masks above already handle.
            values[i] = (int)((color_a << 0x18) | (gammaRedTable[color_r] << 0x10) | (gammaGreenTable[color_g] << 0x08) | gammaBlueTable[color_b]);
        }
    }

    /// <summary>
    /// Adjusts the brightness of an array of ARGB pixel values by a specified relative value.
    /// </summary>
    /// <remarks>If the adjustment causes any channel to exceed valid bounds, the value is clamped to the range
    /// [0, 255]. The method modifies the input array in place.</remarks>
    /// <param name="values">An array of integers representing pixel data in ARGB format. Each element encodes the alpha, red, green, and blue
    /// channels. The array must not be null.</param>
    /// <param name="relativeValue">The amount to increase or decrease the brightness of each pixel. Must be between -255 and 255, inclusive. Positive
    /// values brighten the image, while negative values darken it.</param>
    public static void AdjustBrightness(int[] values, int relativeValue)
    {
        // Clamping the offset keeps each channel sum within -255..510 before the per-channel
        // clamp. For example, 250 plus 20 gives 255, and 10 minus 20 gives 0.
        if (relativeValue < -255)
        {
            relativeValue = -255;
        }
        else if (relativeValue > 255)
        {
            relativeValue = 255;
        }
        for (int i = 0; i < values.Length; i++)
        {
            int val = values[i];
            int color_a = (val >> 0x18) & 0xff;
            int color_r = ((val >> 0x10) & 0xff) + relativeValue;
            if (color_r < 0)
            {
                color_r = 0;
            }
            else if (color_r > 255)
            {
                color_r = 255;
            }
            int color_g = ((val >> 0x08) & 0xff) + relativeValue;
            if (color_g < 0)
            {
                color_g = 0;
            }
            else if (color_g > 255)
            {
                color_g = 255;
            }
            int color_b = ((val >> 0x00) & 0xff) + relativeValue;
            if (color_b < 0)
            {
                color_b = 0;
            }
            else if (color_b > 255)
            {
                color_b = 255;
            }
            values[i] = (int)((color_a << 0x18) | (color_r << 0x10) | (color_g << 0x08) | color_b);
        }
    }

    /// <summary>
    /// Adjusts the contrast of an image represented by an array of ARGB pixel values.
    /// </summary>
    /// <remarks>Contrast increases or decreases the difference between light and dark
    /// areas. Alpha values are preserved. Out-of-range contrast values are automatically
    /// clamped.</remarks>
    /// <param name="values">An array of integers representing image pixels in ARGB format. Each element encodes the alpha, red, green,
    /// and blue components. The array must not be null.</param>
    /// <param name="contrast">The contrast adjustment to apply. Specify a value between -100 and 100, where negative values decrease
    /// contrast, positive values increase contrast, and 0 leaves the image unchanged.</param>
    public static void AdjustContrast(int[] values, float contrast)
    {
        if (contrast < -100f)
        {
            contrast = -100f;
        }
        else if (contrast > 100f)
        {
            contrast = 100f;
        }
        // Maps -100..100 to the factor ((100 + c) / 100)^2, so -100 gives 0, 0 gives 1, 50 gives
        // 2.25 and 100 gives 4.
        contrast = (100f + contrast) / 100f;
        contrast *= contrast;
        float red;
        float green;
        float blue;
        for (int i = 0; i < values.Length; i++)
        {
            int val = values[i];
            int color_a = (val >> 0x18) & 0xff;
            red = ((val >> 0x10) & 0xff) / 255f;
            green = ((val >> 0x08) & 0xff) / 255f;
            blue = ((val >> 0x00) & 0xff) / 255f;
            // Scaling is about mid-gray 0.5. At factor 0 every channel becomes 127.5, which the
            // byte cast makes 127. At factor 2.25, red 100 becomes 65.6 and then 65, while red 200
            // becomes about 290 and is clamped to 255.
            red = ((((red - 0.5f) * contrast) + 0.5f) * 255.0f);
            green = ((((green - 0.5f) * contrast) + 0.5f) * 255.0f);
            blue = ((((blue - 0.5f) * contrast) + 0.5f) * 255.0f);
            if (red < 0f)
            {
                red = 0f;
            }
            else if (red > 255f)
            {
                red = 255f;
            }
            if (green < 0f)
            {
                green = 0f;
            }
            else if (green > 255f)
            {
                green = 255f;
            }
            if (blue < 0f)
            {
                blue = 0f;
            }
            else if (blue > 255f)
            {
                blue = 255f;
            }
            // Clamping first keeps the byte casts in range, and the casts then drop the fraction.
            values[i] = (int)((color_a << 0x18) | ((byte)red << 0x10) | ((byte)green << 0x08) | (byte)blue);
        }
    }

    /// <summary>
    /// Calculates the optimal global threshold value for converting a two-dimensional pixel array to a binary image
    /// using the Otsu method.
    /// </summary>
    /// <param name="values">A two-dimensional array of pixel values, where each inner array represents a row of the image. Each pixel value
    /// is expected to be an integer representation of its color, typically encoded in ARGB format.</param>
    /// <returns>The computed global threshold value as a byte, suitable for use in binary image conversion.</returns>
    public static byte OtsuThreshold(int[][] values)
    {
        int[] histogram = new int[256];
        int count = 0;
        foreach (int[] arr in values)
        {
            foreach (int val in arr)
            {
                // The BT.709 weights add to 1, so gray stays within the 256 bins. The int cast
                // truncates, so pure green 255 lands in bin 182.
                int gray = (int)((0.2126 * ((val >> 0x10) & 0xff)) + (0.7152 * ((val >> 0x08) & 0xff)) + (0.0722 * ((val >> 0x00) & 0xff)));
                histogram[gray] += 1;
            }
            // Rows may differ in length, and count adds each row's own length.
            count += arr.Length;
        }
        return OtsuThresholdFromHistogram(histogram, count);
    }

    /// <summary>
    /// Computes an optimal global threshold value for converting a grayscale image to binary using Otsu's method.
    /// </summary>
    /// <remarks>This method applies Otsu's algorithm to automatically determine a threshold that maximizes
    /// inter-class variance, separating foreground and background pixels. It is commonly used in image processing for
    /// tasks such as binarization and segmentation. The returned threshold is suitable for use with methods expecting a
    /// global binarization cutoff.</remarks>
    /// <param name="values">An array of histogram bin counts representing the distribution of pixel intensity values in a grayscale image.
    /// Each index corresponds to an intensity level, and the value at each index indicates the frequency of that
    /// intensity.</param>
    /// <param name="count">The total number of pixels in the image. Must match the sum of all values in the histogram array.</param>
    /// <returns>The computed global threshold value as a byte, which can be used to binarize the image.</returns>
    public static byte OtsuThresholdFromHistogram(int[] values, int count)
    {
        int i;
        float mu;
        float mu1;
        float val;
        mu = 0f;
        for (i = 0; i < values.Length; i++)
        {
            // mu is the total intensity, the sum of bin index times bin count.
            mu += i * values[i];
        }
        float mean;
        mu1 = 0f;
        int number_pixels = 0;
        int bestThreshold = 0;
        float bestSigma = 0f;
        for (i = 0; i < values.Length; i++)
        {
            number_pixels += values[i];
            // Leading empty bins are skipped, and leaving them out of mu1 is harmless because they
            // add nothing.
            if (number_pixels == 0)
            {
                continue;
            }
            int number_pixels2 = count - number_pixels;
            // Stop once every pixel is in the lower class, which also keeps val from dividing by
            // zero.
            if (number_pixels2 == 0)
            {
                break;
            }
            mu1 += i * values[i];
            mean = mu1 / number_pixels;
            val = (mu - mu1) / number_pixels2;
            // n0 * n1 * (m0 - m1)^2 is the between-class variance scaled by count squared, which
            // peaks at the same threshold without a division.
            float sigma = (float)number_pixels * (float)number_pixels2 * (mean - val) * (mean - val);
            // Strict > keeps the lowest threshold among ties. If no split gives a positive sigma,
            // as when all pixels share one bin, the result is 0. Example: bins 10 and 200 hold 2
            // pixels each and count is 4. At i = 10 sigma is 2 * 2 * 190^2 = 144400, bins 11..199
            // give the same value without replacing it, and at 200 the upper class empties, so 10
            // is returned, the last bin of the darker class.
            if (sigma > bestSigma)
            {
                bestSigma = sigma;
                bestThreshold = i;
            }
        }
        return (byte)bestThreshold;
    }

    /// <summary>
    /// Converts all pixels in the specified array to their grayscale equivalents using the PRILATRO-R BT.709 luminance
    /// formula.
    /// </summary>
    /// <remarks>The method preserves the alpha channel of each pixel while converting the RGB values to
    /// grayscale. The input array must be in ARGB format, with each integer representing a single pixel. The transformation
    /// is applied in place, modifying the original array.</remarks>
    /// <param name="values">An array of integers representing pixels in ARGB format. Each element encodes the alpha, red, green, and blue
    /// channels. The array must not be null.</param>
    public static void ToGrayscale(int[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            int val = values[i];
            // The cast truncates, so (10, 20, 30) gives 18. ToGrayscale, GrayscalePixel and
            // OtsuThreshold share these weights; changing one alone makes grayscale output and the
            // Otsu histogram disagree.
            byte gray = (byte)((0.2126 * ((val >> 0x10) & 0xff)) + (0.7152 * ((val >> 0x08) & 0xff)) + (0.0722 * ((val >> 0x00) & 0xff)));
            values[i] = (int)(((val >> 0x18) & 0xff) << 0x18) | (gray << 0x10) | (gray << 0x08) | gray;
        }
    }

    /// <summary>
    /// Converts a 32-bit ARGB color value to its grayscale equivalent, preserving the alpha channel and using the
    /// PRILATRO-R BT.709 luminance formula.
    /// </summary>
    /// <param name="val">The 32-bit ARGB color value to convert. The alpha channel occupies bits 24-31, while the red, green, and blue
    /// channels occupy bits 16-23, 8-15, and 0-7, respectively.</param>
    /// <returns>A 32-bit integer representing the grayscale version of the input color, where all RGB channels are set to the
    /// computed gray value and the alpha channel is preserved.</returns>
    [ApiAttribute]
    public static int GrayscalePixel(int val)
    {
        byte gray = (byte)((0.2126 * ((val >> 0x10) & 0xff)) + (0.7152 * ((val >> 0x08) & 0xff)) + (0.0722 * ((val >> 0x00) & 0xff)));
        return (int)(((val >> 0x18) & 0xff) << 0x18) | (gray << 0x10) | (gray << 0x08) | gray;
    }

    /// <summary>
    /// Applies an adaptive thresholding technique to convert each image strip to a binary image using local mean
    /// intensity and the specified threshold.
    /// </summary>
    /// <remarks>This method converts the strips to grayscale and compares each pixel with the mean intensity of its
    /// local neighbourhood, allowing for local variations in image intensity. It is suitable for applications such as
    /// document scanning, segmentation, or preparing images for OCR. The operation modifies the pixel data in each strip
    /// in place.</remarks>
    /// <param name="imageStrips">An array of image strips to be processed. Each <see cref="PixelRow"/> instance represents a region of an image for
    /// local thresholding. Cannot be null.</param>
    /// <param name="pageSize">The dimensions of the page or image to use for calculating integral images. Width and height must not exceed
    /// the bounds of the combined strips.</param>
    /// <param name="threshold">The relative threshold applied to local mean intensity, typically a value between 0 and 1. Values outside
    /// this range are replaced by 0.15. Lower values produce darker thresholded regions.</param>
    /// <param name="localWindowSize">The size of the local area, in pixels, used for mean intensity calculations. Use -1 to select an
    /// approximately optimal window size based on the page width. The value must be greater than 1 and not exceed the
    /// smallest dimension of the combined strips, or -1.</param>
    /// <exception cref="ArgumentNullException">Thrown if imageStrips is null.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the strips are not laid out consecutively, or if page width/height exceed the strips or are less than or
    /// equal to zero, or if localWindowSize is less than or equal to 1 (except -1) or exceeds the minimum dimension of the combined strips.</exception>
    public static void AdaptiveThreshold(PixelRow[] imageStrips, Size pageSize, double threshold, int localWindowSize)
    {
        // Check for invalid values
        if (imageStrips == null)
        {
            throw new ArgumentNullException(nameof(imageStrips));
        }

        // Get the total size in strips
        Rectangle join = Rectangle.Empty;
        foreach (PixelRow strip in imageStrips)
        {
            // Strips must be listed band by band. A strip at Left 0 opens a new band and must
            // start at the bottom of everything joined so far, so the first one starts at Top 0. A
            // strip with Left above 0 must end on the same bottom as the current band.
            if (strip.bmme().Left == 0 && strip.bmme().Top != join.Bottom || strip.bmme().Left > 0 && strip.bmme().Bottom != join.Bottom)
            {
                throw new ArgumentOutOfRangeException("imageStrips", "Width then Height must be");
            }
            join = Rectangle.Union(join, strip.bmme());
        }
        if (pageSize.Width > join.Width || pageSize.Height > join.Height || pageSize.Width <= 0 || pageSize.Height <= 0)
        {
            throw new ArgumentOutOfRangeException("pageSize", nameof(pageSize));
        }
        if (localWindowSize <= 1 && localWindowSize != -1 || localWindowSize > join.Width || localWindowSize > join.Height)
        {
            throw new ArgumentOutOfRangeException(nameof(localWindowSize), "should be between 1 and " + join.Width + " or -1");
        }
        // Out-of-range thresholds fall back to 0.15 instead of throwing, and 0 and 1 themselves
        // are kept.
        threshold = threshold < 0.0 || threshold > 1.0 ? 0.15 : threshold;
        // Bradley Threshold - processing each strip in place

        int maxWidth = pageSize.Width;
        int maxHeight = pageSize.Height;

        if (localWindowSize == -1)
        {
            // localWindowSize is used as a half-width. Shift binds tighter than |, so this is
            // ((Width >> 3) | 1), raised to at least 3, then halved. Width 800 gives 101 and then
            // 50, and any width below 32 gives 1. This value is derived after the range check
            // above, so it is not compared with the strip bounds.
            localWindowSize = Math.Max(3, pageSize.Width >> 3 | 1) >> 1;
        }

        int size = 0;
        foreach (PixelRow strip in imageStrips)
        {
            int[] values = strip.bmmc();
            // The strip pixels are overwritten with gray here, so pixels the thresholding loop
            // does not write stay gray rather than black or white.
            ToGrayscale(values);
            size += values.Length;
        }
        int[] inds = new int[size];
        int ind = 0;
        foreach (PixelRow strip in imageStrips)
        {
            int[] values = strip.bmmc();
            for (int i = 0; i < values.Length; i++)
            {
                // After ToGrayscale all three colour bytes hold the same gray, so the blue byte
                // alone is the intensity.
                inds[ind++] = values[i] & 0xff;
            }
        }
        int[] integrates = new int[size];
        int x;
        int y;
        int val;
        for (x = 0; x < maxWidth; x++)
        {
            val = 0;
            for (y = 0; y < maxHeight; y++)
            {
                // Indexing treats the strips, concatenated in order, as one row-major page with
                // rows maxWidth long. That layout holds when every strip spans the page width and
                // the strips come from top to bottom.
                int position = (y * maxWidth) + x;
                val += inds[position];
                if (x == 0)
                {
                    integrates[position] = val;
                }
                else
                {
                    // Columns are the outer loop and val is the running sum of column x down to
                    // row y. Adding the entry one column to the left therefore makes integrates[y
                    // * maxWidth + x] the sum of all gray values in rows 0..y and columns 0..x.
                    integrates[position] = integrates[position - 1] + val;
                }
            }
        }
        // Apply thresholding to each strip in place
        foreach (PixelRow strip in imageStrips)
        {
            // Clipping to the page keeps every read inside the maxWidth by maxHeight area that
            // integrates covers.
            int left = Math.Max(strip.bmme().Left, 0);
            int right = Math.Min(strip.bmme().Right, maxWidth);
            int top = Math.Max(strip.bmme().Top, 0);
            int bottom = Math.Min(strip.bmme().Bottom, maxHeight);
            ind = 0;
            int[] values = strip.bmmc();
            for (int yy = top; yy < bottom; yy++)
            {
                for (int xx = left; xx < right; xx++)
                {
                    int left2 = xx - localWindowSize < 0 ? 0 : xx - localWindowSize;
                    int right2 = xx + localWindowSize >= maxWidth ? maxWidth - 1 : xx + localWindowSize;
                    int left1 = left2 - 1 < 0 ? 0 : left2 - 1;

                    // y is reused as the pixel's index into inds and integrates.
                    y = yy * maxWidth + xx;

                    int top2 = yy - localWindowSize < 0 ? 0 : yy - localWindowSize;
                    int bottom2 = yy + localWindowSize >= maxHeight ? maxHeight - 1 : yy + localWindowSize;
                    int top1 = top2 - 1 < 0 ? 0 : top2 - 1;

                    // The four corner reads give the sum over rows top1+1..bottom2 and columns
                    // left1+1..right2. Away from the page edges the window reaches localWindowSize
                    // pixels on each side of the pixel.
                    val = integrates[bottom2 * maxWidth + right2]
                          - integrates[top1 * maxWidth + right2]
                          - integrates[bottom2 * maxWidth + left1]
                          + integrates[top1 * maxWidth + left1];

                    int count = (right2 - left1) * (bottom2 - top1);
                    // Multiplying instead of dividing, a pixel turns black when its gray is at
                    // most (1 - threshold) times the local mean. With threshold 0.15 and a mean of
                    // 200, gray 170 or less gives 0 and anything brighter gives 255.
                    byte col = (byte)(inds[y] * count <= (long)(val * (1.0 - threshold)) ? 0 : 255);
                    // Alpha comes from the stored pixel. ind walks the strip's own array row by
                    // row over the part of the strip inside the page.
                    values[ind] = (values[ind] & unchecked((int)0xff000000)) | (col << 0x10) | (col << 0x08) | col;
                    ind++;
                }
            }
        }
    }
}
