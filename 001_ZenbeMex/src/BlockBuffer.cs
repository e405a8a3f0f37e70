/*
 * Collects bytes into a fixed-size buffer and hands them to the cipher's five-argument axua call
 * only as whole buffers, or as runs that are whole multiples of the buffer length. TransformByte
 * and TransformBlocks share buffer and bufferOffset, so bytes left over by one call are completed
 * by the next call to either method. Both return the count that axua reports, or 0 when nothing
 * was flushed.
 */
using System;

internal sealed class BlockBuffer
{
    internal byte[] buffer;

    internal int bufferOffset;

    internal lec cipher;

    public BlockBuffer(lec cipher, int size)
    {
        this.cipher = cipher;
        // The size must divide evenly by cipher.axua(): if that returns 16, a size of 32 passes
        // and a size of 24 throws.
        if (size % cipher.axua() != 0)
        {
            throw new ArgumentException(StringTable.cgza(1246204568));
        }

        buffer = new byte[size];
    }

    public int TransformByte(byte input, byte[] output, int outputOffset)
    {
        int result = 0;
        buffer[bufferOffset++] = input;
        if (bufferOffset == buffer.Length)
        {
            result = cipher.axua(buffer, 0, buffer.Length, output, outputOffset);
            bufferOffset = 0;
        }

        return result;
    }

    public int TransformBlocks(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        if (length < 0)
        {
            throw new ArgumentException(StringTable.cgza(1247080686));
        }

        int written = 0;
        int gap = buffer.Length - bufferOffset;
        // Input that fills or overflows the gap flushes the buffer, so it is never left full.
        // Example: buffer 16, offset 10, length 40 gives gap 6. The full
        // buffer is processed, 32 bytes go straight through, and 2 bytes are kept.
        if (length >= gap)
        {
            Array.Copy(input, inputOffset, buffer, bufferOffset, gap);
            written += cipher.axua(buffer, 0, buffer.Length, output, outputOffset);
            bufferOffset = 0;
            length -= gap;
            inputOffset += gap;
            outputOffset += written;
            int blockBytes = length - length % buffer.Length;
            written += cipher.axua(input, inputOffset, blockBytes, output, outputOffset);
            length -= blockBytes;
            inputOffset += blockBytes;
        }

        // When the flush branch ran, fewer than one buffer length of bytes is left here; when it
        // did not, length was below gap. Either way the copy fits after bufferOffset.
        if (length != 0)
        {
            Array.Copy(input, inputOffset, buffer, bufferOffset, length);
            bufferOffset += length;
        }

        return written;
    }
}
