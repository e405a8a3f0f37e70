using System;
using System.IO;

/// <summary>
///     Compute CRC32 checksums.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class Crc32Calculator
{
    #region Table Data
    /// <summary>
    /// Lookup table for the reflected CRC-32 polynomial 0xedb88320.
    /// </summary>
    private static readonly uint[] newCrc32Table;

    /// <summary>
    /// Only fields marked JsonProperty are serialized. The byte count goes out with the running
    /// register, so a restored instance carries on from where it stopped, while the static table is
    /// rebuilt rather than stored.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private long ttotalBytesRead;
    #endregion

    /// <summary>
    /// Static constructor to initialise the CRC calculation table that will be used to sequentially compite the CRC-32 checksum.
    /// </summary>
    static Crc32Calculator()
    {
        // Built once per type. Entry i is byte i run through eight shift-and-xor rounds. For
        // example, entry 0 is 0, and entry 128 is the polynomial itself, because seven shifts
        // bring the set bit down to bit 0 and the eighth round xors the polynomial in.
        uint bitReverse = 0xedb88320;
        newCrc32Table = new uint[256];

        for (uint i = 0; i < 256; i++)
        {
            uint crcTemp = i;
            for (uint j = 8; j > 0; j--)
            {
                if ((crcTemp & 1) == 1)
                {
                    crcTemp = (crcTemp >> 1) ^ bitReverse;
                }
                else
                {
                    crcTemp >>= 1;
                }
            }
            newCrc32Table[i] = crcTemp;
        }
    }

    /// <summary>
    /// Starting value for the running result of the CRC calculation.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private uint rrunningCrc32Result = 0xffffffff;

    public Crc32Calculator()
    {
    }

    /// <summary>
    ///     Get the CRC32 for the data thus far.
    /// </summary>
    public int GetCrc32()
    {
        // The register holds the complement of the checksum, so inverting it gives the CRC-32
        // value. With no input the register is 0xffffffff, so the result is 0. Results above
        // int.MaxValue come out negative.
        return unchecked((int)~rrunningCrc32Result);
    }

    /// <summary>
    /// Get the total number of bytes input so far.
    /// </summary>
    public long GetTotalBytesRead()
    {
        return ttotalBytesRead;
    }

    #region Public Methods

    /// <summary>
    /// Computes the CRC32 checksum for the Stream provided.
    /// </summary>
    public static int ComputeCrc32(Stream input, int numberOfBytes)
    {
        // A null destination means the data is only checksummed and not copied.
        System.IO.Stream dest = null;
        return CopyAndComputeCrc32(input, dest, numberOfBytes);
    }
    /// <summary>
    /// Computes the CRC32 checksum for the Stream provided and copies the data read to the destination stream.
    /// </summary>
    public static int CopyAndComputeCrc32(System.IO.Stream input, System.IO.Stream dest, int numberOfBytes)
    {
        if (input == null)
        {
            throw new SelneNo.CoreExceptions.CompressorException(StringDecoder.DecodeString(312529942));
        }
        var aCrc32 = new Crc32Calculator();
        // Reads in blocks of 8192 bytes. A non-negative numberOfBytes caps the total; a negative
        // one reads to end of stream. For example, 10000 reads 8192 and then at most 1808.
        byte[] aBuf = new byte[8192];
        int aReadSize = 8192;
        if (numberOfBytes >= 0)
        {
            aReadSize = Math.Min(aReadSize, numberOfBytes);
        }
        aCrc32.ttotalBytesRead = 0;
        // The first read happens before the loop, so the loop condition tests a real byte count; a
        // read of zero bytes ends the loop.
        var aBytesRead = input.Read(aBuf, 0, aReadSize);

        if (dest != null)
        {
            dest.Write(aBuf, 0, aBytesRead);
        }
        if (numberOfBytes >= 0)
        {
            numberOfBytes -= aBytesRead;
        }
        aCrc32.ttotalBytesRead += aBytesRead;
        while (aBytesRead > 0)
        {
            // Each block is added to the checksum before the next read overwrites the buffer.
            aCrc32.UpdateBuffer(aBuf, 0, aBytesRead);
            if (numberOfBytes >= 0)
            {
                // Once the remaining count reaches 0 the read size becomes 0, Read returns 0, and
                // the loop stops.
                aReadSize = Math.Min(aReadSize, numberOfBytes);
            }
            aBytesRead = input.Read(aBuf, 0, aReadSize);
            if (dest != null)
            {
                dest.Write(aBuf, 0, aBytesRead);
            }
            if (numberOfBytes >= 0)
            {
                numberOfBytes -= aBytesRead;
            }
            aCrc32.ttotalBytesRead += aBytesRead;
        }
        // Complemented the same way as GetCrc32; inverting before or after the int cast gives the
        // same bits.
        return unchecked(~(int)aCrc32.rrunningCrc32Result);
    }

    /// <summary>
    /// Update the running CRC32 with a byte and return the result
    /// </summary>
    /// <param name="aRunningCrc32">
    /// Running CRC32 result
    /// </param>
    /// <param name="bVal">
    /// Byte to add to the CRC32
    /// </param>
    /// <returns>
    /// The updated CRC32 result.
    /// </returns>
    public int ComputeCrc32Step(int aRunningCrc32, byte bVal)
    {
        // The instance register is left unchanged; the caller carries the running value, and the
        // int-to-uint cast keeps its bits.
        return UpdateCrc32((uint)aRunningCrc32, bVal);
    }

    /// <summary>
    /// Adds a block of bytes to the running CRC32.
    /// </summary>
    /// <param name="newB">Buffer holding the bytes.</param>
    /// <param name="offset">Index of the first byte.</param>
    /// <param name="count">Number of bytes.</param>
    public void UpdateBuffer(byte[] newB, int offset, int count)
    {
        if (newB == null)
        {
            throw new SelneNo.CoreExceptions.CompressorException(StringDecoder.DecodeString(312530895));
        }
        // Works on locals and writes the field once after the loop. If offset plus count runs past
        // the buffer, indexing throws before the register or the byte count change.
        var newRunningCrCResult = rrunningCrc32Result;
        var newCrCtable = newCrc32Table;

        for (int i = 0; i < count; i++)
        {
            int bufferIndex = offset + i;
            // The & binds tighter than ^, so the index is the byte xor the register's low 8 bits,
            // always in 0..255.
            newRunningCrCResult = (newRunningCrCResult >> 8) ^ newCrCtable[(newB[bufferIndex]) ^ (int)newRunningCrCResult & 0xff];
        }
        this.rrunningCrc32Result = newRunningCrCResult;
        this.ttotalBytesRead += count;
    }

    #endregion

    /// <summary>
    /// Update the running CRC32 with a single byte and return the result.
    /// </summary>
    /// <param name="aRunningCrc32">
    /// Running CRC32 result
    /// </param>
    /// <param name="bVal">
    /// Byte to add to the CRC32
    /// </param>
    /// <returns>
    /// The updated CRC32 result.
    /// </returns>
    internal int UpdateCrc32(uint aRunningCrc32, byte bVal)
    {
        uint[] aCrcTable = newCrc32Table;
        // The >> binds tighter than ^, so this is table[low byte xor value] xor (register >> 8),
        // the same step as UpdateBuffer.
        uint aResult = aCrcTable[((int)aRunningCrc32 ^ bVal) & 0xff] ^ aRunningCrc32 >> 8;
        return unchecked((int)aResult);
    }
}
