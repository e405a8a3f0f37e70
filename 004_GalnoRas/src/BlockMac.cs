/*
 * Builds a message authentication code by running input through a CFB-mode wrapper around a block
 * cipher. Input collects in a buffer one CFB block long, and each full block is encrypted into
 * mac. WriteBytesAt pads the final block, takes the first macSize bytes of mac and then resets the
 * state. Write must be called with parameters before any input, because it initializes the CFB
 * cipher.
 */
using System;

internal sealed class BlockMac : IByteSink
{
    private byte[] mac;
    private byte[] buffer;
    private int bufferOffset;
    private CfbBlockCipher cfbCipher;
    private IByteAccumulator padding;
    private int macSize;

    /// <summary>
    /// For example, macSizeBits 64 gives an 8-byte MAC. Any size that is not a whole number of
    /// bytes is rejected.
    /// </summary>
    public BlockMac(ICipher cipher, int bitBlockSize, int macSizeBits, IByteAccumulator padding)
    {
        if (macSizeBits % 8 != 0)
            throw new ArgumentException("MAC size must be multiple of 8");

        // mac is as long as the underlying cipher's block, but buffer is as long as the CFB block,
        // which may be smaller.
        mac = new byte[cipher.BlockSize()];

        cfbCipher = new CfbBlockCipher(cipher, bitBlockSize);

        this.padding = padding;
        macSize = macSizeBits / 8;

        buffer = new byte[cfbCipher.BlockSize()];
        bufferOffset = 0;
    }

    public string Text => cfbCipher.Algorithm;

    public void Write(ICipherParameters parameters)
    {
        Flush();

        cfbCipher.Initialize(true, parameters);
    }

    /// <summary>
    /// Returns the MAC length in bytes, which is also the number of bytes WriteBytesAt writes.
    /// </summary>
    public int Position()
    {
        return macSize;
    }

    public void WriteByte(byte input)
    {

        // A full buffer is encrypted only when the next byte arrives, so the last block always
        // waits for WriteBytesAt to pad it.
        if (bufferOffset == buffer.Length)
        {
            cfbCipher.Process(buffer, 0, mac, 0);
            bufferOffset = 0;
        }

        buffer[bufferOffset++] = input;
    }

    public void WriteBytes(byte[] input, int inOff, int len)
    {
        if (len < 0)
            throw new ArgumentException("Can't have a negative input length!");

        int blockSize = cfbCipher.BlockSize();
        int resultLen = 0;
        // Trace with block size 8, bufferOffset 3 and len 20: gapLen is 5, and those 5 bytes
        // complete and process the buffer. Then 15 > 8 processes one block straight from input,
        // and the remaining 7 bytes are buffered, leaving bufferOffset 7.
        int gapLen = blockSize - bufferOffset;

        // When len equals gapLen, the buffer is filled but not processed. This holds back the
        // final block, as WriteByte does.
        if (len > gapLen)
        {
            Array.Copy(input, inOff, buffer, bufferOffset, gapLen);

            resultLen += cfbCipher.Process(buffer, 0, mac, 0);

            bufferOffset = 0;
            len -= gapLen;
            inOff += gapLen;

            // The test is strict (>) so that a last block of exactly blockSize stays buffered for
            // padding.
            while (len > blockSize)
            {
                resultLen += cfbCipher.Process(input, inOff, mac, 0);

                len -= blockSize;
                inOff += blockSize;
            }
        }

        Array.Copy(input, inOff, buffer, bufferOffset, len);

        bufferOffset += len;
    }

    public int WriteBytesAt(byte[] @out, int outOff)
    {
        int num = cfbCipher.BlockSize();

        // Without a padding object the partial block is filled with zeros.
        if (padding == null)
        {
            while (bufferOffset < num)
            {
                buffer[bufferOffset++] = 0;
            }
        }
        else
        {
            padding.AddPadding(buffer, bufferOffset);
        }

        cfbCipher.Process(buffer, 0, mac, 0);

        cfbCipher.GenerateKeystream(mac);

        Array.Copy(mac, 0, @out, outOff, macSize);

        // Resetting clears the buffer and cipher state, so the same instance can compute another
        // MAC without being initialized again.
        Flush();

        return macSize;
    }

    public void Flush()
    {
        Array.Clear(buffer, 0, buffer.Length);
        bufferOffset = 0;

        cfbCipher.Reset();
    }
}
