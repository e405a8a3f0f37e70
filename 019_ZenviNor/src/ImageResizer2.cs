/*
 * Resizes an ARGB pixel array, stored row by row, to a new width and height. The resize type
 * selects one of three approaches: anchored copying without scaling, Lanczos resampling or
 * nearest-neighbour sampling. Every path returns a new array of newWidth * newHeight pixels and
 * never writes to the input. Only the two resampling paths check that the input length equals
 * width * height.
 */
using System;
using ZenviNor;

/// <summary>Scaling filter</summary>
internal static class ImageResizer2
{
    /// <summary>Performs the resizing of the existing raster data to preferred one.</summary>
    /// <param name="data"> Raster data, one value encodes one pixel in ARGB format, natural order of pixels.</param>
    /// <param name="width">The original image width.</param>
    /// <param name="height">The original image height.</param>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    /// <param name="resizeType">Type of the resize. In some cases when new bitmap is larger than square, it is reasonable to place old image at left-top corner of a new image or at the center.</param>
    public static Color2[] Resize(Color2[] data, int width, int height, int newWidth, int newHeight, ResizeType resizeType) {
        Color2[] result;
        // All anchored types share one copy routine, and the enum value selects the corner or
        // centre used for alignment.
        switch (resizeType)
        {
            case ResizeType.LeftTopToLeftTop:
            case ResizeType.RightTopToRightTop:
            case ResizeType.RightBottomToRightBottom:
            case ResizeType.LeftBottomToLeftBottom:
            case ResizeType.CenterToCenter:
                result = ResizeByAnchor(data, width, height, newWidth, newHeight, resizeType);
                break;
            case ResizeType.LanczosResample:
                result = LanczosResample(data, width, height, newWidth, newHeight);
                break;
            case ResizeType.NearestNeighbourResample:
                result = NearestNeighbourResample(data, width, height, newWidth, newHeight);
                break;
            // None copies nothing: the result holds only default Color2 values at the new size.
            case ResizeType.None:
                result = new Color2[newWidth * newHeight];
                break;
            default:
                throw new ArgumentOutOfRangeException("resizeType", "This Resize type is not supported yet.");
        }

        return result;
    }

    private static Color2[] ResizeByAnchor(Color2[] data, int width, int height, int newWidth, int newHeight, ResizeType resizeType) {
        // The copied block is the overlap of both sizes, so shrinking crops and enlarging leaves a
        // border of default pixels. For CenterToCenter, width 10 to newWidth 6 gives copyWidth 6,
        // sourceX 2 and targetX 0; width 4 to newWidth 10 gives copyWidth 4, sourceX 0 and targetX
        // 3.
        int copyWidth = Math.Min(width, newWidth), copyHeight = Math.Min(height, newHeight), sourceX, sourceY, targetX, targetY;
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
                // Integer division rounds down, so with an odd difference the extra row or column
                // falls on the right or bottom side.
                sourceX = (width - copyWidth) / 2;
                sourceY = (height - copyHeight) / 2;
                targetX = (newWidth - copyWidth) / 2;
                targetY = (newHeight - copyHeight) / 2;
                break;
            default:
                throw new ArgumentOutOfRangeException("resizeType", "This Resize type is not supported yet.");
        }

        Color2[] result = new Color2[newWidth * newHeight];
        for (int row = 0; row < copyHeight; row++)
        {
            for (int column = 0; column < copyWidth; column++)
            {
                // Each side is indexed as column plus row times that side's own width.
                result[column + targetX + (row + targetY) * newWidth] = data[column + sourceX + (row + sourceY) * width];
            }
        }

        return result;
    }

    /// <summary>
    /// This is the three-lobe Lanczos kernel sinc(x)·sinc(x/3), written as
    /// 3·sin(πx)·sin(πx/3)/(πx)². An x of zero is handled separately to avoid dividing zero by
    /// zero, and the kernel is zero outside (-3, 3).
    /// </summary>
    private static double LanczosWeight(double x) {
        if (x == 0)
            return 1;
        if (x <= -3 || x >= 3)
            return 0;
        double px = Math.PI * x;
        return 3 * Math.Sin(px) * Math.Sin(px / 3d) / (px * px);
    }

    private static Color2[] LanczosResample(Color2[] data, int width, int height, int newWidth, int newHeight) {
        if (data == null)
            throw new ArgumentNullException("data");
        if (data.Length != width * height)
            throw new ArgumentOutOfRangeException("width * height", "Wrong data array size.");

        // Halving width 100 to newWidth 50 gives scaleX 0.5, inverseScaleX 2, supportX 2 and
        // radiusX 6. Enlarging keeps support 1 and radius 3.
        double scaleX = newWidth / (double) width, scaleY = newHeight / (double) height;
        double inverseScaleX = 1 / scaleX, inverseScaleY = 1 / scaleY;
        // When shrinking, the kernel is stretched by the scale factor so that it also filters out detail.
        double supportX = Math.Max(1d, inverseScaleX), supportY = Math.Max(1d, inverseScaleY);
        int radiusX = (int) Math.Ceiling(3 * supportX), radiusY = (int) Math.Ceiling(3 * supportY);

        double[,] redSum, greenSum, blueSum, alphaSum, weightSum;

        redSum = new double[newHeight, newWidth];
        greenSum = new double[newHeight, newWidth];
        blueSum = new double[newHeight, newWidth];
        alphaSum = new double[newHeight, newWidth];
        weightSum = new double[newHeight, newWidth];

        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                // Maps the centre of output pixel x back to source coordinates. In the halving
                // example x 0 maps to 1.0, so sourceX is 1 and the taps run from -5 to 7.
                double mappedX = inverseScaleX * (x + .5), mappedY = inverseScaleY * (y + .5);
                int sourceX = (int) mappedX, sourceY = (int) mappedY;
                for (int dx = -radiusX; dx <= radiusX; dx++)
                {
                    int px = sourceX + dx;
                    // The horizontal weight depends only on px, so it is computed once per column
                    // of taps and multiplied by each vertical weight.
                    double weightX = LanczosWeight((px + .5 - mappedX) / supportX);
                    for (int dy = -radiusY; dy <= radiusY; dy++)
                    {
                        int py = sourceY + dy;
                        // Taps outside the source are skipped, not clamped. Because the sums are
                        // later divided by weightSum, edge pixels are normalized by only the
                        // weights that did land.
                        if (px >= 0 && px < width && py >= 0 && py < height)
                        {
                            double weight = weightX * LanczosWeight((py + .5 - mappedY) / supportY);
                            weightSum[y, x] += weight;
                            unchecked {
                                int argb = data[px + py * width].ToArgb();
                                // Channels are unpacked from the ARGB integer by shifting, with
                                // alpha in the top byte and blue in the lowest.
                                byte alphaByte = (byte) (argb >> 24), redByte = (byte) (argb >> 16), greenByte = (byte) (argb >> 8), blueByte = (byte) (argb);
                                redSum[y, x] += weight * redByte;
                                greenSum[y, x] += weight * greenByte;
                                blueSum[y, x] += weight * blueByte;
                                alphaSum[y, x] += weight * alphaByte;
                            }
                        }
                    }
                }
            }
        }

        Color2[] result = new Color2[newHeight * newWidth];
        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                int red, green, blue, alpha;

                // This is the weighted mean, rounded by adding 0.5. The kernel's negative lobes
                // can push results below 0 or above 255, hence the clamping below.
                red = (int) (redSum[y, x] / weightSum[y, x] + .5);
                green = (int) (greenSum[y, x] / weightSum[y, x] + .5);
                blue = (int) (blueSum[y, x] / weightSum[y, x] + .5);
                alpha = (int) (alphaSum[y, x] / weightSum[y, x] + .5);

                if (alpha > 255)
                    alpha = 255;
                if (alpha < 0)
                    alpha = 0;
                if (red > 255)
                    red = 255;
                if (green > 255)
                    green = 255;
                if (blue > 255)
                    blue = 255;
                if (red < 0)
                    red = 0;
                if (green < 0)
                    green = 0;
                if (blue < 0)
                    blue = 0;

                result[x + y * newWidth] = Color2.FromArgb(alpha, red, green, blue);
            }
        }

        return result;
    }

    private static Color2[] NearestNeighbourResample(Color2[] data, int width, int height, int newWidth, int newHeight) {
        if (data == null)
            throw new ArgumentNullException("data");
        if (data.Length != width * height)
            throw new ArgumentOutOfRangeException("width * height", "Wrong data array size.");

        double scaleX = newWidth / (double) width, scaleY = newHeight / (double) height;
        double inverseScaleX = 1 / scaleX, inverseScaleY = 1 / scaleY;


        Color2[] result = new Color2[newWidth * newHeight];
        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                // Samples the source pixel under the centre of each output pixel. Width 4 to
                // newWidth 2 gives inverseScaleX 2, so x 0 reads column 1 and x 1 reads column 3.
                // Because x + 0.5 stays below newWidth, the mapped index stays below width.
                int sourceX = (int) (inverseScaleX * (x + .5)), sourceY = (int) (inverseScaleY * (y + .5));
                result[x + y * newWidth] = data[sourceX + sourceY * width];
            }
        }

        return result;
    }
}
