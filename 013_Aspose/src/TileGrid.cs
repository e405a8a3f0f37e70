using System;

/// <summary>
/// Splits an image into horizontal blocks of luma, chroma and alpha planes.
/// </summary>
internal sealed partial class TileGrid
{
    /// <summary>
    /// Number of rows in a block.
    /// </summary>
    internal readonly int BlockCount;

    /// <summary>
    /// Source image.
    /// </summary>
    internal RasterImageBase Source;

    /// <summary>
    /// Region of the current block.
    /// </summary>
    private BlockRegion region;

    /// <summary>
    /// Luma.
    /// </summary>
    private int[,] lumaPlane;

    /// <summary>
    /// Chrominance blue.
    /// </summary>
    private int[,] chromaBluePlane;

    /// <summary>
    /// Chrominance red.
    /// </summary>
    private int[,] chromaRedPlane;

    /// <summary>
    /// The alpha.
    /// </summary>
    private byte[,] alphaPlane;

    /// <summary>
    /// The width.
    /// </summary>
    private int cachedWidth;

    /// <summary>
    /// The height.
    /// </summary>
    private int cachedHeight;
    internal static readonly float ScaleFactor = 1000f;
    internal static readonly int ScaleInt = (int)ScaleFactor;
    /// <summary>
    /// Luma and chroma are built with weights scaled by 1000, and ComposePixel multiplies by 1000
    /// again, so results are divided by 1000 squared.
    /// </summary>
    private static readonly float scaleSquared = ScaleFactor * ScaleFactor;

    /// <summary>
    /// Initializes a new instance of the <see cref="TileGrid"/> class.
    /// </summary>
    /// <param name="source">Source image.</param>
    internal TileGrid(RasterImageBase source)
    {
        this.lumaPlane = new int[0, 0];
        this.chromaBluePlane = new int[0, 0];
        this.chromaRedPlane = new int[0, 0];
        this.alphaPlane = new byte[0, 0];

        this.Source = source;

        ((BitmapProvider)source).Flush();
        int minimum = BlockPacker.d();

        // A block is never fewer rows than the minimum.
        this.BlockCount = Math.Max(this.ComputeBlockWidth(), minimum);

        // Width and height must reach the minimum, and one block must fit in the image height.
        if (this.GetWidth() < minimum || this.GetHeight() < minimum || this.BlockCount > this.GetHeight())
        {
            throw new BitmapException(StringTable.d(2013416713));
        }

        this.AllocatePlanes();
    }

    /// <summary>
    /// Gets the luma plane.
    /// </summary>
    /// <returns>The luma plane.</returns>
    internal int[,] GetLumaPlane()
    {
        return this.lumaPlane;
    }

    /// <summary>
    /// Gets the number of blocks.
    /// </summary>
    /// <returns>Number of blocks.</returns>
    internal int GetBlockSize()
    {
        // Integer division drops leftover rows below the last full block.
        return this.GetHeight() / this.BlockCount;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>Width.</returns>
    internal int GetWidth()
    {
        // Zero means not yet read, so a real zero size is read again each call.
        if (this.cachedWidth == 0)
        {
            this.cachedWidth = ((RasterImage2)this.Source).Bounds();
        }

        return this.cachedWidth;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>Height.</returns>
    internal int GetHeight()
    {
        if (this.cachedHeight == 0)
        {
            this.cachedHeight = this.Source.ReadInt();
        }

        return this.cachedHeight;
    }

    /// <summary>
    /// Gets the enumerator of the blocks.
    /// </summary>
    /// <returns>Enumerator of the blocks.</returns>
    internal System.Collections.Generic.IEnumerable<int[,]> EnumerateBlocks()
    {
        return new TileGrid.BlockEnumerator(-2)
        {
            t = this
        };
    }

    /// <summary>
    /// Loads the block at the given offset.
    /// </summary>
    /// <param name="offset">Offset.</param>
    internal void LoadBlock(int offset)
    {
        this.region.v(offset);

        int[] pixels = this.Source.ReadPixels(this.region);

        // Each read must return exactly one block of whole rows.
        if (pixels.Length != this.GetWidth() * this.BlockCount)
        {
            throw new BitmapException(StringTable.d(2013416902));
        }

        for (int row = 0; row < this.BlockCount; row++)
        {
            int rowStart = row * this.GetWidth();

            // Convert the line.
            for (int column = 0; column < this.GetWidth(); column++)
            {
                this.SplitChannels(pixels[column + rowStart], out this.lumaPlane[row, column], out this.chromaBluePlane[row, column], out this.chromaRedPlane[row, column], out this.alphaPlane[row, column]);
            }
        }
    }

    /// <summary>
    /// Stores the luma plane into the image.
    /// All dimensions must match.
    /// </summary>
    /// <param name="plane">Data.</param>
    internal void StoreLumaPlane(int[,] plane)
    {
        // Only a plane of the same shape is accepted, since it replaces the luma plane outright.
        if (plane.GetLength(0) != this.lumaPlane.GetLength(0) || plane.GetLength(1) != this.lumaPlane.GetLength(1))
        {
            throw new BitmapException(StringTable.d(2013416835));
        }

        this.lumaPlane = plane;

        int[] pixels = this.PackPixels();

        this.Source.WritePixels(this.region, pixels);
    }

    /// <summary>
    /// Allocates the planes.
    /// </summary>
    private void AllocatePlanes()
    {
        this.lumaPlane = new int[this.BlockCount, this.GetWidth()];
        this.chromaBluePlane = new int[this.BlockCount, this.GetWidth()];
        this.chromaRedPlane = new int[this.BlockCount, this.GetWidth()];
        this.alphaPlane = new byte[this.BlockCount, this.GetWidth()];
        this.region = new BlockRegion(0, 0, this.GetWidth(), this.BlockCount);
    }

    /// <summary>
    /// Computes the number of rows in a block.
    /// </summary>
    /// <returns>Number of rows in a block.</returns>
    private int ComputeBlockWidth()
    {
        int minimum = BlockPacker.d();
        int blocksAcross = (int)((double)this.GetWidth() / (double)minimum);
        // Example: width 64 with minimum 8 gives 8 across; the digest bit count over 8, rounded
        // up, times 8 is the block height.
        return (int)Math.Ceiling((double)HashUtil.DigestBits / blocksAcross) * minimum;
    }

    /// <summary>
    /// Gets the array of int ARGB colors.
    /// </summary>
    private int[] PackPixels()
    {
        if (this.lumaPlane == null || this.chromaBluePlane == null || this.chromaRedPlane == null)
        {
            throw new BitmapException(StringTable.d(2013416545));
        }

        int[] pixels = new int[this.GetWidth() * this.BlockCount];

        for (int row = 0; row < this.BlockCount; row++)
        {
            int rowStart = row * this.GetWidth();

            for (int column = 0; column < this.GetWidth(); column++)
            {
                pixels[column + rowStart] = this.ComposePixel(this.lumaPlane[row, column], this.chromaBluePlane[row, column], this.chromaRedPlane[row, column], this.alphaPlane[row, column]);
            }
        }

        return pixels;
    }

    /// <summary>
    /// Splits a 32-bit ARGB value into scaled Y, Cb, Cr and alpha values.
    /// </summary>
    /// <param name="argb">ARGB value.</param>
    /// <param name="luma">Y-value.</param>
    /// <param name="chromaBlue">Cb-value.</param>
    /// <param name="chromaRed">Cr-value.</param>
    /// <param name="alpha">Alpha-value.</param>
    private void SplitChannels(
        int argb,
        out int luma,
        out int chromaBlue,
        out int chromaRed,
        out byte alpha)
    {
        byte blue = (byte)argb;
        byte green = (byte)(argb >> 8);
        byte red = (byte)(argb >> 16);
        alpha = (byte)(argb >> 24);

        // Weights sum to 1000, so white gives luma 255000.
        luma = 299 * red + 587 * green + 114 * blue;
        chromaBlue = -168 * red - 331 * green + 500 * blue;
        chromaRed = 500 * red - 418 * green - 81 * blue;
    }

    /// <summary>
    /// Gets int ARGB.
    /// </summary>
    /// <param name="luma">Y-value.</param>
    /// <param name="chromaBlue">Cb-value.</param>
    /// <param name="chromaRed">Cr-value.</param>
    /// <param name="alpha">Alpha-value.</param>
    /// <returns>int ARGB.</returns>
    private int ComposePixel(
        int luma,
        int chromaBlue,
        int chromaRed,
        byte alpha)
    {
        int scaledLuma = luma * TileGrid.ScaleInt;

        int red = scaledLuma + 1402 * chromaRed;
        int green = scaledLuma - 344 * chromaBlue - 713 * chromaRed;
        int blue = scaledLuma + 1772 * chromaBlue;
        int carry;
        byte blueByte = this.ClampChannel(blue, out carry);
        // Overflow from blue is added to red twice, and red's overflow goes to green.
        byte redByte = this.ClampChannel(red + carry * 2, out carry);
        int lastCarry;
        byte greenByte = this.ClampChannel(green + carry, out lastCarry);

        return alpha << 24 | redByte << 16 | greenByte << 8 | blueByte;
    }

    /// <summary>
    /// Gets the byte value of a channel.
    /// </summary>
    /// <param name="value">Channel value.</param>
    /// <param name="remainder">Carry remainder.</param>
    /// <returns>Byte channel value.</returns>
    private byte ClampChannel(
        int value,
        out int remainder)
    {
        int scaled = (int)(value / TileGrid.scaleSquared);

        if (scaled < 0)
        {
            // A negative value returns 0 and passes the whole value on as carry.
            remainder = value;
            return 0;
        }

        if (scaled > 255)
        {
            // Above 255 the excess over 255 is passed on as carry.
            remainder = value - (int)(255.0f * TileGrid.scaleSquared);
            return 255;
        }

        remainder = 0;
        return (byte)scaled;
    }
}
