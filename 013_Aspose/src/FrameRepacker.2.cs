/*
 * Expands subsampled blocks into interleaved pixels of 3 + extraChannels bytes. Each block stores
 * blockPixels bytes of the first channel, then two bytes shared by the whole block, then
 * extraChannels groups of blockPixels bytes. Each yield returns verticalSampling rows of this.c
 * pixels in one scratch array that is reused for every yield.
 */
using System;
using System.Collections.Generic;

internal sealed partial class FrameRepacker : ImageBlockBase, al
{
    public IEnumerable<byte[]> ReadChunks(byte[] data, int offset, int length)
    {
        // With 1×1 sampling the data is returned unchanged, and the range checks below are
        // skipped.
        if (bzy * bzx == 1)
        {
            yield return data;
            yield break;
        }

        if (offset < 0 || offset + length > data.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013325145), StringTable.d(2013444698));
        }

        var blockSize = (int)this.ComputeSize(this.c, this.bzy);
        if (length % blockSize != 0)
        {
            throw new ArgumentException(StringTable.d(2013422464), StringTable.d(2013325145));
        }

        int extraChannels = this.b;
        int pixelSize = 3 + extraChannels;
        int horizontalSampling = this.bzx;
        int verticalSampling = this.bzy;
        int blockPixels = horizontalSampling * verticalSampling;
        byte[] output = this.GetScratchBuffer(pixelSize);
        // The two shared bytes sit right after the first-channel samples. They are read before
        // offset moves, so the indexes are relative to the block's start. For example, with 2×2
        // sampling and no extra channels, a block is 6 bytes and the shared bytes are at 4 and 5.
        int cbIndex = blockPixels;
        int crIndex = cbIndex + 1;
        int blockTail = extraChannels * blockPixels + 2;
        int rowCount = length / blockSize;

        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            for (int block = 0; block < this.n; block++)
            {
                byte cb = data[offset + cbIndex];
                byte cr = data[offset + crIndex];
                for (int y = 0; y < verticalSampling; y++)
                {
                    for (int x = 0; x < horizontalSampling; x++)
                    {
                        int pixelIndex = horizontalSampling * block + x;
                        int position = pixelSize * (pixelIndex + this.c * y);
                        output[position] = data[offset];
                        output[position + 1] = cb;
                        output[position + 2] = cr;

                        for (int channel = 0; channel < extraChannels; channel++)
                        {
                            // Because offset advances per pixel, this picks the pixel's own sample
                            // from each extra-channel group.
                            output[position + 3 + channel] = data[offset + (channel + 1) * blockPixels + 2];
                        }

                        offset++;
                    }
                }

                // This skips the shared bytes and the extra-channel groups, landing on the next
                // block.
                offset += blockTail;
            }

            yield return output;
        }
    }
}
