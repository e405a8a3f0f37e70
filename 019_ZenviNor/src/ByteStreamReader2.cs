using System;
using System.Text;

/// <summary>
/// Reads values from a byte buffer.
/// </summary>
internal sealed class ByteStreamReader2
{
    /// <summary>
    /// Reads do not check bounds except ReadBytes; reading past the buffer throws from the array
    /// access.
    /// </summary>
    private readonly byte[] _data;
    private ulong _position;
    private ulong _lastpos;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteStreamReader2"/> class.
    /// </summary>
    /// <param name="streamData">The stream data.</param>
    /// <param name="position">The position.</param>
    public ByteStreamReader2(byte[] streamData, ulong position)
    {
        this._data = streamData;
        this._position = position;
        // The limit is the last valid index, so HasRemaining turns false on the final byte, not
        // after it.
        this.SetLength((uint)(this._data.Length - 1));
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <returns>position.</returns>
    public ulong GetPosition()
    {
        return this._position;
    }

    /// <summary>
    /// Gets the last position.
    /// </summary>
    /// <returns>last position.</returns>
    public ulong GetLength()
    {
        return this._lastpos;
    }

    /// <summary>
    /// Sets the last position.
    /// </summary>
    /// <param name="pos">The position.</param>
    public void SetLength(ulong pos)
    {
        this._lastpos = pos;
    }

    /// <summary>
    /// Determines whether the position is still before the last position.
    /// </summary>
    /// <returns>true if data remains; otherwise, false.</returns>
    public bool HasRemaining()
    {
        return this.GetLength() > this.GetPosition();
    }

    /// <summary>
    /// Reads the byte at the current position without moving it.
    /// </summary>
    /// <returns>byte data.</returns>
    public byte ReadByte()
    {
        // Does not advance the position; callers must Skip or Seek to move past the byte.
        return this._data[this._position];
    }

    /// <summary>
    /// Reads the ushort value.
    /// </summary>
    /// <returns>ushort value.</returns>
    public ushort ReadUInt16()
    {
        ushort result = ByteConverter.ReadUInt16At(this._data, (int)this._position);
        this._position += 2ul;
        return result;
    }

    /// <summary>
    /// Reads the short value.
    /// </summary>
    /// <returns>short value.</returns>
    public short ReadInt16()
    {
        short result = ByteConverter.ReadInt16At(this._data, (int)this._position);
        this._position += 2ul;
        return result;
    }

    /// <summary>
    /// Reads the UInt32.
    /// </summary>
    /// <returns>UInt32.</returns>
    public uint ReadUInt32()
    {
        uint result = ByteConverter.ReadUInt32At(this._data, (int)this._position);
        this._position += 4ul;
        return result;
    }

    /// <summary>
    /// Reads the Int32
    /// </summary>
    /// <returns>Int32.</returns>
    public int ReadInt32()
    {
        int result = ByteConverter.ReadInt32At(this._data, (int)this._position);
        this._position += 4ul;
        return result;
    }

    /// <summary>
    /// Reads the UInt64.
    /// </summary>
    /// <returns>UInt64.</returns>
    public ulong ReadUInt64()
    {
        // Read as a signed 64-bit value and reinterpreted, so the bit pattern is kept unchanged.
        long result = ByteConverter.ReadInt64At(this._data, (int)this._position);
        this._position += 8ul;
        return (ulong)result;
    }

    /// <summary>
    /// Reads the Int64.
    /// </summary>
    /// <returns>Int64.</returns>
    public long ReadInt64()
    {
        long result = ByteConverter.ReadInt64At(this._data, (int)this._position);
        this._position += 8ul;
        return result;
    }

    /// <summary>
    /// Reads the numbers of bytes.
    /// </summary>
    /// <param name="numBytes">The numbers of bytes.</param>
    /// <returns>data is read.</returns>
    public byte[] ReadBytes(ulong numBytes)
    {
        ulong dataLength = (ulong)this._data.Length;
        // Written as a subtraction so that position plus count cannot overflow for a large
        // numBytes.
        if (this._position > dataLength || numBytes > dataLength - this._position)
        {
            throw new ArgumentOutOfRangeException(nameof(numBytes));
        }

        byte[] array = new byte[numBytes];
        Array.Copy(this._data, (long)this._position, array, 0L, (long)numBytes);
        this._position += numBytes;
        return array;
    }

    /// <summary>
    /// Reads the string.
    /// </summary>
    /// <param name="numBytes">The numbers of bytes</param>
    /// <returns>data is read.</returns>
    public string ReadString(uint numBytes)
    {
        // Decodes with the machine's default ANSI code page, so the result can differ between
        // systems.
        string result = Encoding.Default.GetString(this._data, (int)this._position, (int)numBytes);
        this._position += numBytes;
        return result;
    }

    /// <summary>
    /// Determines whether the given position is before the last position.
    /// </summary>
    /// <param name="pos">The position.</param>
    /// <returns>true if the position is before the last position; otherwise, false.</returns>
    public bool IsWithinLength(ulong pos)
    {
        return pos < this.GetLength();
    }

    /// <summary>
    /// Moves the position forward.
    /// </summary>
    /// <param name="numBytes">number of bytes.</param>
    public void Skip(ulong numBytes)
    {
        // No bounds check; the position may move past the end, and later reads then fail.
        this._position += numBytes;
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="position">The position.</param>
    public void Seek(ulong position)
    {
        this._position = position;
    }
}
