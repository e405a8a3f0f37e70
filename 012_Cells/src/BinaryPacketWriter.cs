internal sealed class BinaryPacketWriter
{
    private ByteSink2 writer;
    private byte[] buffer;
    private int position;
    private byte[] zeros;

    /// <summary>
    /// Initializes a new instance of the BinaryPacketWriter class.
    /// </summary>
    /// <param name="writer">Output stream.</param>
    /// <param name="capacity">Size.</param>
    internal BinaryPacketWriter(ByteSink2 writer, int capacity)
    {
        // Four extra bytes hold the record header: type (2) and length (2), little-endian.
        buffer = new byte[capacity + 4];
        position = 0;
        zeros = new byte[8];
        this.writer = writer;
    }

    /// <summary>
    /// Sets the record type.
    /// </summary>
    /// <param name="type">Type.</param>
    internal void WriteHeader(int type)
    {
        buffer[0] = (byte)type;
        buffer[1] = (byte)(type >> 8);
        // The payload starts after the header, so calling this resets any unfinished packet.
        position = 4;
    }

    /// <summary>
    /// Writes the common stuff.
    /// </summary>
    internal void FinishPacket()
    {
        // The length excludes the 4-byte header and is written only here, so every packet must end
        // with this call.
        int len = position - 4;
        buffer[2] = (byte)len;
        buffer[3] = (byte)(len >> 8);
        writer.bucc(buffer, 0, position);
    }

    /// <summary>
    /// Writes rectangle.
    /// </summary>
    /// <param name="rect">Rect.</param>
    internal void WriteBounds(CellRange6 rect)
    {
        WriteIntBytes(rect.bhlw, 2);
        WriteIntBytes(rect.bhlx, 2);
        WriteIntBytes(rect.bhly, 2);
        WriteIntBytes(rect.bhlz, 2);
    }

    /// <summary>
    /// Just adds the specified count of zeros.
    /// </summary>
    /// <param name="count">Count.</param>
    internal void WritePadding(int count)
    {
        // zeros has only 8 bytes, so count must be 8 or less.
        System.Array.Copy(zeros, 0, buffer, position, count);
        position += count;
    }

    /// <summary>
    /// Writes int with specified length in bytes.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="length">Length.</param>
    internal void WriteIntBytes(int value, int length)
    {
        // GetBytes is little-endian on the usual platforms, so taking the first length bytes keeps
        // the low bytes. length must be 4 or less.
        System.Array.Copy(System.BitConverter.GetBytes(value), 0, buffer, position, length);
        position += length;
    }

    /// <summary>
    /// Writes double value.
    /// </summary>
    /// <param name="value">Value.</param>
    internal void WriteDouble(double value)
    {
        System.Array.Copy(System.BitConverter.GetBytes(value), 0, buffer, position, 8);
        position += 8;
    }

    /// <summary>
    /// Writes array of bytes.
    /// </summary>
    /// <param name="value">Value.</param>
    internal void WriteBytes(byte[] value)
    {
        System.Array.Copy(value, 0, buffer, position, value.Length);
        position += value.Length;
    }

    /// <summary>
    /// Writes array of bytes directly to the output stream.
    /// </summary>
    /// <param name="value">Value.</param>
    internal void FlushBytes(byte[] value)
    {
        // This bypasses the buffer, so it must not fall between WriteHeader and FinishPacket of a
        // packet still being built.
        this.writer.bucc(value);
    }

    /// <summary>
    /// Writes byte value.
    /// </summary>
    /// <param name="value">Value.</param>
    internal void WriteByte(byte value)
    {
        buffer[position] = value;
        position++;
    }

    /// <summary>
    /// Writes LPWSTR to the buffer and returns the count of bytes written.
    /// </summary>
    /// <param name="sheetName">Name.</param>
    /// <returns>The length in bytes of the sheetName.</returns>
    internal int WriteString(string sheetName)
    {
        int l = StringCodec.afhn(buffer, position, sheetName);
        position += l;
        return l;
    }
}
