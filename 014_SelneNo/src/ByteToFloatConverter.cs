using System;

/// <summary>
/// Converts single channel byte pixels to 32-bit floating point values.
/// </summary>
internal sealed class ByteToFloatConverter : RowConverterBase
{
    /// <summary>
    /// Applies byte to floating point pixel processing.
    /// </summary>
    /// <param name="data">Pixel to convert</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination (processing) pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ConvertPixels(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        int j = destOffset;
        for (int i = sourceOffset; i < data.Length; i++)
        {
            // One float of 4 bytes is written for each source byte from sourceOffset on, so dest
            // must hold 4 bytes for each after destOffset. The stride is not used.
            Buffer.BlockCopy(BitConverter.GetBytes((float)data[i]), 0, dest, j, 4);
            j += 4;
        }
    }
}
