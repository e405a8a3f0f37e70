using System.IO;

/// <summary>
/// CRC32 checksum calculator.
/// </summary>
internal sealed class Crc32
{
    private long byteCount;
    private static uint[] crc32Table;
    /// <summary>
    /// The register starts as all ones and the result is its complement, as in standard CRC-32.
    /// With no bytes processed, the result is 0.
    /// </summary>
    private uint crc = 0xFFFFFFFF;

    /// <summary>
    /// Initializes a new instance of the <see cref="Crc32"/> class.
    /// </summary>
    public Crc32()
    {
    }

    /// <summary>
    /// Builds the lookup table.
    /// </summary>
    static Crc32()
    {
        // This is the reflected CRC-32 polynomial, so bits are taken least significant first. Each
        // table entry is one byte shifted through eight times.
        uint polynomial = 0xEDB88320;
        crc32Table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint value = i;
            for (uint j = 8; j > 0; j--)
            {
                if ((value & 1) == 1)
                {
                    value = (value >> 1) ^ polynomial;
                }
                else
                {
                    value >>= 1;
                }
            }

            crc32Table[i] = value;
        }
    }

    /// <summary>
    /// Gets the number of processed bytes.
    /// </summary>
    public long ByteCount
    {
        get { return byteCount; }
    }

    /// <summary>
    /// Gets crc of source data.
    /// </summary>
    /// <returns>Returns current stored message digest.</returns>
    public int Value
    {
        get { return ~(int)crc; }
    }

    /// <summary>
    /// Computes checksumm of source data.
    /// </summary>
    /// <param name="source">Source data stream.</param>
    /// <returns>Returns checksumm.</returns>
    public int ComputeHash(Stream source)
    {
        return this.ComputeHash(source, null);
    }

    /// <summary>
    /// Copies source to output stream and computes crc for it.
    /// </summary>
    /// <param name="source">Source stream.</param>
    /// <param name="output">Output stream.</param>
    /// <returns>Returns computed crc.</returns>
    public int ComputeHash(Stream source, Stream output)
    {
        if (source == null)
        {
            throw new CodecException(StringTable.DecodeString(2109575184));
        }

        byte[] buf = new byte[8192];
        int bufferSize = 8192;
        // Only the byte count is reset here, not crc. A second call on the same instance continues
        // from the earlier checksum.
        this.byteCount = 0;
        int r = source.Read(buf, 0, bufferSize);
        // Each block is written to output before it is hashed. A zero-length read ends the loop,
        // and only an empty write follows it.
        output?.Write(buf, 0, r);

        while (r > 0)
        {
            this.Update(buf, 0, r);
            r = source.Read(buf, 0, bufferSize);
            output?.Write(buf, 0, r);
        }

        return ~(int)crc;
    }

    /// <summary>
    /// Computes new crc from original and byte value.
    /// </summary>
    /// <param name="crca">Original crc value.</param>
    /// <param name="b">Byte value.</param>
    /// <returns>Returns computed crc.</returns>
    public int UpdateCrc(int crca, byte b)
    {
        return CrcStep((uint)crca, b);
    }

    /// <summary>
    /// Computes new crc from original and byte value.
    /// </summary>
    /// <param name="crca">Original crc value.</param>
    /// <param name="b">Byte value.</param>
    /// <returns>Returns computed crc.</returns>
    internal static int CrcStep(uint crca, byte b)
    {
        // This performs one table step on an uncomplemented register. The caller keeps the
        // register and complements the final value itself.
        return (int)crc32Table[(crca ^ b) & 0xFF] ^ (int)(crca >> 8);
    }

    /// <summary>
    /// Computes chechsumm for block of bytes.
    /// </summary>
    /// <param name="buffer">Bytes buffer.</param>
    /// <param name="offset">Buffer offset.</param>
    /// <param name="count">Summ of bytes.</param>
    public void Update(byte[] buffer, int offset, int count)
    {
        if (buffer == null)
        {
            throw new CodecException(StringTable.DecodeString(2109575225));
        }

        for (int i = 0; i < count; i++)
        {
            int ix = offset + i;
            crc = ((crc >> 8) ^ crc32Table[buffer[ix] ^ (crc & 0xFF)]);
        }

        this.byteCount += count;
    }
}
