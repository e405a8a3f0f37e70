    using System;

    using SelneNo.CoreExceptions;

    /// <summary>
    /// Converts between channel maps and packed pixel arrays.
    /// </summary>
internal sealed class PixelArrays
{
    /// <summary>
    /// Returns a copy of the map surrounded by a border of the given size.
    /// </summary>    
    public static byte[,] PadMatrix(byte[,] map, uint border)
    {
        int x;
        int y;
        int width = map.GetLength(0);
        int height = map.GetLength(1);
        if (width == 0 || height == 0)
        {
            throw new ImageException(string.Format(StringTable.GetString(1522771383), width, height));
        }

        // The border is added on both sides, so a 3x3 map with border 1 becomes 5x5 with zeros
        // around the copy.
        var result = new byte[width + (2 * border), height + (2 * border)];
        for (x = 0; x < width; x++)
        {
            for (y = 0; y < height; y++)
            {
                result[x + border, y + border] = map[x, y];
            }
        }

        return result;
    }

    /// <summary>
    /// Returns a copy of the map without a border of the given size.
    /// </summary>    
    public static byte[,] CropMatrix(byte[,] map, uint border)
    {
        int width = map.GetLength(0);
        int height = map.GetLength(1);
        // The map must keep at least one cell in each direction after removing the border from
        // both sides.
        if (width == 0 || height == 0 || (width - (2 * border)) < 1 || (height - (2 * border)) < 1)
        {
            throw new ImageException(string.Format(StringTable.GetString(1522771383), width, height));
        }

        // Border 1 on a 5x5 map leaves 3x3, read from the map starting at offset (1, 1).
        width = (int)(width - (2 * border));
        height = (int)(height - (2 * border));
        var result = new byte[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                result[i, j] = map[i + border, j + border];
            }
        }

        return result;
    }

    /// <summary>
    /// Splits the pixels into channel planes, drops the given number of leading columns and packs them again.
    /// </summary>
    /// <param name="pixels">The packed pixels.</param>
    /// <param name="width">The width of the pixel data.</param>
    /// <param name="shift">The number of leading columns to drop.</param>
    /// <returns>The packed pixels.</returns>
    public static int[] PackChannels(int[] pixels, int width, uint shift)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522771333));
        }

        var splitter = new ColorPlaneSplitter(pixels, width);
        int height = splitter.GetHeight();
        if (width == 0 || height == 0)
        {
            throw new ImageException(string.Format(StringTable.GetString(1522771383), width, height));
        }

        // The four planes are shifted alike so they keep matching sizes when packed together.
        var planes = new byte[][,] { splitter.GetPlane0(), splitter.GetPlane1(), splitter.GetPlane2(), splitter.GetPlane3() };
        var shifted = new byte[planes.Length][,];
        for (int i = 0; i < planes.Length; i++)
        {
            shifted[i] = ShiftColumns(planes[i], shift);
        }

        // The out value receives the first dimension of the shifted planes, which overwrites the
        // local width.
        return InterleaveChannels(shifted[0], shifted[1], shifted[2], shifted[3], out width);
    }

    /// <summary>
    /// Packs four channel maps into an array of 32-bit pixels.
    /// </summary>
    /// <param name="alpha">Map of the channel stored in the highest byte.</param>
    /// <param name="first">Map of the channel stored in the third byte.</param>
    /// <param name="second">Map of the channel stored in the second byte.</param>
    /// <param name="third">Map of the channel stored in the lowest byte.</param>
    /// <param name="height">The first dimension of the maps.</param>
    /// <returns>The packed pixels.</returns>
    public static unsafe int[] InterleaveChannels(byte[,] alpha, byte[,] first, byte[,] second, byte[,] third, out int height)
    {
        var writer = new InterleaveWriter
        {
            channelOne = first,
            channelTwo = second,
            channelThree = third,
            channelZero = alpha
        };

        if (writer.channelZero == null || writer.channelOne == null || writer.channelTwo == null || writer.channelThree == null)
        {
           throw new ImageException(StringTable.GetString(1522771342));
        }

        // All four maps must have the same size in both dimensions, since each pixel reads one
        // cell from every map.
        if (writer.channelZero.GetLength(0) != writer.channelOne.GetLength(0) || writer.channelZero.GetLength(0) != writer.channelTwo.GetLength(0) || writer.channelZero.GetLength(0) != writer.channelThree.GetLength(0) || writer.channelZero.GetLength(1) != writer.channelOne.GetLength(1) || writer.channelZero.GetLength(1) != writer.channelTwo.GetLength(1) || writer.channelZero.GetLength(1) != writer.channelThree.GetLength(1))
        {
            throw new ImageException(StringTable.GetString(1522771051));
        }

        height = writer.channelZero.GetLength(0);
        writer.width = writer.channelZero.GetLength(1);
        // One packed value per cell, so a 4x3 map set gives 12 pixels.
        var result = new int[height * writer.width];
        // WritePixels moves this index forward, so it must start at zero before each write.
        writer.writeIndex = 0;
        writer.height = height;
        NativeMemory.cpqk(result, null, writer.WritePixels);
        return result;
    }

    static byte[,] ShiftColumns(byte[,] map, uint shift)
    {
        int x;
        int y;
        int height;
        int width = map.GetLength(0);
        height = map.GetLength(1);
        // The shift is taken from the second dimension and must not exceed it.
        if (width == 0 || height == 0 || height < shift)
        {
            throw new ImageException(string.Format(StringTable.GetString(1522771383), width, height));
        }

        int newWidth = width;
        // Dropping the first shift entries of the second dimension, for example 10 with shift 2
        // leaves 8.
        int newHeight = (int)(height - shift);
        var result = new byte[newWidth, newHeight];
        for (y = 0; y < newHeight; y++)
        {
            for (x = 0; x < newWidth; x++)
            {
                result[x, y] = map[x, y + shift];
            }
        }

        return result;
    }

        /// <summary>
        /// Holds the channel maps for <see cref="InterleaveChannels"/>.
        /// </summary>
        sealed class InterleaveWriter
        {
            public int writeIndex;
            public byte[,] channelOne;

            public byte[,] channelTwo;

            public byte[,] channelThree;

            public byte[,] channelZero;

            public int height;

            public int width;

            internal unsafe void WritePixels(int* target, int* unused)
            {
                for (var i = 0; i < width; i++)
                {
                    // The first dimension runs fastest, so consecutive pixels walk along it for
                    // one value of the second.
                    for (int j = 0; j < height; j++)               
                    {
                         // Channel order in the packed value, high byte to low: alpha, first,
                         // second, third.
                         target[writeIndex] = (channelOne[j, i] << 16) | (channelTwo[j, i] << 8) | (channelThree[j, i]) | (channelZero[j, i] << 24);
                        
                        
                        writeIndex++;
                    }
                }
            }
        }
}
