/*
 * Runs input through an LZW decoder, either in one call or as fixed-size blocks visited in an
 * order produced by a BlockIndexer seeded with the stored seed. In block mode one scratch buffer
 * is passed to the decoder for every block, and a valid result is copied back into the data list
 * at the chosen block's position. The first invalid result stops the work and is returned to the
 * caller.
 */
using System;
using System.Collections.Generic;

sealed class BlockReader
{
    private readonly LzwDecoderBase decoder;
    private readonly int blockSize;
    private readonly int seed;
    private readonly bool useBlocks;

    public BlockReader(LzwDecoderBase decoder, int blockSize, int seed, bool useBlocks)
    {
        this.decoder = decoder;
        this.blockSize = blockSize;
        this.seed = seed;
        this.useBlocks = useBlocks;
    }

    public Token2 Read(IList<byte> data, int length)
    {
        if (!this.useBlocks)
        {
            return this.decoder.Decode(data, length);
        }

        return this.ReadBlocks(data, length);
    }

    private Token2 ReadBlocks(IList<byte> data, int length)
    {
        var indexer = new BlockIndexer(this.seed);
        byte[] block = new byte[this.blockSize];

        // Integer division counts only whole blocks, so with length 1000 and blockSize 256 three
        // blocks are processed and the last 232 bytes are not.
        int remaining = length / this.blockSize;

        while (remaining > 0)
        {
            int blockIndex = indexer.Next();
            // An index is usable only if its whole block fits inside data: index 3 with blockSize
            // 256 needs at least 1024 bytes.
            bool inRange = blockIndex * this.blockSize + this.blockSize <= data.Count;

            // Out-of-range indices are still decoded into the scratch buffer but are not written
            // back, and they do not count toward the required number of blocks.
            var result = inRange ? this.DecodeBlockAt(blockIndex, block, data) : this.DecodeBlock(block);

            if (!result.IsValid)
            {
                return result;
            }

            if (inRange)
            {
                remaining--;
            }
        }

        // Success reports the full requested length as Index, even when trailing bytes did not
        // fill a whole block.
        return new Token2
        {
            IsValid = true,
            Index = length
        };
    }

    private Token2 DecodeBlockAt(int blockIndex, byte[] block, IList<byte> data)
    {
        var result = this.DecodeBlock(block);

        if (result.IsValid)
        {
            for (int i = 0; i < this.blockSize; i++)
            {
                data[blockIndex * this.blockSize + i] = block[i];
            }
        }

        return result;
    }

    private Token2 DecodeBlock(byte[] block)
    {
        return this.decoder.Decode(block, block.Length);
    }
}
