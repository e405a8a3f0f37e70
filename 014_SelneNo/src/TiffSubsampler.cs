/*
 * Repacks interleaved three-byte pixels into blocks of SubsamplingX × SubsamplingY pixels. Each
 * block holds every pixel's first byte, then the averages of the second and third bytes. Block
 * size, output length and the loops all rely on the same subsampling and image size values.
 */
using System;

internal sealed class TiffSubsampler : RasterLayout, IByteTransform
{
    public byte[] Transform(byte[] data)
    {
        // The input must hold three bytes for every pixel.
        int requiredLength = ImageWidth * ImageHeight * 3;
        if (data == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312882637));
        }

        if (data.Length < requiredLength)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(
                string.Format(StringDecoder.DecodeString(312882624), data.Length, requiredLength));
        }

        int outputIndex = 0;
        // Each block takes GetInt32Value bytes. Example: 2×2 subsampling gives 4 + 2 = 6 bytes per
        // block.
        byte[] result = new byte[GetInt32Value() * BlockCountX * BlockCountY];
        for (int blockY = 0; blockY < BlockCountY; blockY++)
        {
            for (int blockX = 0; blockX < BlockCountX; blockX++)
            {
                int cbSum = 0;
                int crSum = 0;
                int count = 0;
                for (int row = 0; row < SubsamplingY; row++)
                {
                    int y = SubsamplingY * blockY + row;
                    // Blocks at the right or bottom edge are clipped, so they copy fewer first
                    // bytes and average over fewer pixels.
                    if (y >= ImageHeight)
                    {
                        break;
                    }

                    for (int column = 0; column < SubsamplingX; column++)
                    {
                        int x = SubsamplingX * blockX + column;
                        if (x >= ImageWidth)
                        {
                            break;
                        }

                        // Pixels are stored row-major, three bytes each.
                        int sourceIndex = 3 * (x + ImageWidth * y);
                        result[outputIndex++] = data[sourceIndex];
                        cbSum += data[sourceIndex + 1];
                        crSum += data[sourceIndex + 2];
                        count++;
                    }
                }

                // Integer division truncates. Example: 10 + 11 + 11 + 11 = 43, and 43/4 gives 10.
                result[outputIndex++] = (byte)(cbSum / count);
                result[outputIndex++] = (byte)(crSum / count);
            }
        }

        return result;
    }

    public int GetInt32Value()
    {
        return SubsamplingX * SubsamplingY + 2;
    }

    /// <summary>
    /// The same total as the result array length in Transform.
    /// </summary>
    public long GetInt64Value()
    {
        return BlockCountX * BlockCountY * GetInt32Value();
    }
}
