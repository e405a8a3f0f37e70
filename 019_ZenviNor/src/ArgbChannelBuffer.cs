/// <summary>
/// Splits a flat array of packed 32-bit ARGB pixels into four byte planes (alpha, red, green and
/// blue), each sized [width, height]. The constructor derives the height from the array length and
/// allocates the planes. It then passes rgbData to UnmanagedMemoryHelper.chpf with the nested
/// unpacker's UnpackPixels as the callback, and that callback fills the planes row by row. After
/// construction, the getters and setters give direct access to the plane arrays and to the width,
/// height and channel count.
/// </summary>
internal sealed class ArgbChannelBuffer
{
    private readonly byte[][,] _rgbDat;

    private int _columnWidth;

    private int _columnHeight;

    private int _colorsCount;

    public unsafe ArgbChannelBuffer(int[] rgbData, int columnWidth)
    {
        _rgbDat = new byte[4][,];
        PixelUnpacker unpacker = new PixelUnpacker();
        unpacker.Width = columnWidth;
        if (rgbData == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923750515));
        }
        // Width must be nonzero and divide the length exactly. For example, 12 values with width 4
        // give height 3, while 10 values with width 4 are rejected.
        if (unpacker.Width == 0 || rgbData.Length == 0 || rgbData.Length % unpacker.Width != 0)
        {
            throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923425145)));
        }
        unpacker.Height = rgbData.Length / unpacker.Width;
        SetWidth(unpacker.Width);
        SetHeight(unpacker.Height);
        SetDepth(4);
        for (int i = 0; i < 4; i++)
        {
            // Planes are indexed [column, row], so the first dimension is the width.
            _rgbDat[i] = new byte[unpacker.Width, unpacker.Height];
        }
        unpacker.Index = 0;
        unpacker.Planes = _rgbDat;
        UnmanagedMemoryHelper.chpf(rgbData, null, new UnmanagedMemoryHelper.IntPointerCallback(unpacker.UnpackPixels));
    }

    public byte[,] GetAlpha()
    {
        return _rgbDat[0];
    }

    public void SetAlpha(byte[,] value)
    {
        _rgbDat[0] = value;
    }

    public byte[,] GetRed()
    {
        return _rgbDat[1];
    }

    public void SetRed(byte[,] value)
    {
        _rgbDat[1] = value;
    }

    public byte[,] GetGreen()
    {
        return _rgbDat[2];
    }

    public void SetGreen(byte[,] value)
    {
        _rgbDat[2] = value;
    }

    public byte[,] GetBlue()
    {
        return _rgbDat[3];
    }

    public void SetBlue(byte[,] value)
    {
        _rgbDat[3] = value;
    }

    public int GetWidth()
    {
        return _columnWidth;
    }

    protected void SetWidth(int key)
    {
        _columnWidth = key;
    }

    public int GetHeight()
    {
        return _columnHeight;
    }

    protected void SetHeight(int key)
    {
        _columnHeight = key;
    }

    public int GetDepth()
    {
        return _colorsCount;
    }

    protected void SetDepth(int key)
    {
        _colorsCount = key;
    }

    private sealed class PixelUnpacker
    {
        public int Width;

        public int Index;

        public byte[][,] Planes;

        public int Height;

        /// <summary>
        /// Reads pixels through the first pointer in row-major order: Index advances once per
        /// pixel, so pixel (j, i) comes from element i * Width + j. Each int is split by shifts;
        /// for example, 0x80FF2010 gives alpha 0x80, red 0xFF, green 0x20 and blue 0x10.
        /// </summary>
        internal unsafe void UnpackPixels(int* handle1, int* handle2)
        {
            for (int i = 0; i < Height; i++)
            {
                int j = 0;
                while (j < Width)
                {
                    int index = Index;
                    Index = index + 1;
                    int num2 = handle1[index];
                    Planes[0][j, i] = (byte)(num2 >> 24);
                    Planes[1][j, i] = (byte)(num2 >> 16);
                    Planes[2][j, i] = (byte)(num2 >> 8);
                    Planes[3][j, i] = (byte)num2;
                    j++;
                }
            }
        }
    }
}
