/*
 * Computes a table-driven 32-bit cyclic redundancy checksum over byte arrays or streams. A static
 * constructor fills a 256-entry table once, and UpdateChecksum folds each block into the running
 * register with one lookup per byte. GetChecksum returns the complement of the register. The
 * static helpers make a fresh instance, read in buffers of up to 8192 bytes, can copy each buffer
 * to a second stream, and can stop at a byte limit.
 */
using System;
using System.Security;
using System.IO;
using SelneNo.CoreExceptions;

internal sealed class Crc32
{
    private const int BufferSize = 8192;

    uint _value = 0xffffffff;
    long _bytesProcessed = 0L;
    static readonly UInt32[] available;

    static Crc32()
    {
        uint poly = 0xedb88320;
        available = new UInt32[256];

        // Each entry is its index shifted right eight times, with the polynomial xored in whenever
        // the low bit was set, so one lookup does the work of eight bit steps.
        for (uint i = 0; i < 256; ++i)
        {
            uint temp = i;
            for (uint j = 8; j > 0; --j)
            {
                if ((temp & 1) == 1)
                {
                    temp = (uint)((temp >> 1) ^ poly);
                }
                else
                {
                    temp >>= 1;
                }
            }

            available[i] = temp;
        }
    }

    public int GetChecksum()
    {
        return (int)~_value;
    }

    public long GetByteCount()
    {
        return _bytesProcessed;
    }

    public static int Compute(Stream s, int readLimit)
    {
        return Crc32.ComputeAndCopy(s, null, readLimit);
    }

    public static int Compute(byte[] data, int length)
    {
        return Crc32.Compute(new MemoryStream(data, 0, length, false), length);
    }

    public static int ComputeAndCopy(Stream s, Stream w, int readLimit)
    {
        if (s == null)
        {
            throw new CompressorException("Stream cannot be null");
        }

        Crc32 crc = new Crc32();

        byte[] buffer = new byte[BufferSize];
        int size = BufferSize;

        // A negative readLimit reads to the end of the stream. Otherwise it caps the total: with
        // 10000 and full reads, the reads ask for 8192, then 1808, then 0, and the zero-length
        // read ends the loop.
        if (readLimit >= 0)
        {
            size = Math.Min(size, readLimit);
        }

        crc._bytesProcessed = 0L;
        int count = s.Read(buffer, 0, size);
        if (w != null)
        {
            w.Write(buffer, 0, count);
        }

        if (readLimit >= 0)
        {
            readLimit -= count;
        }

        crc._bytesProcessed += count;
        while (count > 0)
        {
            crc.UpdateChecksum(buffer, 0, count);

            if (readLimit >= 0)
            {
                size = Math.Min(size, readLimit);
            }

            count = s.Read(buffer, 0, size);
            if (w != null)
            {
                w.Write(buffer, 0, count);
            }

            if (readLimit >= 0)
            {
                readLimit -= count;
            }

            crc._bytesProcessed += count;
        }

        return (int)~crc._value;
    }

    public int ComputeNextCrc(int b, byte value)
    {
        return ComputeCrcByte((uint)b, value);
    }

    public void UpdateChecksum(byte[] block, int offset, int count)
    {
        if (block == null)
        {
            throw new CompressorException("Byte array cannot be null");
        }

        uint crc = _value;
        uint[] localAvailable = available;
        for (int i = 0; i < count; ++i)
        {
            int x = offset + i;
            // The register's low byte xored with the input byte picks the table entry, which is
            // then xored into the register shifted right by 8.
            crc = (crc >> 8) ^ localAvailable[(block[x]) ^ ((int)crc & 0xFF)];
        }

        _value = crc;
        _bytesProcessed += count;
    }

    internal int ComputeCrcByte(uint a, byte b)
    {
        return (int)available[(int)((a ^ b) & 0xff)] ^ (int)(a >> 8);
    }
}
