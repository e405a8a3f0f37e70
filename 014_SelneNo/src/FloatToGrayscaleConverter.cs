using System;

/// <summary>
/// Single channel floating point pixel.
/// </summary>
internal sealed class FloatToGrayscaleConverter : RowConverterBase
{
    /// <summary>
    /// Applies floating point to three channel grayscale pixel processing.
    /// </summary>
    /// <param name="data">Pixel to convert</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination (processing) pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ConvertFloatToGray(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = p;
            for (int j = 0; j < width; j++)
            {
                // The cast to byte truncates, so values are expected in the range 0..255. Each
                // float becomes three equal bytes.
                byte l = (byte)BitConverter.ToSingle(data, i);
                dest[x++] = l;
                dest[x++] = l;
                dest[x++] = l;
                i += 4;
            }
        }
    }
}
