/*
 * Converts arrays of 32-bit color ints into byte arrays with 1, 2, 3 or 4 bytes per entry, using
 * BitConverter's byte order, which is little-endian on common platforms. Each method sizes its
 * output as the entry count times the bytes per entry.
 */
using System;

internal sealed class PixelByteConverter
{
    public PixelByteConverter() 
    {
        
    }
    /// <summary>
    /// Keeps only byte 0 of each int, which is the lowest byte on little-endian machines.
    /// </summary>
    public static byte[] ToLowBytes(int[] colorPalette)
    {
        var resultData = new byte[colorPalette.Length];
        for (int i = 0; i < colorPalette.Length; i++)
        {
            var arr = BitConverter.GetBytes(colorPalette[i]);
            resultData[i] = arr[0];
        }
        return resultData;
    }

    /// <summary>
    /// Builds 15-bit values from the top five bits of bytes 0, 1 and 2, placed at bits 10, 5 and 0,
    /// with bit 15 set when hasAlpha is true. Example: bytes 0x40, 0x80, 0xFF give 0x2000 | 0x200 |
    /// 0x1F = 0x221F.
    /// </summary>
    public static byte[] Pack16BitColors(int[] colorPalette, bool hasAlpha)
    {
        byte[] buffer;
        var colorLength = 2;
        var data = new byte[colorPalette.Length * colorLength];

        for (int i = 0; i < colorPalette.Length; i++)
        {
            buffer = BitConverter.GetBytes(colorPalette[i]);

            int alpha; 
            if (hasAlpha)
                alpha = 1 << 15;
            else
                alpha = 0;

            var blue = buffer[0] >> 3 << 10;
            var green = buffer[1] >> 3 << 5;
            var red = buffer[2] >> 3;
            // The UInt16 cast yields exactly two bytes, which matches colorLength.
            buffer = BitConverter.GetBytes((UInt16)(alpha | blue | green | red));

            // fill data buffer
            int startIndex = i * colorLength;
            for (int j = 0; j < buffer.Length; j++)
            {
                data[startIndex + j] = buffer[j];
            }
        }
        return data;
    }
    
    public static byte[] Pack24BitValues(int[] colorPalette)
    {
        int colorLength = 3;
        byte[] data = new byte[colorPalette.Length * colorLength];

        for (int i = 0; i < colorPalette.Length; i++)
        {
            byte[] buffer = BitConverter.GetBytes(colorPalette[i]);
            // fill data buffer
            int startIndex = i * colorLength;
            // Copies bytes 0 to 2 and drops byte 3.
            for (int j = 0; j < buffer.Length - 1; j++)
            {
                data[startIndex + j] = buffer[j];
            }
        }
        return data;
    }
    
    public static byte[] Pack32BitValues(int[] colorPalette)
    {
        int colorLength = 4;
        byte[] data = new byte[colorPalette.Length * colorLength];

        for (int i = 0; i < colorPalette.Length; i++)
        {
            byte[] buffer = BitConverter.GetBytes(colorPalette[i]);
            // fill data buffer
            int startIndex = i * colorLength;
            for (int j = 0; j < buffer.Length; j++)
            {
                data[startIndex + j] = buffer[j];
            }
        }
        return data;
    }
}
