/*
 * Packs single bits most-significant first into bytes kept in a memory stream. Each byte is
 * written once eight bits are collected. Flush must be called before ToArray, or a trailing
 * partial byte is missing from the result.
 */
using System;
using System.IO;

internal sealed class BitWriter4 : IDisposable
{
    private MemoryStream stream;
    private BinaryWriter writer;
    private byte currentByte;
    private int bitCount;
    private bool disposed;

    public BitWriter4()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public void WriteBit(int bit)
    {
        // The first bit lands in bit 7 and the eighth in bit 0.
        currentByte |= (byte)(bit << (7 - bitCount));
        bitCount++;
        if (bitCount == 8)
        {
            writer.Write(currentByte);
            currentByte = 0;
            bitCount = 0;
        }
    }

    public void WriteBit(bool bit)
    {
        WriteBit(bit ? 1 : 0);
    }

    public void WriteBits(int value, int count)
    {
        // Writes the low count bits of value, highest first. Example: WriteBits(5, 3) writes 1, 0,
        // 1.
        for (int i = count - 1; i >= 0; i--)
        {
            WriteBit((value >> i) & 1);
        }
    }

    public void Flush()
    {
        // Pads the partial byte with zero bits in its low positions.
        if (bitCount > 0)
        {
            writer.Write(currentByte);
            currentByte = 0;
            bitCount = 0;
        }
    }

    public byte[] ToArray()
    {
        return stream.ToArray();
    }

    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                stream.Close();
            }

            disposed = true;
        }
    }
}
