/*
 * Resizes images and color arrays. The two cached-image methods only pack their arguments and hand
 * them to the object from EmbeddedResourceHost.GetHostInstance(), along with its resource stream.
 * ResizeColors works on row-major color arrays: anchored modes crop or pad without scaling,
 * Lanczos mode filters with a three-lobe kernel that widens when shrinking, and nearest-neighbour
 * mode takes one source pixel per target pixel. The resampling paths build a new newWidth ×
 * newHeight array and only read the input.
 */
using System;
using Aspose.PSD;
using Color = System.Drawing.Color;

internal static class ColorResampler
{
    /// <summary>
    /// The value of π squared, used in the Lanczos kernel denominator.
    /// </summary>
    private const double PiSquared = 9.869604401089358;

    public static void ResizeCachedImage(RasterCachedImage image, int newWidth, int newHeight, ResizeType resizeType)
    {
        object[] args = new object[4];
        args[0] = image;
        args[1] = newWidth;
        args[2] = newHeight;
        args[3] = resizeType;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    public static void ResizeCachedImageWithSettings(RasterCachedImage image, int newWidth, int newHeight, ImageResizeSettings settings)
    {
        object[] args = new object[4];
        args[0] = image;
        args[1] = newWidth;
        args[2] = newHeight;
        args[3] = settings;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    public static Color[] ResizeColors(Color[] colors, int width, int height, int newWidth, int newHeight, ResizeType resizeType)
    {
        Color[] result;
        switch (resizeType)
        {
            case ResizeType.LeftTopToLeftTop:
            case ResizeType.RightTopToRightTop:
            case ResizeType.RightBottomToRightBottom:
            case ResizeType.LeftBottomToLeftBottom:
            case ResizeType.CenterToCenter:
                result = CopyAligned(colors, width, height, newWidth, newHeight, resizeType);
                break;
            case ResizeType.LanczosResample:
                result = LanczosResample(colors, width, height, newWidth, newHeight);
                break;
            case ResizeType.NearestNeighbourResample:
                result = NearestNeighbourResample(colors, width, height, newWidth, newHeight);
                break;
            case ResizeType.None:
                // None keeps no pixels: the result is a fresh array of default Color values at the
                // new size.
                result = new Color[newWidth * newHeight];
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109729712), StringTable.DecodeString(2109729727));
        }

        return result;
    }

    private static Color[] CopyAligned(Color[] colors, int width, int height, int newWidth, int newHeight, ResizeType resizeType)
    {
        // Only the overlap of the two sizes is copied; target pixels outside it keep the default
        // Color value.
        int copyWidth = Math.Min(width, newWidth);
        int copyHeight = Math.Min(height, newHeight);
        int sourceX, sourceY, targetX, targetY;

        switch (resizeType)
        {
            case ResizeType.LeftTopToLeftTop:
                sourceX = 0;
                sourceY = 0;
                targetX = 0;
                targetY = 0;
                break;
            case ResizeType.RightTopToRightTop:
                sourceX = width - copyWidth;
                sourceY = 0;
                targetX = newWidth - copyWidth;
                targetY = 0;
                break;
            case ResizeType.RightBottomToRightBottom:
                sourceX = width - copyWidth;
                sourceY = height - copyHeight;
                targetX = newWidth - copyWidth;
                targetY = newHeight - copyHeight;
                break;
            case ResizeType.LeftBottomToLeftBottom:
                sourceX = 0;
                sourceY = height - copyHeight;
                targetX = 0;
                targetY = newHeight - copyHeight;
                break;
            case ResizeType.CenterToCenter:
                // Integer division centers the overlap and drops an odd remainder. Shrinking width
                // 5 to 2 copies source columns 1 and 2 into target columns 0 and 1, and growing 4
                // to 10 places the four columns at target columns 3 to 6.
                sourceX = (width - copyWidth) / 2;
                sourceY = (height - copyHeight) / 2;
                targetX = (newWidth - copyWidth) / 2;
                targetY = (newHeight - copyHeight) / 2;
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109729735), StringTable.DecodeString(2109729727));
        }

        Color[] result = new Color[newWidth * newHeight];
        for (int y = 0; y < copyHeight; y++)
        {
            for (int x = 0; x < copyWidth; x++)
            {
                // Both arrays are row-major, indexed as x + y * width; the offsets slide the
                // copied window to the chosen corner or to the center.
                result[x + targetX + (y + targetY) * newWidth] = colors[x + sourceX + (y + sourceY) * width];
            }
        }

        return result;
    }

    /// <summary>
    /// Lanczos kernel with three lobes, 3·sin(πx)·sin(πx/3) / (π²x²), inside (-3, 3) and zero
    /// outside. At x = 0 it returns 1, where the formula would divide by zero.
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

        return 3d * Math.Sin(x * Math.PI) * Math.Sin(x * Math.PI / 3d) / (PiSquared * x * x);
    }

    private static Color[] LanczosResample(Color[] colors, int width, int height, int newWidth, int newHeight)
    {
        if (colors == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109729778));
        }

        // The array length must equal width * height exactly, because source pixels are indexed as
        // x + y * width.
        if (colors.Length != width * height)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109729785), StringTable.DecodeString(2109729764));
        }

        double scaleX = (double)newWidth / width;
        double scaleY = (double)newHeight / height;
        double invScaleX = 1d / scaleX;
        double invScaleY = 1d / scaleY;

        // When shrinking, the kernel is stretched by the scale factor so that it also filters out
        // detail.
        double supportX = Math.Max(1d, invScaleX);
        double supportY = Math.Max(1d, invScaleY);
        // The window reaches three support units on each side: halving the width gives support 2
        // and radius 6 source pixels, while enlarging keeps radius 3.
        int radiusX = (int)Math.Ceiling(3 * supportX);
        int radiusY = (int)Math.Ceiling(3 * supportY);

        double[,] red = new double[newHeight, newWidth];
        double[,] green = new double[newHeight, newWidth];
        double[,] blue = new double[newHeight, newWidth];
        double[,] alpha = new double[newHeight, newWidth];
        double[,] weights = new double[newHeight, newWidth];

        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                // Maps the target pixel center back to source coordinates; for width 4 resized to
                // 2, target x 0 maps to 1.0 and x 1 maps to 3.0.
                double mappedX = invScaleX * (x + 0.5);
                double mappedY = invScaleY * (y + 0.5);
                int centerX = (int)mappedX;
                int centerY = (int)mappedY;

                for (int dx = -radiusX; dx <= radiusX; dx++)
                {
                    int sourceX = centerX + dx;
                    // The horizontal weight depends only on dx, so it is computed once per column
                    // of the window. Distances are divided by the support so that a widened kernel
                    // still spans three lobes.
                    double weightX = LanczosWeight((sourceX + 0.5 - mappedX) / supportX);
                    for (int dy = -radiusY; dy <= radiusY; dy++)
                    {
                        int sourceY = centerY + dy;
                        // Source pixels outside the image are skipped, not clamped, so fewer taps
                        // contribute near the edges; the division by the summed weight below
                        // renormalizes them.
                        if (sourceX >= 0 && sourceX < width && sourceY >= 0 && sourceY < height)
                        {
                            double weight = weightX * LanczosWeight((sourceY + 0.5 - mappedY) / supportY);
                            weights[y, x] += weight;

                            // Channels come from the packed ARGB value: alpha is the top byte,
                            // followed by red, green and blue.
                            uint argb = (uint)colors[sourceX + sourceY * width].ToArgb();
                            byte a = (byte)(argb >> 24);
                            byte r = (byte)(argb >> 16);
                            byte g = (byte)(argb >> 8);
                            byte b = (byte)argb;

                            red[y, x] += weight * r;
                            green[y, x] += weight * g;
                            blue[y, x] += weight * b;
                            alpha[y, x] += weight * a;
                        }
                    }
                }
            }
        }

        Color[] result = new Color[newHeight * newWidth];
        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                // Dividing by the summed weight normalizes the filter. Adding 0.5 before the int
                // cast rounds non-negative values, and Clamp removes the overshoot that the
                // negative kernel lobes can push outside 0 to 255.
                int r = Clamp((int)(red[y, x] / weights[y, x] + 0.5));
                int g = Clamp((int)(green[y, x] / weights[y, x] + 0.5));
                int b = Clamp((int)(blue[y, x] / weights[y, x] + 0.5));
                int a = Clamp((int)(alpha[y, x] / weights[y, x] + 0.5));

                result[x + y * newWidth] = Color.FromArgb(a, r, g, b);
            }
        }

        return result;
    }

    private static Color[] NearestNeighbourResample(Color[] colors, int width, int height, int newWidth, int newHeight)
    {
        if (colors == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109729568));
        }

        if (colors.Length != width * height)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109729583), StringTable.DecodeString(2109729764));
        }

        double scaleX = (double)newWidth / width;
        double scaleY = (double)newHeight / height;
        double invScaleX = 1d / scaleX;
        double invScaleY = 1d / scaleY;

        Color[] result = new Color[newWidth * newHeight];
        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                // Picks the source pixel that contains the mapped center. Width 3 resized to 2
                // gives scale 1.5, so target 0 maps to 0.75 (source 0) and target 1 maps to 2.25
                // (source 2).
                int sourceX = (int)(invScaleX * (x + 0.5));
                int sourceY = (int)(invScaleY * (y + 0.5));
                result[x + y * newWidth] = colors[sourceX + sourceY * width];
            }
        }

        return result;
    }

    /// <summary>
    /// Limits a channel value to the byte range 0 to 255.
    /// </summary>
    private static int Clamp(int value)
    {
        if (value > 255)
        {
            return 255;
        }

        if (value < 0)
        {
            return 0;
        }

        return value;
    }

    /// <summary>
    /// Forwards each region handed to Process directly to the wrapped writer's WriteRegion, passing
    /// the same pixels, rectangle and start and end points.
    /// </summary>
    private sealed class ResamplingPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly IPixelWriter writer;

        public ResamplingPixelLoader(IPixelWriter writer)
        {
            this.writer = writer;
        }

        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            writer.WriteRegion(pixels, pixelsRectangle, start, end);
        }
    }
}
