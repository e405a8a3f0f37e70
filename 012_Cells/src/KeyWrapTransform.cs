/*
 * Wraps and unwraps key data in 8-byte blocks using a block engine, running six rounds over every
 * block with an 8-byte check value. Initialize must run first, because it sets the direction,
 * takes the key and, from a CascadeStream, also takes the 8-byte initial value. ReadChunk wraps
 * and returns the input with 8 bytes prepended, while PeekChunk reverses this and returns 8 bytes
 * fewer. Each method refuses to run in the other direction. Unwrapping throws when the recovered
 * check value differs from the initial value.
 */
using System;

internal class KeyWrapTransform : IChunkReader
{
    private readonly IStreamTransform engine;
    private KeyBytes key;
    private bool forWrapping;
    private byte[] iv;

    public virtual void Initialize(bool wrapping, CipherParameters parameters)
    {
        this.forWrapping = wrapping;
        // An AuthOptionsWrapper is unwrapped first so that its inner parameters go through the
        // same type checks.
        if (parameters is AuthOptionsWrapper)
        {
            parameters = ((AuthOptionsWrapper) parameters).GetParameters();
        }
        if (parameters is KeyBytes)
        {
            this.key = (KeyBytes) parameters;
            return;
        }
        if (parameters is CascadeStream)
        {
            CascadeStream withIv = (CascadeStream) parameters;
            byte[] buffer = withIv.GetIV();
            if (buffer.Length != 8)
            {
                throw new ArgumentException(StringPool.Lookup(-188399334), StringPool.Lookup(-188399109));
            }
            this.iv = buffer;
            this.key = (KeyBytes) withIv.GetParameters();
        }
    }

    public virtual string GetText()
    {
        return this.engine.GetText();
    }

    public virtual byte[] ReadChunk(byte[] input, int offset, int length)
    {
        if (!this.forWrapping)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188395878));
        }
        // Input must be a whole number of 8-byte blocks, so 20 bytes gives blockCount 2 with a
        // remainder and is rejected.
        int blockCount = length / 8;
        if ((blockCount * 8) != length)
        {
            throw new CipherException2(StringPool.Lookup(-188399156));
        }
        // buffer2 holds the check value A followed by the data blocks R[1..n]. buffer is the
        // engine's working block A||R[i], of 8 + iv.Length bytes.
        byte[] buffer2 = new byte[length + this.iv.Length];
        byte[] buffer = new byte[8 + this.iv.Length];
        Array.Copy(this.iv, 0, buffer2, 0, this.iv.Length);
        Array.Copy(input, offset, buffer2, this.iv.Length, length);
        this.engine.Initialize(true, this.key);
        for (int round = 0; round != 6; round++)
        {
            for (int index = 1; index <= blockCount; index++)
            {
                Array.Copy(buffer2, 0, buffer, 0, this.iv.Length);
                Array.Copy(buffer2, 8 * index, buffer, this.iv.Length, 8);
                this.engine.TransformBlock(buffer, 0, buffer, 0);
                // The step counter runs from 1 to 6n and is XORed big-endian into the end of A,
                // which makes every step distinct. For n = 2 the last step is 2*5+2 = 12. A
                // counter of 300 puts 0x2C into A's last byte and 0x01 into the byte before it.
                int counter = (blockCount * round) + index;
                int position = 1;
                while (counter != 0)
                {
                    byte counterByte = (byte) counter;
                    buffer[this.iv.Length - position] ^= counterByte;
                    counter = counter >> 8;
                    position++;
                }
                // The first half of the engine output becomes the new A and the second half
                // replaces R[i].
                Array.Copy(buffer, 0, buffer2, 0, 8);
                Array.Copy(buffer, 8, buffer2, 8 * index, 8);
            }
        }
        return buffer2;
    }

    public virtual byte[] PeekChunk(byte[] input, int offset, int length)
    {
        if (this.forWrapping)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188385577));
        }
        int blockCount = length / 8;
        if ((blockCount * 8) != length)
        {
            throw new CryptoException2(StringPool.Lookup(-188399182));
        }
        byte[] buffer = new byte[length - this.iv.Length];
        byte[] buffer2 = new byte[this.iv.Length];
        byte[] buffer3 = new byte[8 + this.iv.Length];
        Array.Copy(input, offset, buffer2, 0, this.iv.Length);
        Array.Copy(input, offset + this.iv.Length, buffer, 0, length - this.iv.Length);
        this.engine.Initialize(false, this.key);
        // blockCount now counts only the data blocks, matching the n used when wrapping, so the
        // counters replay from 6n down to 1.
        blockCount--;
        for (int round = 5; round >= 0; round--)
        {
            for (int index = blockCount; index >= 1; index--)
            {
                Array.Copy(buffer2, 0, buffer3, 0, this.iv.Length);
                Array.Copy(buffer, 8 * (index - 1), buffer3, this.iv.Length, 8);
                int counter = (blockCount * round) + index;
                int position = 1;
                while (counter != 0)
                {
                    byte counterByte = (byte) counter;
                    buffer3[this.iv.Length - position] ^= counterByte;
                    counter = counter >> 8;
                    position++;
                }
                // Here the counter is XORed in before decryption, which undoes each wrap step in
                // reverse order.
                this.engine.TransformBlock(buffer3, 0, buffer3, 0);
                Array.Copy(buffer3, 0, buffer2, 0, 8);
                Array.Copy(buffer3, 8, buffer, 8 * (index - 1), 8);
            }
        }
        // After all rounds A must equal the initial value. A mismatch means the input was not
        // wrapped under this key and value.
        if (!ByteUtil.AreEqual(buffer2, this.iv))
        {
            throw new CryptoException2(StringPool.Lookup(-188385622));
        }
        return buffer;
    }
}
