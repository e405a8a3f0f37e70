/*
 * Builds a keystream from a block engine by feeding it the seed followed by a 4-byte big-endian
 * counter and copying out each result as the next block. SetSeed must run before
 * GenerateKeyStream. The counter restarts at 0 on every call, so one seed always yields the same
 * bytes.
 */
using System;

internal sealed class CounterKeyStream : BlockStreamBase
{
    private BlockCipher cipher;
    private byte[] seed;
    private int blockSize;

    public CounterKeyStream(BlockCipher cipher)
    {
        this.cipher = cipher;
        blockSize = cipher.Length();
    }

    public void SetSeed(BinaryBase parameters)
    {
        if (!(parameters is SeedBlock))
        {
            throw new ArgumentException(StringPool.Lookup(-188392304));
        }
        SeedBlock seedBlock = (SeedBlock)parameters;
        seed = seedBlock.GetSeed();
    }

    public BlockCipher Engine
    {
        get
        {
            return cipher;
        }
    }

    /// <summary>
    /// Writes the counter big-endian: 258 becomes 00 00 01 02.
    /// </summary>
    private void WriteCounter(int counter, byte[] buffer)
    {
        buffer[0] = (byte)(counter >> 24);
        buffer[1] = (byte)(counter >> 16);
        buffer[2] = (byte)(counter >> 8);
        buffer[3] = (byte)counter;
    }

    public int GenerateKeyStream(byte[] output, int offset, int length)
    {
        // offset + length must fit inside output. A length of 0 writes nothing and returns 0.
        if (output.Length - length < offset)
        {
            throw new CipherException2(StringPool.Lookup(-188387332));
        }

        byte[] block = new byte[blockSize];
        byte[] counterBytes = new byte[4];
        int counter = 0;

        cipher.Flush();

        // Full blocks come first, then a partial one. With a 20-byte block and length 50, counters
        // 0 and 1 fill 40 bytes and counter 2 supplies the last 10.
        while (counter < length / blockSize)
        {
            WriteCounter(counter, counterBytes);
            cipher.WriteBytes(seed, 0, seed.Length);
            cipher.WriteBytes(counterBytes, 0, counterBytes.Length);
            cipher.CopyTo(block, 0);
            Array.Copy(block, 0, output, offset + (counter * blockSize), blockSize);
            counter++;
        }

        if ((counter * blockSize) < length)
        {
            WriteCounter(counter, counterBytes);
            cipher.WriteBytes(seed, 0, seed.Length);
            cipher.WriteBytes(counterBytes, 0, counterBytes.Length);
            cipher.CopyTo(block, 0);
            Array.Copy(block, 0, output, offset + (counter * blockSize), length - (counter * blockSize));
        }

        return length;
    }
}
