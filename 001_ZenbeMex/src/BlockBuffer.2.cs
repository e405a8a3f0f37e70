/*
 * Collects bytes into a fixed buffer and hands the transform only full buffer-sized runs through
 * TransformFinalBlock, writing into a caller-supplied output array and returning how many bytes
 * each push wrote. Partial data waits in buffer between calls, and bufferCount marks how much of
 * it is filled.
 */
using System;

internal sealed class BlockBuffer
{
    internal byte[] buffer;
    internal int bufferCount;
    internal IBlockTransform blockTransform;

    public BlockBuffer(IBlockTransform transform, int size)
    {
        blockTransform = transform;

        // The size must be a whole number of transform input blocks, so every flush passes
        // complete blocks; with a block size of 8, sizes 16 or 24 pass but 20 throws.
        if (size % transform.InputBlockSize() != 0)
            throw new ArgumentException(ggp.blia(-2077836829));

        buffer = new byte[size];
    }

    public int PushByte(byte value, byte[] output, int outputOffset)
    {
        int written = 0;

        buffer[bufferCount++] = value;
        if (bufferCount == buffer.Length)
        {
            written = blockTransform.TransformFinalBlock(buffer, 0, buffer.Length, output, outputOffset);
            bufferCount = 0;
        }

        return written;
    }

    public int PushBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
    {
        if (inputCount < 0)
            throw new ArgumentException(ggp.blia(-2076847602));

        int written = 0; // bytes were written to outputBuffer
        int free = buffer.Length - bufferCount;

        // When the input fills or overflows the free space, the buffer is topped up and flushed, then whole
        // buffer-sized runs go straight from the input; e.g. buffer 16, free 4, 40 input bytes: 4
        // fill, 32 direct, 4 stay buffered.
        if (inputCount >= free)
        {
            Array.Copy(input, inputOffset, buffer, bufferCount, free);
            written += blockTransform.TransformFinalBlock(buffer, 0, buffer.Length, output, outputOffset);
            bufferCount = 0;

            inputCount -= free;
            inputOffset += free;
            outputOffset += written;

            // Rounds down to a multiple of the buffer length, e.g. 20 remaining with a buffer of 8
            // gives 16.
            int wholeBlocks = inputCount - inputCount % buffer.Length;
            written += blockTransform.TransformFinalBlock(input, inputOffset, wholeBlocks, output, outputOffset);

            inputCount -= wholeBlocks;
            inputOffset += wholeBlocks;
        }

        // Whatever is left always fits: either the branch above emptied the buffer and left less
        // than one buffer length, or the input was smaller than the free space.
        if (inputCount != 0)
        {
            Array.Copy(input, inputOffset, buffer, bufferCount, inputCount);
            bufferCount += inputCount;
        }

        return written;
    }
}
