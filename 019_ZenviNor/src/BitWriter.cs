/*
 * Packs bits into bytes most significant bit first, appending each finished byte to an in-memory
 * stream through a BinaryWriter. The partial byte waits in currentByte until eight bits arrive.
 * Flush writes it padded with zero bits, and ToArray leaves it out unless Flush ran first.
 */
using System;
using System.IO;

internal sealed class BitWriter : IDisposable
{
    private MemoryStream stream;
    private BinaryWriter writer;
    private byte currentByte;
    private int bitCount;
    private bool disposed;

    public BitWriter()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public void WriteBit(int value)
    {
        // Expects 0 or 1. For example, WriteBits(5, 3) sets bits 7 and 5, so Flush then writes
        // 0xA0.
        currentByte |= (byte) (value << (7 - bitCount));
        bitCount++;

        if (bitCount == 8)
        {
            writer.Write(currentByte);
            currentByte = 0;
            bitCount = 0;
        }
    }

    public void WriteBit(bool value)
    {
        WriteBit(value ? 1 : 0);
    }

    public void WriteBits(int value, int count)
    {
        for (int i = (count - 1); i >= 0; i--)
        {
            WriteBit((value >> i) & 1);
        }
    }

    public void Flush()
    {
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
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            stream.Close();
        }

        disposed = true;
    }
}
