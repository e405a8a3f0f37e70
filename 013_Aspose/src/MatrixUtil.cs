using System;

/// <summary>
/// Static helpers over byte planes indexed [x, y], where dimension 0 is the width and dimension 1
/// is the height.
/// </summary>
internal sealed class MatrixUtil
{
    /// <summary>
    /// <para>Pads the specified pixel array.</para>
    /// </summary>
    /// <param name="matrix"><para>The matrix to pad.</para></param>
    /// <param name="padding"><para>The new padding.</para></param>
    /// <returns><para>The padded matrix.</para></returns>
    /// <exception cref="InvalidGridException"><para><paramref name="matrix"/> matrix dimensions
    /// cannot be zero.</para></exception>
    public static byte[,] Pad(byte[,] matrix, uint padding)
    {
        var i = matrix.GetLength(0);
        var j = matrix.GetLength(1);
        if (i == 0 || j == 0)
        {
            throw new InvalidGridException(string.Format(StringTable.d(2013416131), i, j));
        }
        // Padding is added on both sides, so a 4x3 plane with padding 2 becomes 8x7 and the border
        // stays zero.
        var retMatrix = new byte[i + 2 * padding, j + 2 * padding];
        for (var x = 0; x < i; x++)
        {
            for (var y = 0; y < j; y++)
            {
                retMatrix[x + padding, y + padding] = matrix[x, y];
            }
        }
        return retMatrix;
    }

    /// <summary>
    /// <para>Trims padding from pixel array.</para>
    /// </summary>
    /// <param name="matrix"><para>The padded pixel array.</para></param>
    /// <param name="padding"><para>The current padding.</para></param>
    /// <returns><para>The trimmed pixel array.</para></returns>
    /// <exception cref="InvalidGridException"><para><paramref name="matrix"/> must be at least 1x1.</para></exception>
    public static byte[,] Crop(byte[,] matrix, uint padding)
    {
        var i = matrix.GetLength(0);
        var j = matrix.GetLength(1);
        // The result must keep at least one pixel in each dimension; a 5x5 plane with padding 2
        // leaves 1x1, and padding 3 is rejected.
        if (i == 0 || j == 0 || i - 2 * padding < 1 || j - 2 * padding < 1)
        {
            throw new InvalidGridException(string.Format(StringTable.d(2013416131), i, j));
        }
        // The check above guarantees both values are at least 1, so the casts back to int cannot
        // go negative.
        i = (int)(i - 2 * padding);
        j = (int)(j - 2 * padding);
        var retMatrix = new byte[i, j];
        for (var x = 0; x < i; x++)
        {
            for (var y = 0; y < j; y++)
            {
                retMatrix[x, y] = matrix[x + padding, y + padding];
            }
        }
        return retMatrix;
    }

    /// <summary>
    /// <para>Splits an array of ARGB pixels into its four channels and combines them into one integer array of ARGB.</para>
    /// </summary>
    /// <param name="pixelArray"><para>The ARGB array of values.</para></param>
    /// <param name="width"><para>The width.</para></param>
    /// <param name="padding"><para>The current padding.</para></param>
    /// <returns><para>Array of ARGB pixels.</para></returns>
    /// <exception cref="ArgumentNullException"><para><paramref name="pixelArray"/> cannot be null.</para></exception>
    /// <exception cref="InvalidGridException"><para><paramref name="width"/> cannot be zero.</para></exception>
    public static int[] BuildPixels(int[] pixelArray, int width, uint padding)
    {
        if (pixelArray == null)
        {
            throw new ArgumentNullException(StringTable.d(2013416085));
        }
        // The height is derived from the array length and the width, so the zero check can only
        // run after the channels are built.
        ArgbChannels ipa = new ArgbChannels(pixelArray, width);
        int height = ipa.GetHeight();
        if (width == 0 || height == 0)
        {
            throw new InvalidGridException(string.Format(StringTable.d(2013416131), width, height));
        }

        // create the four color channels
        byte[][,] initialPixelValues = new byte[][,] { ipa.GetAlphaPlane(), ipa.GetRedPlane(), ipa.GetGreenPlane(), ipa.GetBluePlane() };
        byte[][,] trimmedPixelValues = new byte[initialPixelValues.Length][,];

        // trim each pixel value array
        for (int i = 0; i < initialPixelValues.Length; i++)
        {
            // Each plane loses padding rows from the top only; the left, right and bottom edges
            // are left as they are.
            trimmedPixelValues[i] = MatrixUtil.TrimTop(initialPixelValues[i], padding);
        }

        // combine the four channels into one
        return MatrixUtil.CombinePlanes(trimmedPixelValues[0], trimmedPixelValues[1], trimmedPixelValues[2], trimmedPixelValues[3], out width);
    }

    /// <summary>
    /// Holds the state shared with the packing callback; pixelIndex advances across all rows, so
    /// the planes must not be replaced between calls.
    /// </summary>
    private sealed class PlaneMerger
    {
        public int pixelIndex;
        public byte[,] Red;
        public byte[,] Green;
        public byte[,] Blue;
        public byte[,] Alpha;
        public int Width;
        public int Height;

        public PlaneMerger()
        {
        }

        /// <summary>
        /// Walks row by row and writes pixels in row-major order as 0xAARRGGBB; the source pointer
        /// is not read.
        /// </summary>
        internal unsafe void WritePixels(int* target, int* source)
        {
            for (int height = 0; height < this.Height; height++)
            {
                int width = 0;
                while (width < this.Width)
                {
                    // The bytes do not overlap, so OR packs the channels; alpha shifted by 24 sets
                    // the sign bit when alpha is 128 or more.
                    target[pixelIndex] = this.Red[width, height] << 16
                        | this.Green[width, height] << 8
                        | this.Blue[width, height]
                        | this.Alpha[width, height] << 24;
                    width++;
                    int num = pixelIndex + 1;
                    pixelIndex = num;
                }
            }
        }
    }

    /// <summary>
    /// <para>Combines four isolated pixel-value matrices into one integer array of ARGB.</para>
    /// </summary>
    /// <param name="alpha"><para>The alpha channel.</para></param>
    /// <param name="red"><para>The red channel.</para></param>
    /// <param name="green"><para>The green channel.</para></param>
    /// <param name="blue"><para>The blue channel.</para></param>
    /// <param name="pixelWidth"><para>The width of the combined array.</para></param>
    /// <returns><para>Array of ARGB pixels.</para></returns>
    /// <exception cref="InvalidGridException"><para><paramref name="red"/>, <paramref name="green"/>,
    /// <paramref name="blue"/>, or <paramref name="alpha"/> 
    /// cannot be null.</para></exception>
    // ReSharper disable once TooManyArguments
    public static unsafe int[] CombinePlanes(byte[,] alpha, byte[,] red, byte[,] green, byte[,] blue, out int pixelWidth)
    {
        PlaneMerger blender = new PlaneMerger();
        blender.Green = green;
        blender.Blue = blue;
        blender.Alpha = alpha;
        blender.Red = red;

        // Assignment happens before the null check so that every channel is validated through the
        // same fields.
        if (blender.Red == null || blender.Green == null || blender.Blue == null || blender.Alpha == null)
        {
            throw new InvalidGridException(StringTable.d(2013416088));
        }
        // All four planes must share both dimensions, because a single index is used for every
        // channel.
        if (blender.Red.GetLength(0) != blender.Green.GetLength(0)
            || blender.Red.GetLength(0) != blender.Blue.GetLength(0) || blender.Red.GetLength(0) != blender.Alpha.GetLength(0)
            || blender.Red.GetLength(1) != blender.Green.GetLength(1) || blender.Red.GetLength(1) != blender.Blue.GetLength(1)
            || blender.Red.GetLength(1) != blender.Alpha.GetLength(1))
        {
            throw new InvalidGridException(StringTable.d(2013415783));
        }

        // The combined width is the first dimension, for example a 4x3 plane gives 12 ints.
        pixelWidth = blender.Red.GetLength(0);
        blender.Height = blender.Red.GetLength(1);

        int[] unpaddedArray = new int[pixelWidth * blender.Height];
        // The index is reset before packing because WritePixels keeps counting from its stored
        // value.
        blender.pixelIndex = 0;
        blender.Width = pixelWidth;
        ParallelPacker.d(unpaddedArray, null, new ParallelPacker.ParallelBody(blender.WritePixels));
        return unpaddedArray;
    }

    private static byte[,] TrimTop(byte[,] channel, uint padding)
    {
        var i = channel.GetLength(0);
        var j = channel.GetLength(1);
        // Padding may equal the height, which leaves a plane with zero rows instead of throwing.
        if (i == 0 || j == 0 || j < padding)
        {
            throw new InvalidGridException(string.Format(StringTable.d(2013416131), i, j));
        }
        var width = i;
        var height = (int)(j - padding);
        var retChannel = new byte[width, height];
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                retChannel[x, y] = channel[x, y + padding];
            }
        }
        return retChannel;
    }
}
