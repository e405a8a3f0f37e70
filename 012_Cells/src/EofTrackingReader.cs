using System;

/// <summary>
/// Wrapper around a Stream that remembers when the end of the data was reached.
/// </summary>
internal sealed class EofTrackingReader
{
    /// <summary>
    /// Once endOfStream is set every later read throws, so a short read is reported at most once as
    /// a partial value.
    /// </summary>
    internal System.IO.Stream baseStream;
    internal bool endOfStream;

    /// <summary>
    /// Wraps the given stream.
    /// </summary>
    /// <param name="sourceStream">The stream to wrap.</param>
    internal EofTrackingReader(System.IO.Stream sourceStream)
    {
        baseStream = sourceStream;
    }

    /// <summary>
    /// Read the specified number of bytes into the buffer
    /// </summary>
    internal int ReadBytes(byte[] bytesToRead)
    {
        // A previous short read has already consumed the tail of the data, so no further read is
        // attempted.
        if (endOfStream)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        int bytesRead = baseStream.Read(bytesToRead, 0, bytesToRead.Length);
        // The partial count is still returned; only the next call fails.
        if (bytesRead < bytesToRead.Length)
        {
            endOfStream = true;
        }
        return bytesRead;
    }

    /// <summary>
    /// Read an Int32
    /// </summary>
    internal int ReadInt32()
    {
        if (endOfStream)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        byte[] uintBytes = new byte[4];

        // A short read still returns a value built from whatever bytes arrived, with the remaining
        // ones left at zero; the following read then throws.
        if (baseStream.Read(uintBytes, 0, 4) < 4)
        {
            endOfStream = true;
        }
        return BitConverter.ToInt32(uintBytes, 0);
    }

    /// <summary>
    /// Read a UInt32
    /// </summary>
    internal uint ReadUInt32()
    {
        if (endOfStream)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        byte[] uintBytes = new byte[4];

        if (baseStream.Read(uintBytes, 0, 4) < 4)
        {
            endOfStream = true;
        }
        return BitConverter.ToUInt32(uintBytes, 0);
    }

    /// <summary>
    /// Read a Double
    /// </summary>
    internal double ReadDouble()
    {
        if (endOfStream)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        byte[] dblBytes = new byte[8];

        // Unlike the integer reads, a short double read fails immediately instead of returning a
        // partial value.
        if (baseStream.Read(dblBytes, 0, 8) < 8)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        return BitConverter.ToDouble(dblBytes, 0);
    }

    /// <summary>
    /// Read a Byte
    /// </summary>
    internal byte ReadByte()
    {
        if (endOfStream)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        int result = baseStream.ReadByte();

        // Stream.ReadByte returns -1 at the end, which is treated as invalid data rather than
        // flagging endOfStream.
        if (result < 0)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187969919));

        return (byte)result;
    }

    /// <summary>
    /// Read a UInt16
    /// </summary>
    internal ushort ReadUInt16(byte[] ushortBytes)
    {
        if (endOfStream)
            throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187969919));

        int readCount = baseStream.Read(ushortBytes, 0, 2);
        if (readCount < 2)
        {
            endOfStream = true;
        }
        return BitConverter.ToUInt16(ushortBytes, 0);
    }

    /// <summary>
    /// Seek to the given location
    /// </summary>
    /// <param name="seekPos">position counted from the beginning</param>
    internal void SeekAbsolute(int seekPos)
    {
        // Seeking does not clear endOfStream, so rewinding after a short read still leaves later
        // reads throwing.
        baseStream.Seek(seekPos, System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// Seek using current position
    /// </summary>
    /// <param name="seekPos">offset counted from the current position</param>
    internal void SeekRelative(int seekPos)
    {
        baseStream.Seek(seekPos, System.IO.SeekOrigin.Current);
    }

    /// <summary>
    /// The Current Stream Position;
    /// </summary>
    internal long GetPosition()
        => baseStream.Position;
}
