/*
 * Expands subsampled pixel blocks into full rows and computes byte sizes for the layout described
 * by RasterLayout. When GetIsReversed is false, sizes are plain bits-per-pixel arithmetic. When it
 * is true, data is stored as blocks of SubsamplingX by SubsamplingY pixels. Each block holds one
 * byte per pixel, then shared cb and cr bytes, then StripSize further bytes per pixel. ReadChunks
 * unpacks those blocks one block row at a time into a reused buffer, and Seek and TotalLength give
 * the packed sizes.
 */
using System;
using System.Collections.Generic;

internal sealed class TiledPixelSource : RasterLayout, IChunkedStream
{
    public int ChunkSize
    {
        get
        {
            if (GetIsReversed())
            {
                // Bytes per packed block. Example: 2x2 subsampling with StripSize 0 gives
                // 2*2*(1+0)+2 = 6, that is four per-pixel bytes plus cb and cr.
                return SubsamplingX * SubsamplingY * (1 + StripSize) + 2;
            }

            return BitUtils.BitsToBytes(GetBitsPerPixel());
        }
    }

    public long TotalLength
    {
        get { return Seek(ImageWidth, ImageHeight); }
    }

    public IEnumerable<byte[]> ReadChunks(byte[] data, int offset, int count)
    {
        // Without subsampling, the input is returned as a single chunk unchanged, and offset and
        // count are not used or checked.
        if (SubsamplingY * SubsamplingX == 1)
        {
            yield return data;
            yield break;
        }

        if (offset < 0 || offset + count > data.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312690315), StringDecoder.DecodeString(312989852));
        }

        // Bytes in one row of blocks; each yielded buffer covers exactly one such row, hence the
        // divisibility check.
        int rowBlockSize = (int)Seek(ImageWidth, SubsamplingY);
        if (count % rowBlockSize != 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312882281), StringDecoder.DecodeString(312690315));
        }

        int extraChannels = StripSize;
        int pixelSize = 3 + extraChannels;
        int blockWidth = SubsamplingX;
        int blockHeight = SubsamplingY;
        int blockPixels = blockWidth * blockHeight;
        byte[] buffer = GetRowBuffer(pixelSize);
        int cbOffset = blockPixels;
        int crOffset = cbOffset + 1;
        // After the per-pixel loop has advanced offset by blockPixels, this skips cb, cr and the
        // extra-channel bytes. The total step per block therefore equals ChunkSize.
        int blockTail = extraChannels * blockPixels + 2;
        int rowCount = count / rowBlockSize;

        for (int row = 0; row < rowCount; row++)
        {
            for (int blockX = 0; blockX < BlockCountX; blockX++)
            {
                byte cb = data[offset + cbOffset];
                byte cr = data[offset + crOffset];
                for (int y = 0; y < blockHeight; y++)
                {
                    for (int x = 0; x < blockWidth; x++)
                    {
                        int pixelX = blockWidth * blockX + x;
                        // Output is interleaved: each pixel takes pixelSize bytes in order first
                        // byte, cb, cr, then the extra channels. Rows are ImageWidth pixels apart.
                        // Example with 2x2 blocks and bytes [a,b,c,d,cb,cr]: a and b go to row 0,
                        // c and d to row 1, each followed by cb and cr.
                        int index = pixelSize * (pixelX + ImageWidth * y);
                        buffer[index] = data[offset];
                        buffer[index + 1] = cb;
                        buffer[index + 2] = cr;
                        for (int channel = 0; channel < extraChannels; channel++)
                        {
                            // Extra channel c for the pixel at block position p sits at p +
                            // (c+1)*blockPixels + 2 from the block start, just after cb, cr and
                            // the preceding channel groups.
                            buffer[index + 3 + channel] = data[offset + (channel + 1) * blockPixels + 2];
                        }

                        offset++;
                    }
                }

                offset += blockTail;
            }

            // The same array is yielded for every block row, so a consumer must copy or use it
            // before asking for the next one.
            yield return buffer;
        }
    }

    public long Seek(int width, int height)
    {
        if (!GetIsReversed())
        {
            // Packed size is rows of whole bytes. Example: width 10 at 4 bits per pixel gives
            // BitsToBytes(40) bytes per row, times height.
            return BitUtils.BitsToBytes(width * GetBitsPerPixel()) * height;
        }

        // Block layout only covers whole blocks; with 2x2 subsampling, an 8x4 area has 4*2 blocks,
        // or 48 bytes at 6 bytes per block.
        if (width % SubsamplingX != 0 || height % SubsamplingY != 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312882179));
        }

        int blocksX = width / SubsamplingX;
        int blocksY = height / SubsamplingY;
        return (long)blocksX * blocksY * ChunkSize;
    }

    public long Seek(int position)
    {
        if (!GetIsReversed())
        {
            return position;
        }

        // Integer division truncates a position inside a row down to its row start. If the row
        // count that results is not a multiple of SubsamplingY, the Seek call below throws.
        int rows = position / BytesPerRow;
        return Seek(ImageWidth, rows);
    }

    private byte[] GetRowBuffer(int pixelSize)
    {
        int size = ImageWidth * SubsamplingY * pixelSize;
        // Reuses the stored buffer while its size still matches, so repeated reads do not
        // allocate. A new size replaces the stored buffer.
        if (PixelBuffer != null && PixelBuffer.Length == size)
        {
            return PixelBuffer;
        }

        byte[] buffer = new byte[size];
        PixelBuffer = buffer;
        return buffer;
    }
}
