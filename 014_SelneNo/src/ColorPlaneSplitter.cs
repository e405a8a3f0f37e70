using System;

using SelneNo.CoreExceptions;

/// <summary>
/// Splits packed 32-bit CMYK pixels into four byte planes, each indexed [x, y].
/// </summary>
internal sealed class ColorPlaneSplitter
{
    private readonly byte[][,] _buffer = new byte[4][,];

    private int _width;

    private int _height;

    private int _countInPixel;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPlaneSplitter" /> class.
    /// </summary>
    /// <param name="colors">The colors.</param>
    /// <param name="width">The width.</param>
    /// <exception cref="ArgumentNullException">colors</exception>
    public unsafe ColorPlaneSplitter(int[] colors, int width)
    {
        var state = new PlaneSplitState();
        state.Width = width;
        if (colors == null)
        {
            throw new ArgumentNullException("colors");
        }

        // MEMO: condition width == 0 is invalid because "height = colors.Length / width" will be throwed DividedByZeroException
        if (state.Width == 0 || colors.Length == 0 || colors.Length % state.Width != 0)
        {
            throw new ImageException("Invalid input arguments for CMYK image");
        }

        state.Height = colors.Length / state.Width;
        this.SetWidth(state.Width);
        this.SetHeight(state.Height);
        this.SetPlaneCount(4);

        for (var i = 0; i < 4; i++)
        {
            // Planes are allocated as [width, height], so the column comes first when indexing.
            this._buffer[i] = new byte[state.Width, state.Height];
        }

        state.Position = 0;
        state.Planes = this._buffer;
        // The pixel array stays pinned only for the duration of the split, so the pointer must not
        // be kept afterwards.
        NativeMemory.PinArrays(colors, null, new NativeMemory.IntPairAction(state.SplitPixels));
    }

    /// <summary>
    /// Gets the cyan plane.
    /// </summary>
    /// <returns>The cyan plane.</returns>
    public byte[,] GetPlane0() //C
    {
        return this._buffer[0];
    }

    /// <summary>
    /// Sets the cyan plane.
    /// </summary>
    /// <param name="value">The cyan plane.</param>
    public void SetPlane0(byte[,] value)
    {
        this._buffer[0] = value;
    }

    /// <summary>
    /// Gets the magenta plane.
    /// </summary>
    /// <returns>The magenta plane.</returns>
    public byte[,] GetPlane1() //M
    {
        return this._buffer[1];
    }

    /// <summary>
    /// Sets the magenta plane.
    /// </summary>
    /// <param name="value">The magenta plane.</param>
    public void SetPlane1(byte[,] value)
    {
        this._buffer[1] = value;
    }

    /// <summary>
    /// Gets the yellow plane.
    /// </summary>
    /// <returns>The yellow plane.</returns>
    public byte[,] GetPlane2() //Y
    {
        return this._buffer[2];
    }

    /// <summary>
    /// Sets the yellow plane.
    /// </summary>
    /// <param name="value">The yellow plane.</param>
    public void SetPlane2(byte[,] value)
    {
        this._buffer[2] = value;
    }

    /// <summary>
    /// Gets the black plane.
    /// </summary>
    /// <returns>The black plane.</returns>
    public byte[,] GetPlane3() //K
    {
        return this._buffer[3];
    }

    /// <summary>
    /// Sets the black plane.
    /// </summary>
    /// <param name="value">The black plane.</param>
    public void SetPlane3(byte[,] value)
    {
        this._buffer[3] = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The width.</returns>
    public int GetWidth()
    {
        return this._width;
    }

    protected void SetWidth(int value)
    {
        this._width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height.</returns>
    public int GetHeight()
    {
        return this._height;
    }

    protected void SetHeight(int value)
    {
        this._height = value;
    }

    /// <summary>
    /// Gets the count in pixel.
    /// </summary>
    /// <returns>The count in pixel.</returns>
    public int GetPlaneCount()
    {
        return this._countInPixel;
    }

    protected void SetPlaneCount(int value)
    {
        this._countInPixel = value;
    }

    private sealed class PlaneSplitState
    {
        public int Width;

        public int Position;

        public byte[][,] Planes;

        public int Height;

        /// <summary>
        /// Walks the pixels in row order. The top byte goes to plane 0 and the low byte to plane 3.
        /// For example, 0x11223344 gives 0x11, 0x22, 0x33, 0x44.
        /// </summary>
        internal unsafe void SplitPixels(int* pixel, int* unused)
        {
            for (var y = 0; y < this.Height; y++)
            {
                for (var x = 0; x < this.Width; x++)
                {
                    var pixelValue = pixel[this.Position++];

                    this.Planes[0][x, y] = (byte)(pixelValue >> 24);
                    this.Planes[1][x, y] = (byte)(pixelValue >> 16);
                    this.Planes[2][x, y] = (byte)(pixelValue >> 8);
                    this.Planes[3][x, y] = (byte)(pixelValue);
                }
            }
        }
    }
}
