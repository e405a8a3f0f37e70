/*
 * Hides a byte message in image blocks by forcing the parity of quantized band coefficients, then
 * reads it back by voting. Embed splits each block from the source into two bands at the fixed
 * level, writes the message bits into both bands, and hands the reconstructed block back to the
 * source. EncodeBlocks re-splits each block and yields a running message estimate, because votes
 * pile up in bitVotes across blocks. Each extraction step makes a new guess from every block seen
 * so far.
 */
using System;
using System.Collections.Generic;

internal sealed class BlockWatermarker
{
    internal BlockWatermarker(ImageBlockSource blockSource)
    {
        this.source = blockSource;
    }

    internal static int GetBitsPerBlock()
    {
        // With Level 2 this is 2^3 = 8.
        return (int)Math.Pow(2.0, (double)(BlockWatermarker.Level + 1));
    }

    internal void Embed(byte[] message)
    {
        // Each block gets the whole message from its first bit, so later blocks repeat the same
        // payload.
        foreach (int[,] block in this.source.GetBlocks())
        {
            BlockSplitter splitter = new BlockSplitter(block, BlockWatermarker.Level, string.Empty);
            this.EmbedIntoBands(splitter.GetFirstBand(), splitter.GetSecondBand(), message);
            this.source.SetBlock(splitter.Reconstruct());
        }
    }

    internal IEnumerable<byte[]> EncodeBlocks()
    {
        // Votes are reset only when enumeration starts, because the iterator runs lazily.
        this.bitVotes = new int[EmbedConstants.MessageBitLength];
        int blockCount = 1;
        foreach (int[,] block in this.source.GetBlocks())
        {
            BlockSplitter splitter = new BlockSplitter(block, BlockWatermarker.Level, string.Empty);
            yield return this.ExtractBits(splitter.GetFirstBand(), splitter.GetSecondBand(), blockCount++);
        }
        yield break;
    }

    private void EmbedIntoBands(int[,] firstBand, int[,] secondBand, byte[] message)
    {
        int columns = firstBand.GetLength(1);
        int rows = firstBand.GetLength(0);
        int byteIndex = 0;
        int bitIndex = 0;
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // Once the message runs out, the index wraps back to its first byte, so every
                // coefficient carries a bit.
                if (byteIndex >= message.Length)
                {
                    byteIndex = 0;
                }
                firstBand[i, j] = this.EmbedBit(firstBand[i, j], message[byteIndex], bitIndex);
                secondBand[i, j] = this.EmbedBit(secondBand[i, j], message[byteIndex], bitIndex);
                bitIndex++;
                if (bitIndex >= 8)
                {
                    byteIndex++;
                    bitIndex = 0;
                }
            }
        }
    }

    private byte[] ExtractBits(int[,] firstBand, int[,] secondBand, int blockCount)
    {
        int rows = firstBand.GetLength(0);
        int columns = firstBand.GetLength(1);
        byte[] result = new byte[EmbedConstants.MessageByteLength];
        byte current = 0;
        int bitIndex = 0;
        int byteIndex = 0;
        // A single-row band carries the message several times side by side. MajorityBit then reads
        // the copies MessageBitLength apart.
        int repeats = (rows == 1) ? (columns / EmbedConstants.MessageBitLength) : 1;
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                int firstBit = BlockWatermarker.MajorityBit(firstBand, i, j, repeats);
                int secondBit = BlockWatermarker.MajorityBit(secondBand, i, j, repeats);
                int voteIndex = byteIndex * 8 + bitIndex;
                this.bitVotes[voteIndex] += firstBit + secondBit;
                // Each block adds up to two votes, one per band. So after blockCount blocks a bit
                // is 1 when at least half of the possible 2×blockCount votes were ones. For
                // example, after 3 blocks it needs 3 of 6.
                if (this.bitVotes[voteIndex] >= blockCount)
                {
                    current |= (byte)(1 << 7 - bitIndex);
                }
                bitIndex++;
                if (bitIndex == 8)
                {
                    result[byteIndex++] = current;
                    if (byteIndex == result.Length)
                    {
                        // Leaves the loop as soon as the buffer is full, so coefficients past the
                        // message length are skipped.
                        return result;
                    }
                    bitIndex = 0;
                    current = 0;
                }
            }
        }
        return result;
    }

    private int SetBit(int value, byte source, int bitIndex)
    {
        int mask = 1;
        // Bits are taken most significant first, so bitIndex 0 selects bit 7.
        int bit = (int)(source >> 7 - bitIndex) & mask;
        if ((value & mask) == bit)
        {
            return value;
        }
        // Two's complement keeps this right for negatives. For example, -3 becomes -4 for a 0 bit.
        return (value & ~mask) | bit;
    }

    private int EmbedBit(int value, byte source, int bitIndex)
    {
        int quantized = (int)Math.Round((double)((float)value / BlockWatermarker.QuantStep), MidpointRounding.AwayFromZero);
        int adjusted = this.SetBit(quantized, source, bitIndex);
        // When the parity already matches, the original value is kept with no rounding loss.
        if (adjusted == quantized)
        {
            return value;
        }
        int restored = (int)((float)adjusted * BlockWatermarker.QuantStep);
        if ((adjusted & 1) != 0)
        {
            // An odd level is pushed a quarter step away from zero. When quantized is 0, Math.Sign
            // gives 0 and no offset is added.
            restored += Math.Sign(quantized) * BlockWatermarker.OddOffset;
        }
        return restored;
    }

    internal static int GetParity(int value)
    {
        // This uses the same rounding as EmbedBit, so the parity read here matches the parity
        // written there.
        return (int)Math.Round((double)((float)value / BlockWatermarker.QuantStep), MidpointRounding.AwayFromZero) & 1;
    }

    internal static int MajorityBit(int[,] coefficients, int row, int column, int repeats)
    {
        if (repeats == 1)
        {
            return BlockWatermarker.GetParity(coefficients[row, column]);
        }
        // It stops as soon as ones exceed half. With 4 repeats, 3 ones are needed and a 2–2 tie
        // gives 0.
        int half = repeats / 2;
        int ones = 0;
        for (int i = 0; i < repeats; i++)
        {
            int index = column + i * EmbedConstants.MessageBitLength;
            if (BlockWatermarker.GetParity(coefficients[row, index]) == 1)
            {
                ones++;
            }
            if (ones > half)
            {
                return 1;
            }
        }
        return 0;
    }

    private readonly ImageBlockSource source;

    /// <summary>
    /// Holds running vote totals indexed by bit position across all blocks read in one enumeration.
    /// </summary>
    private int[] bitVotes;

    private static readonly float QuantStep = ImageBlockSource.QuantizationStep;

    private static readonly int OddOffset = (int)(0.25 * BlockWatermarker.QuantStep);

    /// <summary>
    /// The same level is given to BlockSplitter and to GetBitsPerBlock.
    /// </summary>
    private static int Level = 2;
}
