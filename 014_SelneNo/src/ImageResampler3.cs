/*
 * Resizes images in two ways. The cached-image overloads pack their arguments into an array and
 * pass them, with a resource stream, to a shared script engine. ResizePixels works directly on a
 * row-major Color array and picks a method by resize type: the five anchored types copy the
 * overlapping block without scaling, Lanczos resamples with a three-lobe kernel, and nearest
 * neighbour takes the source pixel under each target pixel centre. Each ResizePixels path returns
 * a new array of newWidth * newHeight colours and leaves the input untouched.
 */
using System;
using System.Drawing;

/// <summary>
/// Resizes pixel data by anchored copying, Lanczos or nearest neighbour resampling.
/// </summary>
internal static class ImageResampler3
{
    /// <summary>
    /// Resizes the cached image with the specified settings.
    /// </summary>
    /// <param name="rasterImage">The image to resize.</param>
    /// <param name="width">The new width.</param>
    /// <param name="height">The new height.</param>
    /// <param name="resizeSettings">The resize settings.</param>
    public static void ResizeCachedImage(SelneNo.RasterCachedImage rasterImage, int width, int height, SelneNo.ImageResizeSettings resizeSettings)
    {
        // The engine receives the arguments by position in the order image, width, height,
        // settings, so reordering them changes what it gets.
        object[] args = new object[4];
        args[0] = rasterImage;
        args[1] = width;
        args[2] = height;
        args[3] = resizeSettings;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Resizes the image.
    /// </summary>
    /// <param name="rasterImage">The <see cref="T:SelneNo.RasterCachedImage"/>.</param>
    /// <param name="width">The new width.</param>
    /// <param name="height">The new height.</param>
    /// <param name="resizeType">The type of resize.</param>
    public static void ResizeCachedImage(SelneNo.RasterCachedImage rasterImage, int width, int height, SelneNo.ResizeType resizeType)
    {
        // Wraps the resize type in settings with no filter, no colour quantization, Euclidean
        // colour comparison and a final argument of 0, then delegates to the settings overload.
        ResizeCachedImage(rasterImage, width, height, new SelneNo.ImageResizeSettings(resizeType, SelneNo.ImageFilterType.None, SelneNo.ColorQuantizationMethod.None, SelneNo.ColorCompareMethod.Euclidian, 0));
    }

    /// <summary>
    /// Resizes the pixels with the specified resize type.
    /// </summary>
    /// <param name="pixels">The source pixels.</param>
    /// <param name="oldWidth">The source width.</param>
    /// <param name="oldHeight">The source height.</param>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    /// <param name="resizeType">The resize type.</param>
    /// <returns>The resized pixels.</returns>
    public static Color[] ResizePixels(Color[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight, SelneNo.ResizeType resizeType)
    {
        Color[] result;
        switch (resizeType)
        {
            case SelneNo.ResizeType.LeftTopToLeftTop:
            case SelneNo.ResizeType.RightTopToRightTop:
            case SelneNo.ResizeType.RightBottomToRightBottom:
            case SelneNo.ResizeType.LeftBottomToLeftBottom:
            case SelneNo.ResizeType.CenterToCenter:
                result = ResizeAnchored(pixels, oldWidth, oldHeight, newWidth, newHeight, resizeType);
                break;
            case SelneNo.ResizeType.LanczosResample:
                result = ResizeLanczos(pixels, oldWidth, oldHeight, newWidth, newHeight);
                break;
            case SelneNo.ResizeType.NearestNeighbourResample:
                result = ResizeNearestNeighbour(pixels, oldWidth, oldHeight, newWidth, newHeight);
                break;
            case SelneNo.ResizeType.None:
                // None keeps nothing of the source and returns default Color values of the new
                // size.
                result = new Color[newWidth * newHeight];
                break;
            default:
                // Any other resize type throws ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522537672), StringTable.GetString(1522537661));
        }
        return result;
    }

    /// <summary>
    /// Copies the overlapping area to the new size, keeping the anchor given by the resize type.
    /// </summary>
    /// <param name="pixels">The source pixels.</param>
    /// <param name="oldWidth">The source width.</param>
    /// <param name="oldHeight">The source height.</param>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    /// <param name="resizeType">The resize type.</param>
    /// <returns>The resized pixels.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Occurs when a supplied value is not valid.</exception>
    private static Color[] ResizeAnchored(Color[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight, SelneNo.ResizeType resizeType)
    {
        // Only the overlap is copied: when enlarging, the uncovered target pixels stay default;
        // when shrinking, source pixels outside the overlap are dropped.
        int copyWidth = Math.Min(oldWidth, newWidth);
        int copyHeight = Math.Min(oldHeight, newHeight);
        int sourceX;
        int sourceY;
        int targetX;
        int targetY;
        switch (resizeType)
        {
            case SelneNo.ResizeType.LeftTopToLeftTop:
                sourceX = 0;
                sourceY = 0;
                targetX = 0;
                targetY = 0;
                break;
            case SelneNo.ResizeType.RightTopToRightTop:
                // For example, shrinking a width of 10 to 4 gives sourceX 6 and targetX 0, and
                // enlarging 4 to 10 gives sourceX 0 and targetX 6.
                sourceX = oldWidth - copyWidth;
                sourceY = 0;
                targetX = newWidth - copyWidth;
                targetY = 0;
                break;
            case SelneNo.ResizeType.RightBottomToRightBottom:
                sourceX = oldWidth - copyWidth;
                sourceY = oldHeight - copyHeight;
                targetX = newWidth - copyWidth;
                targetY = newHeight - copyHeight;
                break;
            case SelneNo.ResizeType.LeftBottomToLeftBottom:
                sourceX = 0;
                sourceY = oldHeight - copyHeight;
                targetX = 0;
                targetY = newHeight - copyHeight;
                break;
            case SelneNo.ResizeType.CenterToCenter:
                // For example, 10 to 4 gives copyWidth 4, sourceX 3 and targetX 0, and 4 to 10
                // gives sourceX 0 and targetX 3; an odd difference rounds down, so 5 to 2 gives
                // sourceX 1.
                sourceX = (oldWidth - copyWidth) / 2;
                sourceY = (oldHeight - copyHeight) / 2;
                targetX = (newWidth - copyWidth) / 2;
                targetY = (newHeight - copyHeight) / 2;
                break;
            default:
                // ResizePixels routes only the five anchored types here, so this branch is reached
                // only if that routing changes.
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522537605), StringTable.GetString(1522537661));
        }
        Color[] array = new Color[newWidth * newHeight];
        for (int i = 0; i < copyHeight; i++)
        {
            for (int j = 0; j < copyWidth; j++)
            {
                // Both arrays are row-major, with index x + y * width and the anchor offsets added
                // to x and y.
                array[j + targetX + (i + targetY) * newWidth] = pixels[j + sourceX + (i + sourceY) * oldWidth];
            }
        }
        return array;
    }

    /// <summary>
    /// Lanczos kernel with three lobes, sinc(x) * sinc(x / 3), written as 3 sin(πx) sin(πx / 3) /
    /// (πx)²; it is 1 at 0 and 0 outside the open interval (-3, 3).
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

        double px = Math.PI * x;
        return 3d * Math.Sin(px) * Math.Sin(px / 3d) / (px * px);
    }

    private static Color[] ResizeLanczos(Color[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522537614));
        }
        if (pixels.Length != oldWidth * oldHeight)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522538355), StringTable.GetString(1522538340));
        }
        // stepX is the number of source pixels per target pixel; for example, 100 to 50 gives
        // scaleX 0.5 and stepX 2.
        double scaleX = newWidth / (double)oldWidth;
        double scaleY = newHeight / (double)oldHeight;
        double stepX = 1 / scaleX;
        double stepY = 1 / scaleY;
        // When shrinking, the kernel is stretched by the scale factor so that it also filters out
        // detail.
        double supportX = Math.Max(1d, stepX);
        double supportY = Math.Max(1d, stepY);
        // With a support of 2 the radius is ceil(6) = 6 source pixels on each side; when
        // enlarging, the support is 1 and the radius is 3.
        int radiusX = (int)Math.Ceiling(3 * supportX);
        int radiusY = (int)Math.Ceiling(3 * supportY);
        double[,] redSum = new double[newHeight, newWidth];
        double[,] greenSum = new double[newHeight, newWidth];
        double[,] blueSum = new double[newHeight, newWidth];
        double[,] alphaSum = new double[newHeight, newWidth];
        double[,] weightSum = new double[newHeight, newWidth];
        for (int i = 0; i < newWidth; i++)
        {
            for (int j = 0; j < newHeight; j++)
            {
                // Maps the centre of target pixel i into source coordinates; with stepX 2, target
                // 0 maps to 1.0 and target 1 maps to 3.0.
                double sourceX = stepX * (i + 0.5);
                double sourceY = stepY * (j + 0.5);
                int centerX = (int)sourceX;
                int centerY = (int)sourceY;
                for (int k = -radiusX; k <= radiusX; k++)
                {
                    int x = centerX + k;
                    // Measures from the source pixel centre (x + 0.5), scaled by the support; the
                    // x weight is computed once per column and reused through the inner y loop.
                    double weightX = LanczosWeight((x + 0.5 - sourceX) / supportX);
                    for (int l = -radiusY; l <= radiusY; l++)
                    {
                        int y = centerY + l;
                        // Neighbours outside the source are skipped rather than clamped, so edge
                        // pixels gather fewer taps; the later division by weightSum renormalizes
                        // for that.
                        if (x >= 0 && x < oldWidth && y >= 0 && y < oldHeight)
                        {
                            double weight = weightX * LanczosWeight((y + 0.5 - sourceY) / supportY);
                            weightSum[j, i] += weight;
                            int argb = pixels[x + y * oldWidth].ToArgb();
                            // The packed ARGB value holds alpha in the top byte, then red, green
                            // and blue.
                            byte alpha = (byte)((uint)argb >> 24);
                            byte red = (byte)((uint)argb >> 16);
                            byte green = (byte)((uint)argb >> 8);
                            byte blue = (byte)argb;
                            redSum[j, i] += weight * red;
                            greenSum[j, i] += weight * green;
                            blueSum[j, i] += weight * blue;
                            alphaSum[j, i] += weight * alpha;
                        }
                    }
                }
            }
        }
        Color[] result = new Color[newHeight * newWidth];
        for (int m = 0; m < newWidth; m++)
        {
            for (int n = 0; n < newHeight; n++)
            {
                // Divides by the weight actually gathered and adds 0.5 before truncating; Lanczos
                // has negative lobes, so results can fall below 0 or rise above 255, and the
                // checks below clamp them.
                int red = (int)(redSum[n, m] / weightSum[n, m] + 0.5);
                int green = (int)(greenSum[n, m] / weightSum[n, m] + 0.5);
                int blue = (int)(blueSum[n, m] / weightSum[n, m] + 0.5);
                int alpha = (int)(alphaSum[n, m] / weightSum[n, m] + 0.5);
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
                // The result is row-major like the input, even though the loops run column by
                // column.
                result[m + n * newWidth] = Color.FromArgb(alpha, red, green, blue);
            }
        }
        return result;
    }

    private static Color[] ResizeNearestNeighbour(Color[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522538296));
        }
        // The pixel count must equal oldWidth * oldHeight, or the index arithmetic below would
        // read the wrong rows.
        if (pixels.Length != oldWidth * oldHeight)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522538285), StringTable.GetString(1522538340));
        }
        double scaleX = (double)newWidth / (double)oldWidth;
        double scaleY = (double)newHeight / (double)oldHeight;
        double stepX = 1d / scaleX;
        double stepY = 1d / scaleY;
        Color[] array = new Color[newWidth * newHeight];
        for (int i = 0; i < newWidth; i++)
        {
            for (int j = 0; j < newHeight; j++)
            {
                // Truncating the mapped centre picks the source pixel that contains it; for
                // example, 3 to 2 gives stepX 1.5, so target 0 maps to 0.75, which is source 0,
                // and target 1 maps to 2.25, which is source 2.
                int sourceX = (int)(stepX * (i + 0.5));
                int sourceY = (int)(stepY * (j + 0.5));
                array[i + j * newWidth] = pixels[sourceX + sourceY * oldWidth];
            }
        }
        return array;
    }
}
