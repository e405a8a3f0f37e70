/*
 * Reshapes byte planes of an image and packs them into ARGB integers. Pad and Crop add or remove a
 * margin of width cells on both sides of each dimension of a two-dimensional byte array.
 * ToArgbPixels reads alpha, red, green and blue planes from an ArgbChannelBuffer built on the
 * source and cuts the first width entries of each plane's second dimension with TrimRows.
 * ComposeArgb then rebuilds the pixels, pinning the output array and letting ChannelPacker fill it
 * through a pointer. Sizes that would be zero fail with ImageException.
 */
using System;

#region Used namespaces

using global::ZenviNor;
using global::ZenviNor.CadExceptions;
#endregion

internal sealed class ImageMatrixUtils
{
    #region Methods

    public static byte[,] Pad(byte[,] inputArray, uint width)
    {

        int x, y;
        int nx, ny;
        int xDimension = inputArray.GetLength(0);
        int yDimension = inputArray.GetLength(1);

        if (xDimension == 0 || yDimension == 0)
        {
            throw new ImageException(string.Format(ResourceStrings2.GetString(-923425483), xDimension, yDimension));
        }

        // New cells default to zero, so the margin is zero-filled. For example, a 3x4 input with
        // width 1 gives a 5x6 output holding the input at [1..3, 1..4].
        byte[,] outputArray = new byte[xDimension + 2 * width, yDimension + 2 * width];
        for (x = 0, nx = 0; x < xDimension; x++, nx++)
        {
            for (y = 0, ny = 0; y < yDimension; y++, ny++)
            {
                outputArray[nx + width, ny + width] = inputArray[x, y];
            }
        }
        return outputArray;
    }

    public static byte[,] Crop(byte[,] inputArray, uint width)
    {

        int xDimension = inputArray.GetLength(0);
        int yDimension = inputArray.GetLength(1);

        // With an int minus a uint the differences are computed as long, so an oversize width
        // gives a negative value instead of wrapping. At least 1 cell must remain in each
        // dimension.
        if (xDimension == 0 || yDimension == 0 || xDimension - 2 * width < 1 || yDimension - 2 * width < 1)
        {
            throw new ImageException(string.Format(ResourceStrings2.GetString(-923425483), xDimension, yDimension));
        }
        // Example: a 10x8 input with width 2 becomes 6x4, copying input[2..7, 2..5].
        xDimension = (int)xDimension - 2 * (int)width;
        yDimension = (int)yDimension - 2 * (int)width;
        int x, y;
        byte[,] cropedArray = new byte[xDimension, yDimension];
        for (x = 0; x < xDimension; x++)
        {
            for (y = 0; y < yDimension; y++)
            {
                cropedArray[x, y] = inputArray[x + width, y + width];
            }
        }
        return cropedArray;
    }

    public static int[] ToArgbPixels(int[] source, int n, uint width)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750472));
        }

        ArgbChannelBuffer imageFromArray = new ArgbChannelBuffer(source, n);
        int imgHeight = imageFromArray.GetHeight();

        // A zero n or a zero height is only rejected after ArgbChannelBuffer has already been
        // built from the source.
        if (n == 0 || imgHeight == 0)
        {
            throw new ImageException(string.Format(ResourceStrings2.GetString(-923425483), n, imgHeight));
        }
        // The order alpha, red, green, blue matches the parameter order of ComposeArgb, and
        // bordered keeps the same order.
        byte[][,] img = new byte[][,] { imageFromArray.GetAlpha(), imageFromArray.GetRed(), imageFromArray.GetGreen(), imageFromArray.GetBlue() };

        byte[][,] bordered = new byte[img.Length][,];
        for (var i = 0; i < img.Length; i++)
        {
            bordered[i] = TrimRows(img[i], width);
        }

        return ComposeArgb(bordered[0], bordered[1], bordered[2], bordered[3], out n);
    }

    public static unsafe int[] ComposeArgb(byte[,] alphaA, byte[,] redA, byte[,] greenA, byte[,] bA, out int n)
    {
        ChannelPacker worker = new ChannelPacker();
        worker.Red = redA;
        worker.Green = greenA;
        worker.Blue = bA;
        worker.Alpha = alphaA;

        // Any null plane fails with one message, and any size mismatch in either dimension fails
        // with another.
        if (worker.Alpha == null || worker.Red == null || worker.Green == null || worker.Blue == null)
        {
            throw new ImageException(ResourceStrings2.GetString(-923425044));
        }

        if (worker.Alpha.GetLength(0) != worker.Red.GetLength(0) || worker.Alpha.GetLength(0) != worker.Green.GetLength(0) || worker.Alpha.GetLength(0) != worker.Blue.GetLength(0) || worker.Alpha.GetLength(1) != worker.Red.GetLength(1) || worker.Alpha.GetLength(1) != worker.Green.GetLength(1) || worker.Alpha.GetLength(1) != worker.Blue.GetLength(1))
        {
            throw new ImageException(ResourceStrings2.GetString(-923425079));
        }

        // n returns the plane width (dimension 0), and the output holds width times height pixels,
        // so 4x3 planes give 12 ints.
        n = worker.Alpha.GetLength(0);
        worker.Height = worker.Alpha.GetLength(1);
        int[] p = new int[n * worker.Height];
        // WritePixels writes at Index and advances it, so Index must start at 0 and Width and
        // Height must be set before PinArrays runs the callback.
        worker.Index = 0;
        worker.Width = n;
        UnmanagedMemoryHelper.PinArrays(p, null, new UnmanagedMemoryHelper.IntPointerCallback(worker.WritePixels));
        return p;
    }

    static byte[,] TrimRows(byte[,] inputArray, uint width)
    {

        int x, y, xDimension;

        int yDimension = inputArray.GetLength(1);

        // A second dimension equal to width is accepted and yields zero entries; only a smaller
        // one throws.
        if ((xDimension = inputArray.GetLength(0)) == 0 || yDimension == 0 || yDimension < width)
        {
            throw new ImageException(string.Format(ResourceStrings2.GetString(-923425483), xDimension, yDimension));
        }

        int resultXDimension = (int)xDimension;
        // Example: a 5x10 plane with width 3 gives 5x7, taking entries 3..9 of the second
        // dimension.
        int resultYDimension = (int)(yDimension - width);
        byte[,] resultArray = new byte[resultXDimension, resultYDimension];

        for (y = 0; y < resultYDimension; y++)
        {
            for (x = 0; x < resultXDimension; x++)
            {
                resultArray[x, y] = inputArray[x, (y + width)];
            }
        }
        return resultArray;
    }
    #endregion

    /// <summary>
    /// Carries the four planes and the output size to the pointer callback, which receives only the
    /// two pointers.
    /// </summary>
    private sealed class ChannelPacker
    {
        public int Index;
        public byte[,] Red;
        public byte[,] Green;
        public byte[,] Blue;
        public byte[,] Alpha;
        public int Width;
        public int Height;

        internal unsafe void WritePixels(int* pixels, int* unused)
        {
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // Pixels are laid out with x varying fastest, so (x, y) lands at y * Width +
                    // x, with alpha in the top byte. For example, A 255, R 1, G 2, B 3 gives
                    // 0xFF010203, which is a negative int.
                    pixels[Index] = Red[x, y] << 16 | Green[x, y] << 8 | Blue[x, y] | Alpha[x, y] << 24;
                    Index++;
                }
            }
        }
    }
}
