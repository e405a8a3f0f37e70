using System;

/// <summary>
/// Assembles multi-byte values with the most significant byte first.
/// </summary>
internal sealed class BigEndianStreamReader : BinaryReaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BigEndianStreamReader"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public BigEndianStreamReader(System.IO.Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Indicates if current stream is little endian
    /// </summary>
    /// <returns>
    /// Always false, the stream is big endian
    /// </returns>
    public override bool IsLittleEndian()
    {
        return false;
    }

    /// <summary>
    /// Reads a big-endian 16-bit value.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public override int ReadInt16BigEndian()
    {
        byte[] bytes = ReadFully(2);
        // The result lies in 0..65535 and is never sign-extended. For example, bytes FF FE give
        // 65534.
        int result = (bytes[0] << 8) + bytes[1];
        return result;
    }

    /// <summary>
    /// Reads a big-endian 32-bit value.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public override int ReadInt32BigEndian()
    {
        byte[] bytes = ReadFully(4);
        // A top byte of 0x80 or above makes the result negative, because the shift overflows into
        // the sign bit.
        int result = (bytes[0] << 24) + (bytes[1] << 16) + (bytes[2] << 8) + bytes[3];
        return result;
    }

    public override int ReadIntFromBuffer(byte[] buffer, int offset)
    {
        int m_in = 0;
        // An offset of 2 means the 16-bit value in bytes 2 and 3. Any other offset reads bytes 0
        // to 3, which ignores the offset itself.
        if (offset == 2)
        {
            m_in = (buffer[2] << 8) + (buffer[3] << 0);
        }
        else
        {
            m_in = (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + (buffer[3] << 0);
        }

        return m_in;
    }

    /// <summary>
    /// Reads the string.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <returns>System.String.</returns>
    public override string ReadAsciiString(int length)
    {
        var bytes = ReadFully(length);

        string s = System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
        // Embedded NUL bytes are removed everywhere, not just at the end of the string.
        return s.Replace("\0", string.Empty);
    }
    /// <summary>
    /// Reads the byte array.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <returns>System.Byte[].</returns>
    public override byte[] ReadHighBytes(int length)
    {
        // With an odd length the bytes are still consumed, so the stream keeps its position, but
        // null is returned.
        if ((length & 1) != 0)
        {
            this.ReadAsciiString(length);
            return null;
        }

        length /= 2; // sizeof(short)
        var result = new byte[length];
        for (var i = 0; i < length; i++)
        {
            // Only the high byte of each 16-bit word is kept. For example, 0x12AB gives 0x12.
            result[i] = Convert.ToByte(this.ReadInt16BigEndian() >> 8);
        }

        return result;
    }

    private byte[] ReadFully(int length)
    {
        var bytes = new byte[length];
        // At end of stream the missing bytes stay zero.
        int total = 0, read;
        while (total < length && (read = this.GetBaseStream().Read(bytes, total, length - total)) > 0)
        {
            total += read;
        }
        return bytes;
    }
}
