/*
 * Packs an interleaved pixel buffer into fixed-size blocks, one per bzx-by-bzy tile of a c-by-t
 * image, taken row by row with n tiles across and B down. Each pixel carries 3 + b bytes. For each
 * block, PackBlocks keeps byte 0 of every cell, reduces bytes 1 and 2 to one average each, and
 * keeps the b extra bytes per cell in their own planes. BlockByteCount gives the size of one
 * block, and TotalByteCount the length of the array PackBlocks allocates.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BlockEncoder : ImageBlockBase, IBlockEncoder
{
    public BlockEncoder(ImageSource source)
        : base(source)
    {
    }

    public BlockEncoder(ImageSource source, int width, int height)
        : base(source, width, height)
    {
    }

    public byte[] PackBlocks(byte[] data)
    {
        int index = 0;
        int pixelStride = 3 + b;
        int expectedLength = c * t * pixelStride;
        int blockArea = bzx * bzy;
        short sumFirst;
        short count;
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.d(2013422830));
        }

        // The input must hold c * t pixels of 3 + b bytes each; a longer buffer is accepted and
        // its tail ignored.
        if (data.Length < expectedLength)
        {
            throw new DecodeException(string.Format(StringTable.d(2013422635), data.Length, expectedLength));
        }

        index = 0;
        // Block layout: blockArea bytes holding byte 0 per cell, then the two averages, then b
        // planes of blockArea bytes each; e.g. a 2x2 tile with b = 1 takes 4 + 2 + 4 = 10 bytes.
        byte[] array = new byte[BlockByteCount() * n * B];
        for (var blockRow = 0; blockRow < B; blockRow++)
        {
            for (var blockColumn = 0; blockColumn < n; blockColumn++)
            {
                short sumSecond;
                sumSecond = count = (sumFirst = 0);
                for (var y = 0; y < bzy; y++)
                {
                    for (var x = 0; x < bzx; x++)
                    {
                        var column = bzx * blockColumn + x;
                        var row = bzy * blockRow + y;
                        if (row >= t || column >= c)
                        {
                            continue;
                        }

                        // Only cells inside the image are counted and summed, so edge tiles are
                        // averaged over fewer pixels.
                        count++;
                        var pixelIndex = pixelStride * (column + c * row);
                        sumFirst += data[pixelIndex + 1];
                        sumSecond += data[pixelIndex + 2];
                    }
                }

                var averageFirst = (byte)(sumFirst / count);
                var averageSecond = (byte)(sumSecond / count);
                for (var y = 0; y < bzy; y++)
                {
                    for (var x = 0; x < bzx; x++)
                    {
                        var column = bzx * blockColumn + x;
                        var row = bzy * blockRow + y;
                        // Like the averaging pass, this pass skips cells outside the image; their
                        // bytes stay zero but they still take their slot in the block.
                        if (row >= t || column >= c)
                        {
                            index++;
                            continue;
                        }

                        var pixelIndex = pixelStride * (column + c * row);
                        array[index] = data[pixelIndex];
                        for (var extra = 0; extra < b; extra++)
                        {
                            // index still points into the first plane here, so adding blockArea +
                            // 2 steps past that plane and the averages, and each further extra
                            // byte adds one more plane.
                            array[index + (extra + 1) * blockArea + 2] = data[pixelIndex + 3 + extra];
                        }

                        index++;
                    }
                }

                array[index++] = averageFirst;
                array[index++] = averageSecond;
                // The extra planes were already filled through offset writes, so skipping them
                // lands index on the next block's start.
                index += b * blockArea;
            }
        }

        return array;
    }

    [SpecialName]
    public int BlockByteCount()
    {
        return bzx * bzy * (1 + b) + 2;
    }

    [SpecialName]
    public long TotalByteCount()
    {
        return (long)n * B * BlockByteCount();
    }
}
