/*
 * Turns rows of 4-byte floats into 3-byte pixels. The first byte of each pixel is the float
 * truncated to a byte, so 200.7 stores 200.
 */
using System;

internal sealed class FloatToGrayscaleConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        // Reads width floats of each of the scanLinesCount rows, sourceStride bytes apart.
        for (int row = 0; row < scanLinesCount; ++row)
        {
            int position = offset + sourceStride * row;
            int destinationPosition = row * rowStride + unpackedOffset;
            // Each pixel consumes 4 source bytes and produces 3 output bytes.
            for (int x = 0; x < width; x++, position += 4)
            {
                unpackedData[destinationPosition] = (byte)BitConverter.ToSingle(data, position);
                // The second and third bytes are fixed at 128 for every pixel.
                unpackedData[destinationPosition + 1] = 128;
                unpackedData[destinationPosition + 2] = 128;
                destinationPosition += 3;
            }
        }
    }
}
