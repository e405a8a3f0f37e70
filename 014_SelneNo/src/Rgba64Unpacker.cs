using System;

using SelneNo.CoreExceptions;

/// <summary>
/// Holds four width-by-height planes of 16-bit samples unpacked from packed 64-bit pixels, indexed
/// [x, y].
/// </summary>
internal sealed class Rgba64Unpacker
{
    private readonly ushort[][,] channels = new ushort[4][,];
    private int imageWidth;
    private int imageHeight;
    private int channelCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgba64Unpacker"/> class.
    /// </summary>
    /// <param name="dataBytesX">The x bytes of pixel data.</param>
    /// <param name="width">The width of image.</param>
    /// <exception cref="ArgumentNullException"><paramref name="dataBytesX"/> is null (Nothing in Visual Basic). </exception>
    /// <exception cref="ImageException">Data is empty or its length is not a multiple of width.</exception>
    public unsafe Rgba64Unpacker(long[] dataBytesX, int width)
    {
        if (dataBytesX == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312930406));
        }
        // Width zero is rejected before the modulo, so the remainder check never divides by zero.
        if (width == 0 || dataBytesX.Length == 0 || dataBytesX.Length % width != 0)
        {
            throw new ImageException(string.Format(
                StringDecoder.DecodeString(312930495), new object[0]));
        }
        // For example, 12 values with width 4 give height 3.
        var height = dataBytesX.Length/width;

        SetWidth(width);
        SetHeight(height);
        
        SetChannelCount(4);

        for (var index = 0; index < 4; index++)
        {
            channels[index] = new ushort[width, height];
        }
        var position = 0;
        var layers = channels;
        // The position counter walks the source row by row, so element j * width + i lands at [i,
        // j].
        NativeMemory.PinArrays(dataBytesX, null, (source, unused) =>
        {
            for (var j = 0; j < height; j++)
            {
                for (var i = 0; i < width; i++)
                {
                    var data = source[position++];
                    // The top 16 bits go to plane 0 and the lowest to plane 3: 0x1111222233334444
                    // gives 0x1111, 0x2222, 0x3333, 0x4444. The ushort cast keeps the low 16 bits
                    // of each shift, so sign fill from a negative long is discarded.
                    layers[0][i, j] = (ushort)(data >> 48);
                    layers[1][i, j] = (ushort)(data >> 32);
                    layers[2][i, j] = (ushort)(data >> 16);
                    layers[3][i, j] = (ushort)(data);
                }
            }
        });
    }

    public ushort[,] GetRedChannel()
    {
        return channels[0];
    }

    /// <summary>
    /// Setters store the array as given. Width and height are not updated to match it.
    /// </summary>
    public void SetRedChannel(ushort[,] value)
    {
        channels[0] = value;
    }

    public ushort[,] GetGreenChannel()
    {
        return channels[1];
    }

    public void SetGreenChannel(ushort[,] value)
    {
        channels[1] = value;
    }

    public ushort[,] GetBlueChannel()
    {
        return channels[2];
    }

    public void SetBlueChannel(ushort[,] value)
    {
        channels[2] = value;
    }

    public ushort[,] GetAlphaChannel()
    {
        return channels[3];
    }

    public void SetAlphaChannel(ushort[,] value)
    {
        channels[3] = value;
    }

    /// <summary>
    /// Gets The width of image
    /// </summary>
    public int GetWidth()
    {
        return imageWidth;
    }

    protected void SetWidth(int value)
    {
        imageWidth = value;
    }

    /// <summary>
    /// Gets The height of image
    /// </summary>
    public int GetHeight()
    {
        return imageHeight;
    }

    protected void SetHeight(int value)
    {
        imageHeight = value;
    }

    /// <summary>
    /// Gets The Layers count.
    /// </summary>
    public int GetChannelCount()
    {
        return channelCount;
    }

    protected void SetChannelCount(int value)
    {
        channelCount = value;
    }
}
