/*
 * Collects bytes into a fixed-size buffer and passes it to the block transform only once it is
 * full, so the transform gets whole buffers or whole multiples of the buffer size. ProcessByte and
 * ProcessBytes share the buffer and position, so calls can be mixed. Bytes short of a full buffer
 * stay pending until later input completes it.
 */
using System;

internal sealed class BlockBuffer
{
    internal byte[] buffer;
    internal int position;
    internal IBlockTransform transform;

    public BlockBuffer(IBlockTransform cipher, int bufferSize)
    {
        this.transform = cipher;

        // Other sizes are rejected so that each flush covers whole input blocks. With a 16-byte
        // block, 32 is accepted but 40 is not.
        if (bufferSize % cipher.GetInputBlockSize() != 0)
        {
            throw new ArgumentException("buffer size not multiple of input block size");
        }

        this.buffer = new byte[bufferSize];
    }

    public int ProcessByte(byte input, byte[] outBytes, int outOff)
    {
        int resultLen = 0;

        this.buffer[this.position++] = input;

        // Returns 0 until the byte that fills the buffer arrives, then returns the transform's
        // output length.
        if (this.position == this.buffer.Length)
        {
            resultLen = transform.TransformFinalBlock(
                this.buffer, 0, this.buffer.Length, outBytes, outOff);
            this.position = 0;
        }

        return resultLen;
    }

    public int ProcessBytes(
        byte[]  input,
        int     inOff,
        int     length,
        byte[]  output,
        int     outOff)
    {
        if (length < 0)
        {
            throw new ArgumentException("Can't have a negative input length!");
        }

        int resultLen = 0;
        int gapLen = buffer.Length - position;

        // When length equals gapLen exactly, the buffer is filled and flushed here too, so it is
        // never left full.
        if (length >= gapLen)
        {
            Array.Copy(input, inOff, this.buffer, position, gapLen);

            resultLen += transform.TransformFinalBlock(this.buffer, 0, this.buffer.Length, output, outOff);

            this.position = 0;
            length -= gapLen;
            inOff += gapLen;
            outOff += resultLen;

            // This is the largest multiple of the buffer size left, sent straight from input
            // without copying. With a 16-byte buffer, position 10 and length 30, the 6-byte gap
            // fills and flushes the buffer and 24 bytes remain. Then 16 bytes go out directly and
            // 8 are kept, leaving position at 8.
            int blockLen = length - length % this.buffer.Length;
            resultLen += transform.TransformFinalBlock(input, inOff, blockLen, output, outOff);

            length -= blockLen;
            inOff += blockLen;
        }

        if (length != 0)
        {
            Array.Copy(input, inOff, this.buffer, position, length);

            this.position += length;
        }

        return resultLen;
    }    

}
