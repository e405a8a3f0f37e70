/*
 * Decodes a sequence of multi-channel integer frames and writes finished frames to a
 * FrameBufferWriter. It works by repeatedly splitting the frame count in two, and each split fixes
 * one more leading bit of one channel. TryDecode reads the bit width and frame count, opens the
 * split, value, index and swap bit readers in that order, runs DecodeBlocks, and then closes them.
 * DecodeBlocks keeps an explicit stack of blocks, and SelectChannel picks the channel each block
 * splits on. The constructor's mode fixes both the type of the split reader and how that channel
 * is chosen.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class PlaneCodec
{
    private int bitCount;
    private int totalCount;
    private int writtenCount;
    private int channelCount;
    private BitSource splitSource;
    private BitReader6 valueReader;
    private BitReader6 indexReader;
    private BitReader6 swapReader;
    private int[] values;
    private int[] order;
    /// <summary>
    /// Per-level arrays indexed by channel: costs count the leading bits already fixed and prefixes
    /// hold their value. The 32 × channels + 1 levels match the most bits that 32-bit values in all
    /// channels can fix.
    /// </summary>
    private int[][] prefixes;
    private int[][] costs;
    private int mode;

    public PlaneCodec(int codecMode, int channels)
    {
        mode = codecMode;
        channelCount = channels;
        values = new int[channels];
        order = new int[channels];
        prefixes = new int[32 * channels + 1][];
        costs = new int[32 * channels + 1][];
        for (int i = 0; i < prefixes.Length; i++)
        {
            prefixes[i] = new int[channels];
            costs[i] = new int[channels];
        }

        switch (codecMode)
        {
            case 0:
            case 1:
                splitSource = new BitReader6();
                break;
            case 2:
            case 3:
                splitSource = new RangeDecoder();
                break;
            case 4:
            case 5:
            case 6:
                splitSource = new BitFilterSet();
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923580939));
        }

        valueReader = new BitReader6();
        indexReader = new BitReader6();
        swapReader = new BitReader6();
    }

    public bool TryDecode(ByteReader reader, FrameBufferWriter writer)
    {
        reader.Read(out bitCount);

        if (bitCount > 32)
        {
            return false;
        }

        reader.Read(out totalCount);

        // An empty sequence succeeds before any bit reader is opened.
        if (totalCount == 0)
        {
            return true;
        }

        writtenCount = 0;

        if (!splitSource.Open(reader))
        {
            return false;
        }

        if (!valueReader.Open(reader))
        {
            return false;
        }

        if (!indexReader.Open(reader))
        {
            return false;
        }

        if (!swapReader.Open(reader))
        {
            return false;
        }

        if (!DecodeBlocks(totalCount, writer))
        {
            return false;
        }

        splitSource.Close();
        valueReader.Close();
        indexReader.Close();
        swapReader.Close();

        return true;
    }

    private int SelectChannel(int size, int[] cost, int index)
    {
        // Modes other than 6 step from the parent block's channel with NextIndex and ignore costs.
        if (!(mode == 6))
        {
            return NumericHelpers.NextIndex(index, channelCount);
        }

        int selected = 0;

        // In mode 6, small blocks take the channel with the fewest fixed bits, choosing the lowest
        // index on ties; larger blocks read a 4-bit index, which DecodeBlocks rejects when out of
        // range.
        if (size < 64)
        {
            for (int i = 1; i < channelCount; i++)
            {
                if (cost[selected] > cost[i])
                {
                    selected = i;
                }
            }
        }
        else
        {
            selected = (int)indexReader.ReadBits(4);
        }

        return selected;
    }

    private bool DecodeBlocks(int total, FrameBufferWriter writer)
    {
        // Level 0 starts with no bits fixed for any channel.
        prefixes[0] = new int[channelCount];
        costs[0] = new int[channelCount];

        Stack<StackFrame2> stack = new Stack<StackFrame2>();
        StackFrame2 root = new StackFrame2(total, 0, 0);

        stack.Push(root);
        while (stack.Count > 0)
        {
            StackFrame2 frame = stack.Peek();
            stack.Pop();
            int size = frame.size;
            int index = frame.index;
            int level = frame.level;
            int[] prefix = prefixes[level];
            int[] cost = costs[level];

            if (size > total)
            {
                return false;
            }

            int channel = SelectChannel(size, cost, index);
            if (channel >= channelCount)
            {
                return false;
            }

            int used = cost[channel];
            // When the chosen channel has no bits left to read, each frame in the block is written
            // as the prefix itself.
            if (bitCount - used == 0)
            {
                for (int repeat = 0; repeat < size; repeat++)
                {
                    writer.WriteFrameInts(prefix);
                    writer.NextFrame();

                    writtenCount++;
                }
            }
            else if (size <= 2)
            {
                // Blocks of one or two frames read their missing low bits directly, channel by
                // channel, starting at the chosen one; for example, with 8-bit values, 3 fixed
                // bits and prefix 160, reading 9 gives 169.
                order[0] = channel;
                for (int i = 1; i < channelCount; i++)
                {
                    order[i] = NumericHelpers.NextIndex(order[i - 1], channelCount);
                }

                for (int repeat = 0; repeat < size; repeat++)
                {
                    for (int i = 0; i < channelCount; i++)
                    {
                        values[order[i]] = 0;
                        int remaining = bitCount - cost[order[i]];
                        if (remaining != 0)
                        {
                            values[order[i]] = (int)valueReader.ReadBits(remaining);
                        }

                        values[order[i]] = prefix[order[i]] | values[order[i]];
                    }

                    writer.WriteFrameInts(values);
                    writer.NextFrame();
                    writtenCount++;
                }
            }
            else
            {
                if (writtenCount > totalCount)
                {
                    return false;
                }

                int remaining = bitCount - used;
                // Shift binds more loosely than subtraction, so this is the highest bit still
                // unknown: with 8-bit values and nothing fixed, it is 128.
                int bit = 1 << remaining - 1;
                Array.Copy(prefix, prefixes[level + 1], channelCount);
                prefixes[level + 1][channel] += bit;

                int log = NumericHelpers.Log2Floor((uint)size);
                int offset = ReadSplit(log);
                // Example: size 10 gives log 3; an offset of 2 makes halves of 3 and 7, and a swap
                // bit of 0 exchanges them.
                int firstSize = size / 2 - offset;
                int secondSize = size - firstSize;

                if (firstSize != secondSize && !swapReader.ReadBit())
                {
                    int swap = firstSize;
                    firstSize = secondSize;
                    secondSize = swap;
                }

                // The first half stays at this level with the new bit left at 0, while the second
                // moves up a level with it set. The second is pushed last, so it is decoded first,
                // and because its subtree works only at deeper levels, this level's arrays stay
                // intact for the first half.
                costs[level][channel]++;
                Array.Copy(costs[level], costs[level + 1], channelCount);
                if (firstSize != 0)
                {
                    stack.Push(new StackFrame2(firstSize, channel, level));
                }

                if (secondSize != 0)
                {
                    stack.Push(new StackFrame2(secondSize, channel, level + 1));
                }
            }
        }

        return true;
    }

    private int ReadSplit(int bits)
    {
        return (int)splitSource.ReadBits(bits);
    }

    private sealed class StackFrame2
    {
        public int size;
        public int index;
        public int level;

        public StackFrame2(int frameSize, int frameIndex, int frameLevel)
        {
            size = frameSize;
            index = frameIndex;
            level = frameLevel;
        }
    }
}
