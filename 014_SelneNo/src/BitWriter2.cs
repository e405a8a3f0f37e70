/*
 * Packs bits into bytes, most significant bit first, and collects the bytes in a memory stream.
 * WriteBit fills an 8-bit buffer and writes it out once eight bits are in; WriteBits feeds the low
 * count bits of a value, high bit first; FlushPartialByte writes a part-filled buffer with its
 * unused low bits left zero.
 */
using System;
using System.IO;

internal sealed class BitWriter2 : IDisposable
{
    private MemoryStream memoryStream;
    private BinaryWriter binaryWriter;
    private byte bitBuffer;
    private int bufferPosition;
    private bool disposed;

    public BitWriter2()
    {
        this.memoryStream = new MemoryStream();
        this.binaryWriter = new BinaryWriter(this.memoryStream);
    }

    public void WriteBit(int bit)
    {
        // Shifting by 7 minus the position puts the first bit at 0x80, so bits 1, 0, 1 leave 0xA0
        // in the buffer; a bit value other than 0 or 1 would also touch other positions.
        this.bitBuffer |= (byte) (bit << (7 - this.bufferPosition));
        ++this.bufferPosition;

        if (this.bufferPosition == 8)
        {
            this.binaryWriter.Write(this.bitBuffer);

            this.bitBuffer = 0;
            this.bufferPosition = 0;
        }
    }

    public void WriteBit(bool bit)
    {
        this.WriteBit(bit ? 1 : 0);
    }

    public void WriteBits(int bits, int count)
    {
        for (var i = count - 1; i >= 0; --i)
        {
            this.WriteBit((bits >> i) & 1);
        }
    }

    public void FlushPartialByte()
    {
        if (this.bufferPosition <= 0)
            return;

        this.binaryWriter.Write(this.bitBuffer);
        this.bitBuffer = 0;
        this.bufferPosition = 0;
    }

    /// <summary>
    /// Bits still waiting in the buffer are not included until FlushPartialByte is called.
    /// </summary>
    public byte[] ToArray()
    {
        return this.memoryStream.ToArray();
    }

    /// <summary>
    /// Releases all unmanaged and managed resources.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (this.disposed)
            return;

        if (disposing)
        {
            this.memoryStream.Close();
        }

        this.disposed = true;
    }
}
