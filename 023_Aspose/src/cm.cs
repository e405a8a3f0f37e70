/*
 * Computes the reflected CRC-32 used by zlib. A 256-entry table is built once from polynomial
 * 0xEDB88320 and drives a byte-at-a-time update. Each instance keeps a running register that
 * starts at all ones and is inverted when read. Update folds byte ranges into that register. The
 * static ComputeCrcCopy streams input through a fresh instance in 8 KB chunks and can also copy
 * each chunk to an output stream.
 */
using System;
using System.IO;

internal sealed class EmptyHelper {
    public EmptyHelper()
    {
    }
}

[ArrayLayout(ClassKind.Sequential)]
internal sealed class Crc32 {
    #region Static Fields

    private static readonly uint[] crcTable;

    #endregion

    #region Constructors and Destructors

    static Crc32()
    {
        // This is the same poly used in default implementations of zlib.
        const uint kPoly = 0xedb88320;

        // Create an Cykliczny Redundant Check table.
        crcTable = new uint[256];

        for (uint byIdx = 0; byIdx < 256; ++byIdx)
        {
            // Each entry is the register after its index byte is shifted through eight bit rounds,
            // so entry 0 stays 0.
            uint uiCrc = byIdx;
            for (uint i = 8; i > 0; --i)
            {
                // A set low bit means the polynomial divides out, so it is XORed in after the
                // shift.
                if ((uiCrc & 1) == 1)
                {
                    uiCrc = (uiCrc >> 1) ^ kPoly;
                }
                else
                {
                    uiCrc >>= 1;
                }
            }

            crcTable[byIdx] = uiCrc;
        }
    }

    #endregion

    #region Fields

    [Length]
    private uint crcValue = ~0U;

    [Length]
    private long totalLength;

    #endregion

    #region Public Methods and Operators

    public int GetCrcValue()
    {
        // Inverting gives the final CRC; with no bytes processed the register is still all ones,
        // so the result is 0.
        return ~(int)this.crcValue;
    }

    public long GetTotalLength()
    {
        return this.totalLength;
    }

    public static int ComputeCrc(Stream input, int length)
    {
        return ComputeCrcCopy(input, (Stream)null, length);
    }

    public static int ComputeCrcCopy(
        Stream input, Stream output, int length)
    {
        if (input == null)
        {
            throw new ChecksumException(ResourceCache.Lookup(596713628));
        }
        Crc32 crc = new Crc32();
        byte[] buffer = new byte[8192];
        int chunkSize = 8192;
        // A negative length reads until the input ends. Otherwise each read is capped by the bytes
        // still owed, so at zero the chunk size becomes 0, Read returns 0 and the loop stops.
        if (length >= 0)
        {
            chunkSize = Math.Min(chunkSize, length);
        }
        crc.totalLength = 0;
        int bytesRead = input.Read(buffer, 0, chunkSize);
        output?.Write(buffer, 0, bytesRead);
        if (length >= 0)
        {
            length -= bytesRead;
        }
        crc.totalLength += bytesRead;
        while (bytesRead > 0)
        {
            // Each chunk is folded into the register before the next read replaces the buffer.
            crc.Update(buffer, 0, bytesRead);
            if (length >= 0)
            {
                chunkSize = Math.Min(chunkSize, length);
            }
            bytesRead = input.Read(buffer, 0, chunkSize);
            output?.Write(buffer, 0, bytesRead);
            if (length >= 0)
            {
                length -= bytesRead;
            }
            crc.totalLength += bytesRead;
        }
        return ~(int)crc.crcValue;
    }

    public int ProcessByte(int crc, byte value)
    {
        // Applies one table step to a caller-supplied register, without inversion and without
        // touching this instance.
        return this.ComputeCrcStep((uint)crc, value);
    }

    public void Update(byte[] data, int offset, int count)
    {
        if (data == null)
        {
            throw new ChecksumException(ResourceCache.Lookup(596713701));
        }
        uint crc = this.crcValue;
        uint[] table = crcTable;
        for (int i = 0; i < count; ++i)
        {
            int index = offset + i;
            // The register's low byte XOR the data byte picks the table entry, and shifting by 8
            // drops that byte; offset plus count must stay within data.
            crc = (crc >> 8) ^ table[(data[index] ^ crc) & byte.MaxValue];
        }
        this.crcValue = crc;
        this.totalLength += count;
    }

    #endregion

    internal int ComputeCrcStep(
        uint crc, byte value)
    {
        return (int)(crcTable[((int)crc ^ value) & byte.MaxValue] ^ (crc >> 8));
    }
}
