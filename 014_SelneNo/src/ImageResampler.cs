/// <summary>
/// Resizes pixel data. ResizeCachedImage packs the image, target size and settings into an argument
/// array and passes it to a BridgeInvoker along with a resource stream; the ByType overload wraps a
/// resize type in default settings. ResizeColors works on row-major Color arrays, where index =
/// column + row × width. The five anchor modes crop or pad around a fixed corner or the centre,
/// LanczosResample filters with a radius-3 kernel, and NearestNeighbourResample picks single
/// samples. None returns a zero-initialised array of the target size.
/// </summary>
internal static class ImageResampler
{
    public static void ResizeCachedImage(SelneNo.RasterCachedImage image, int newWidth, int newHeight, SelneNo.ImageResizeSettings settings)
    {
        // The argument order (image, width, height, settings) is fixed, and the width and height
        // are boxed as int.
        object[] arguments = new object[4];
        arguments[0] = image;
        arguments[1] = (object)newWidth;
        arguments[2] = (object)newHeight;
        arguments[3] = settings;
        BridgeInvoker invoker = Resources.GetInvoker();
        System.IO.Stream resource = Resources.OpenResource();
        string key = "p+nN_1,CV(";
        invoker.Invoke(resource, key, arguments);
    }

    public static void ResizeCachedImageByType(SelneNo.RasterCachedImage image, int newWidth, int newHeight, SelneNo.ResizeType resizeType)
    {
        // The defaults are no filter, no colour quantization, Euclidian colour comparison, and 0
        // as the last argument.
        ResizeCachedImage(image, newWidth, newHeight, new SelneNo.ImageResizeSettings(resizeType, SelneNo.ImageFilterType.None, SelneNo.ColorQuantizationMethod.None, SelneNo.ColorCompareMethod.Euclidian, 0));
    }

    public static System.Drawing.Color[] ResizeColors(System.Drawing.Color[] pixels, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, SelneNo.ResizeType resizeType)
    {
        System.Drawing.Color[] result;
        switch (resizeType)
        {
            case SelneNo.ResizeType.LeftTopToLeftTop:
            case SelneNo.ResizeType.RightTopToRightTop:
            case SelneNo.ResizeType.RightBottomToRightBottom:
            case SelneNo.ResizeType.LeftBottomToLeftBottom:
            case SelneNo.ResizeType.CenterToCenter:
                result = CopyAligned(pixels, sourceWidth, sourceHeight, targetWidth, targetHeight, resizeType);
                break;
            case SelneNo.ResizeType.LanczosResample:
                result = LanczosResample(pixels, sourceWidth, sourceHeight, targetWidth, targetHeight);
                break;
            case SelneNo.ResizeType.NearestNeighbourResample:
                result = NearestNeighbourResample(pixels, sourceWidth, sourceHeight, targetWidth, targetHeight);
                break;
            case SelneNo.ResizeType.None:
                // Nothing is copied, so every element keeps the default Color value.
                result = new System.Drawing.Color[targetWidth * targetHeight];
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312820607), StringDecoder.DecodeString(312820594));
        }

        return result;
    }

    private static System.Drawing.Color[] CopyAligned(System.Drawing.Color[] pixels, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, SelneNo.ResizeType resizeType)
    {
        // Only the overlap is copied: a larger target keeps default pixels around it, and a
        // smaller target crops the source. For example, a 10x6 source into a 4x8 target copies a
        // 4x6 block.
        int copyWidth = System.Math.Min(sourceWidth, targetWidth);
        int copyHeight = System.Math.Min(sourceHeight, targetHeight);
        int sourceX, sourceY, targetX, targetY;
        switch (resizeType)
        {
            case SelneNo.ResizeType.LeftTopToLeftTop:
                sourceX = 0;
                sourceY = 0;
                targetX = 0;
                targetY = 0;
                break;
            case SelneNo.ResizeType.RightTopToRightTop:
                // Right anchoring starts after the leftover width; for source width 10 and target
                // width 4, sourceX is 6 and targetX is 0.
                sourceX = sourceWidth - copyWidth;
                sourceY = 0;
                targetX = targetWidth - copyWidth;
                targetY = 0;
                break;
            case SelneNo.ResizeType.RightBottomToRightBottom:
                sourceX = sourceWidth - copyWidth;
                sourceY = sourceHeight - copyHeight;
                targetX = targetWidth - copyWidth;
                targetY = targetHeight - copyHeight;
                break;
            case SelneNo.ResizeType.LeftBottomToLeftBottom:
                sourceX = 0;
                sourceY = sourceHeight - copyHeight;
                targetX = 0;
                targetY = targetHeight - copyHeight;
                break;
            case SelneNo.ResizeType.CenterToCenter:
                // Integer division puts the odd leftover pixel on the right or bottom; for source
                // width 10 and target width 7, copyWidth is 7, sourceX is 1 (3 / 2) and targetX is
                // 0.
                sourceX = (sourceWidth - copyWidth) / 2;
                sourceY = (sourceHeight - copyHeight) / 2;
                targetX = (targetWidth - copyWidth) / 2;
                targetY = (targetHeight - copyHeight) / 2;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312820522), StringDecoder.DecodeString(312820594));
        }

        System.Drawing.Color[] result = new System.Drawing.Color[targetWidth * targetHeight];
        for (int row = 0; row < copyHeight; row++)
        {
            for (int column = 0; column < copyWidth; column++)
            {
                // Each array is indexed with its own width, so the source and target strides can
                // differ.
                result[column + targetX + (row + targetY) * targetWidth] = pixels[column + sourceX + (row + sourceY) * sourceWidth];
            }
        }

        return result;
    }

    /// <summary>
    /// Lanczos kernel with a = 3: 3·sin(πx)·sin(πx/3)/(πx)², which is 1 at zero and 0 at or beyond
    /// ±3. Its side lobes are negative; for example, x = 1.5 gives about -0.135.
    /// </summary>
    private static double LanczosWeight(double x)
    {
        if (x == 0)
        {
            return 1d;
        }

        if (x <= -3 || x >= 3)
        {
            return 0d;
        }

        double px = System.Math.PI * x;
        return 3d * System.Math.Sin(px) * System.Math.Sin(px / 3d) / (px * px);
    }

    private static System.Drawing.Color[] LanczosResample(System.Drawing.Color[] pixels, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312820513));
        }

        // The array length must equal width × height before any scale is computed.
        if (pixels.Length != sourceWidth * sourceHeight)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312820532), StringDecoder.DecodeString(312820427));
        }

        // The scale is target size over source size; shrinking 100 to 50 gives 0.5 and an inverse
        // of 2.
        double scaleX = (double)targetWidth / (double)sourceWidth;
        double scaleY = (double)targetHeight / (double)sourceHeight;
        double inverseScaleX = 1d / scaleX;
        double inverseScaleY = 1d / scaleY;
        // When shrinking, the kernel is stretched by the scale factor so that it also filters out
        // detail.
        double supportX = System.Math.Max(1d, inverseScaleX);
        double supportY = System.Math.Max(1d, inverseScaleY);
        // The radius in source pixels covers the stretched kernel: shrinking by 2 gives support 2
        // and radius 6, while enlarging keeps support 1 and radius 3.
        int radiusX = (int)System.Math.Ceiling(3 * supportX);
        int radiusY = (int)System.Math.Ceiling(3 * supportY);
        // These are per-target-pixel accumulators indexed [row, column]; the second pass divides
        // each colour sum by its weight sum.
        double[,] redSums = new double[targetHeight, targetWidth];
        double[,] greenSums = new double[targetHeight, targetWidth];
        double[,] blueSums = new double[targetHeight, targetWidth];
        double[,] alphaSums = new double[targetHeight, targetWidth];
        double[,] weightSums = new double[targetHeight, targetWidth];
        for (int x = 0; x < targetWidth; x++)
        {
            for (int y = 0; y < targetHeight; y++)
            {
                // Maps the target pixel centre back into source coordinates; with an inverse scale
                // of 2, target x 0 lands at 1.0 and target x 3 at 7.0.
                double sourceX = inverseScaleX * (x + 0.5);
                double sourceY = inverseScaleY * (y + 0.5);
                int centerX = (int)sourceX;
                int centerY = (int)sourceY;
                for (int offsetX = -radiusX; offsetX <= radiusX; offsetX++)
                {
                    int sampleX = centerX + offsetX;
                    // The horizontal weight depends only on the column, so it is computed once per
                    // offsetX and reused for every offsetY. Dividing the distance by the support
                    // widens the kernel when shrinking.
                    double weightX = LanczosWeight((sampleX + 0.5 - sourceX) / supportX);
                    for (int offsetY = -radiusY; offsetY <= radiusY; offsetY++)
                    {
                        int sampleY = centerY + offsetY;
                        // Samples outside the source are skipped rather than clamped, so pixels
                        // near the edge are normalised over fewer samples.
                        if (sampleX >= 0 && sampleX < sourceWidth && sampleY >= 0 && sampleY < sourceHeight)
                        {
                            double weight = weightX * LanczosWeight((sampleY + 0.5 - sourceY) / supportY);
                            weightSums[y, x] += weight;
                            // ToArgb packs alpha, red, green and blue from the high byte to the
                            // low byte; each shift followed by a byte cast extracts one channel.
                            int argb = pixels[sampleX + sampleY * sourceWidth].ToArgb();
                            byte alpha = (byte)(argb >> 24);
                            byte red = (byte)(argb >> 16);
                            byte green = (byte)(argb >> 8);
                            byte blue = (byte)argb;
                            redSums[y, x] += weight * red;
                            greenSums[y, x] += weight * green;
                            blueSums[y, x] += weight * blue;
                            alphaSums[y, x] += weight * alpha;
                        }
                    }
                }
            }
        }

        System.Drawing.Color[] result = new System.Drawing.Color[targetHeight * targetWidth];
        for (int x = 0; x < targetWidth; x++)
        {
            for (int y = 0; y < targetHeight; y++)
            {
                // Each channel is a weighted average rounded by adding 0.5 and truncating.
                // Negative kernel lobes can push a result below 0 or above 255, which is why each
                // channel is clamped below.
                int red = (int)(redSums[y, x] / weightSums[y, x] + 0.5);
                int green = (int)(greenSums[y, x] / weightSums[y, x] + 0.5);
                int blue = (int)(blueSums[y, x] / weightSums[y, x] + 0.5);
                int alpha = (int)(alphaSums[y, x] / weightSums[y, x] + 0.5);
                if (alpha > 255)
                {
                    alpha = 255;
                }

                if (alpha < 0)
                {
                    alpha = 0;
                }

                if (red > 255)
                {
                    red = 255;
                }

                if (green > 255)
                {
                    green = 255;
                }

                if (blue > 255)
                {
                    blue = 255;
                }

                if (red < 0)
                {
                    red = 0;
                }

                if (green < 0)
                {
                    green = 0;
                }

                if (blue < 0)
                {
                    blue = 0;
                }

                // The result is written row-major to match the input layout.
                result[x + y * targetWidth] = System.Drawing.Color.FromArgb(alpha, red, green, blue);
            }
        }

        return result;
    }

    private static System.Drawing.Color[] NearestNeighbourResample(System.Drawing.Color[] pixels, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312820367));
        }

        if (pixels.Length != sourceWidth * sourceHeight)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312820354), StringDecoder.DecodeString(312820427));
        }

        double scaleX = (double)targetWidth / (double)sourceWidth;
        double scaleY = (double)targetHeight / (double)sourceHeight;
        double inverseScaleX = 1d / scaleX;
        double inverseScaleY = 1d / scaleY;
        System.Drawing.Color[] result = new System.Drawing.Color[targetWidth * targetHeight];
        for (int x = 0; x < targetWidth; x++)
        {
            for (int y = 0; y < targetHeight; y++)
            {
                // Takes the source pixel under the target pixel's centre by truncation; shrinking
                // width 4 to 2 picks source columns 1 and 3 for targets 0 and 1.
                int sourceX = (int)(inverseScaleX * (x + 0.5));
                int sourceY = (int)(inverseScaleY * (y + 0.5));
                result[x + y * targetWidth] = pixels[sourceX + sourceY * sourceWidth];
            }
        }

        return result;
    }
}
