/*
 * Rearranges interleaved pixels into blocks of SubsamplingX by SubsamplingY pixels for chroma
 * subsampling; each pixel has three bytes plus StripSize extra bytes. Each block keeps every
 * pixel's first byte, one averaged value each for the second and third bytes, and then each extra
 * channel's bytes for every pixel. GetInt32Value gives the per-block size, which sizes the output
 * and sets how far the write position moves for each block.
 */
using System;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class ChromaSubsampler : RasterLayout, IByteTransform
{
    public byte[] Transform(byte[] data)
    {
        int outIndex;
        int size;
        byte[] result;
        int blockRow, blockColumn, channel;
        short count;
        int row, column, outRow, outColumn;
        int bytesPerPixel = 3 + StripSize;
        short cbSum;
        short crSum;
        int expectedLength = ImageWidth * ImageHeight * bytesPerPixel;
        int blockPixelCount = SubsamplingX * SubsamplingY;
        if (data == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312882567));
        }
        if (data.Length < expectedLength)
        {
            throw new TiffImageException(string.Format(StringDecoder.DecodeString(312882624), data.Length, expectedLength));
        }
        outIndex = 0;
        // Output holds BlockCountX times BlockCountY blocks of GetInt32Value bytes each, and cells
        // past the image edge still get their full slot.
        size = GetInt32Value() * BlockCountX * BlockCountY;
        result = new byte[size];
        for (blockRow = 0; blockRow < BlockCountY; blockRow++)
        {
            for (blockColumn = 0; blockColumn < BlockCountX; blockColumn++)
            {
                cbSum = 0;
                crSum = 0;
                count = 0;
                int x;
                int y;
                int offset;
                for (row = 0; row < SubsamplingY; row++)
                {
                    for (column = 0; column < SubsamplingX; column++)
                    {
                        x = SubsamplingX * blockColumn + column;
                        y = SubsamplingY * blockRow + row;
                        if (y >= ImageHeight || x >= ImageWidth)
                        {
                            continue;
                        }
                        count++;
                        offset = bytesPerPixel * (x + ImageWidth * y);
                        cbSum += (short)data[offset + 1];
                        crSum += (short)data[offset + 2];
                    }
                }
                int pixelOffset;
                // Averages count only the pixels inside the image: for a 2 by 2 block cut by the
                // right edge, the code sums two pixels and divides by 2.
                byte cb = (byte)(cbSum / count);
                byte cr = (byte)(crSum / count);
                for (outRow = 0; outRow < SubsamplingY; outRow++)
                {
                    for (outColumn = 0; outColumn < SubsamplingX; outColumn++)
                    {
                        int pixelX = SubsamplingX * blockColumn + outColumn;
                        int pixelY = SubsamplingY * blockRow + outRow;
                        // Cells past the image edge keep zero bytes but still take their slot.
                        if (pixelY >= ImageHeight || pixelX >= ImageWidth)
                        {
                            outIndex++;
                            continue;
                        }
                        pixelOffset = bytesPerPixel * (pixelX + ImageWidth * pixelY);
                        result[outIndex] = data[pixelOffset];
                        for (channel = 0; channel < StripSize; channel++)
                        {
                            // With block start s and cell index i, channel c lands at s +
                            // blockPixelCount + 2 + c*blockPixelCount + i, which places it after
                            // the first bytes and the two averages.
                            result[outIndex + (channel + 1) * blockPixelCount + 2] = data[pixelOffset + 3 + channel];
                        }
                        outIndex++;
                    }
                }
                result[outIndex++] = cb;
                result[outIndex++] = cr;
                // Skips the extra-channel area already filled above, so outIndex reaches the start
                // of the next block.
                outIndex += StripSize * blockPixelCount;
            }
        }
        return result;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int GetInt32Value()
    {
        // Per-block size: with 2 by 2 subsampling and StripSize 1, 4 first bytes, 2 averages and 4
        // extra bytes give 4*2+2 = 10.
        return SubsamplingX * SubsamplingY * (1 + StripSize) + 2;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public long GetInt64Value()
    {
        return (long)BlockCountX * BlockCountY * GetInt32Value();
    }
}
