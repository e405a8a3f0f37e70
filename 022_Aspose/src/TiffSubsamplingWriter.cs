/*
 * Converts interleaved three-byte pixels into YCbCr subsampled blocks for TIFF output. The source
 * is read as width times height triples, and the image is cut into blocks of horizontalSubsampling
 * by verticalSubsampling pixels. Each block is written as the first byte of each of its pixels, in
 * row order, followed by the integer averages of the second and third bytes. Image size,
 * subsampling factors and block counts come from the base class.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class TiffSubsamplingWriter : YCbCrSubsampledImage, IMatrixTransformer
{
    public TiffSubsamplingWriter(Aspose.PSD.ImageOptions.TiffOptions options)
        : base(options)
    {
    }

    public TiffSubsamplingWriter(Aspose.PSD.ImageOptions.TiffOptions options, int horizontal, int vertical)
        : base(options, horizontal, vertical)
    {
    }

    public ChunkedByteArray Transform(ChunkedByteArray source)
    {
        // Three bytes per pixel are required. Longer sources are accepted, and their extra bytes
        // are ignored.
        int requiredLength = this.imageWidth * this.imageHeight * 3;
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700537));
        }
        if (source.GetLength() < requiredLength)
        {
            throw new TiffImageException(string.Format(StringTable.DecodeString(2109700516), source.GetLength(), requiredLength));
        }
        int outputIndex = 0;
        int row;
        int column;
        // The result is sized for full blocks, at BlockSize bytes per block.
        long totalLength = this.BlockSize() * this.blocksPerRow * this.blockRows;
        ChunkedByteArray result = new ChunkedByteArray(totalLength);
        for (int i = 0; i < this.blockRows; i++)
        {
            for (int j = 0; j < this.blocksPerRow; j++)
            {
                int cbSum = 0;
                int crSum = 0;
                int sampleCount = 0;
                for (int k = 0; k < this.verticalSubsampling; k++)
                {
                    row = this.verticalSubsampling * i + k;
                    // Blocks on the bottom or right edge stop at the image border, so only pixels
                    // inside the image are copied and counted.
                    if (row >= this.imageHeight)
                    {
                        break;
                    }
                    for (int l = 0; l < this.horizontalSubsampling; l++)
                    {
                        column = this.horizontalSubsampling * j + l;
                        if (column >= this.imageWidth)
                        {
                            break;
                        }
                        // Index of the pixel's first byte: column 3, row 2 in a 10-wide image
                        // starts at 3 * (3 + 20) = 69.
                        int sourceIndex = 3 * (column + this.imageWidth * row);
                        result[(long)(outputIndex++)] = source[(long)sourceIndex];
                        cbSum += (int)source[(long)(sourceIndex + 1)];
                        crSum += (int)source[(long)(sourceIndex + 2)];
                        sampleCount++;
                    }
                }
                // Averages with integer division over the pixels actually read, so second bytes
                // 10, 11, 12 and 13 give 46 / 4 = 11.
                byte cb = (byte)(cbSum / sampleCount);
                byte cr = (byte)(crSum / sampleCount);
                result[(long)(outputIndex++)] = cb;
                result[(long)(outputIndex++)] = cr;
            }
        }
        return result;
    }

    public int BlockSize()
    {
        // With 2 by 2 subsampling a block holds 4 first-component bytes plus 2 averaged bytes, 6
        // in all.
        return this.horizontalSubsampling * this.verticalSubsampling + 2;
    }

    public long OutputLength()
    {
        // Casting blocksPerRow to long first makes the whole product a long.
        return (long)this.blocksPerRow * this.blockRows * this.BlockSize();
    }
}
