/// <summary>
/// Reads and writes fixed-size values and encoded strings on streams, and edits a stream in place
/// by shifting byte ranges. Typed reads fetch exactly the requested byte count through ReadBytes
/// and hand those bytes to the base converter, which receives the endianness flag from the
/// constructor. Typed writes convert through the base converter and go to WriteBytes at the
/// stream's current position. DeleteRange and OverwriteBytes both funnel into MoveRangeBuffered,
/// which moves data backward or forward and trims or grows the stream length to match. The static
/// helpers always rewind the source before copying.
/// </summary>
internal sealed class BinaryCodec : ByteConverter {
    private readonly System.Text.Encoding encoding;
    /// <summary>
    /// A null encoding is rejected here, so every later GetBytes and GetString call can use the
    /// field without checking it.
    /// </summary>
    public BinaryCodec(System.Text.Encoding encoding, bool isLittleEndian) : base(isLittleEndian) {
        if (encoding == null) {
            throw new System.ArgumentNullException("encoding");
        }
        this.encoding = encoding;
    }
    public System.Text.Encoding Encoding() {
        return encoding;
    }
    public byte[] GetBytes(string s) {
        // A null string is encoded as empty, giving a zero-length array instead of an exception.
        return encoding.GetBytes(s ?? string.Empty);
    }
    public byte[] ReadBytes(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] array = new byte[length];
        // A single Read must return the full length. A short read, such as asking for 4 bytes with
        // only 2 left, throws rather than returning partial data.
        if (stream.Read(array, 0, length) != array.Length) {
            throw new System.IO.EndOfStreamException("Invalid bytes count");
        }
        return array;
    }
    public string ReadString(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] bytes = ReadBytes(stream, length);
        return GetString(bytes);
    }
    /// <summary>
    /// length sets how many bytes are taken from the stream before conversion, and the other typed
    /// reads below follow the same pattern.
    /// </summary>
    public uint ReadUInt32(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] bytes = ReadBytes(stream, length);
        return ReadUInt32(bytes);
    }
    public int ReadInt32(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] bytes = ReadBytes(stream, length);
        return ReadInt32(bytes);
    }
    public long ReadInt64(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] bytes = ReadBytes(stream, length);
        return ReadInt64(bytes);
    }
    public short ReadInt16(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] bytes = ReadBytes(stream, length);
        return ReadInt16(bytes);
    }
    public ushort ReadUInt16(System.IO.Stream stream, int length) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] bytes = ReadBytes(stream, length);
        return ReadUInt16(bytes);
    }
    public string GetString(byte[] data) {
        if (data == null) {
            throw new System.ArgumentNullException("bytes");
        }
        return encoding.GetString(data);
    }
    public string GetStringSegment(byte[] data, int startIndex, int length) {
        if (data == null) {
            throw new System.ArgumentNullException("bytes");
        }
        return encoding.GetString(data, startIndex, length);
    }
    public void WriteBytes(System.IO.Stream stream, byte[] data) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        stream.Write(data, 0, data.Length);
    }
    public void WriteUInt16(System.IO.Stream stream, ushort data) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] data2 = UInt16ToBytes(data);
        WriteBytes(stream, data2);
    }
    public void WriteInt32(System.IO.Stream stream, int data) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] data2 = Int32ToBytes(data);
        WriteBytes(stream, data2);
    }
    public void WriteUInt32(System.IO.Stream stream, uint data) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] data2 = UInt32ToBytes(data);
        WriteBytes(stream, data2);
    }
    public void WriteInt64(System.IO.Stream stream, long data) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        byte[] data2 = Int64ToBytes(data);
        WriteBytes(stream, data2);
    }
    public void WriteString(System.IO.Stream stream, string data) {
        if (stream == null) {
            throw new System.ArgumentNullException("input");
        }
        // Unlike GetBytes, this does not replace a null string with an empty one.
        byte[] data2 = encoding.GetBytes(data);
        WriteBytes(stream, data2);
    }
    /// <summary>
    /// Removes count bytes starting at position by pulling the tail back over them, and clamps a
    /// count that runs past the end. Example: with length 10, position 2 and count 3, bytes 5
    /// through 9 move to 2 through 6 and the stream is truncated to length 7.
    /// </summary>
    public void DeleteRange(System.IO.Stream stream, long position, long count) {
        if (count <= 0) {
            throw new System.ArgumentOutOfRangeException("count");
        }
        if (position < 0 || position >= stream.Length) {
            throw new System.ArgumentOutOfRangeException("position");
        }
        MoveRangeDefault(stream, position + count > stream.Length ? stream.Length : position + count, position);
    }
    /// <summary>
    /// Despite its name this inserts rather than overwrites: the tail starting at position is first
    /// shifted forward by buffer.Length, then buffer fills the gap. Example: with length 10,
    /// position 4 and a 3-byte buffer, the stream grows to 13 and old bytes 4 through 9 end up at 7
    /// through 12.
    /// </summary>
    public void OverwriteBytes(System.IO.Stream stream, long position, byte[] buffer) {
        MoveRangeDefault(stream, position, position + buffer.Length);
        stream.Position = position;
        stream.Write(buffer, 0, buffer.Length);
    }
    public void MoveRangeDefault(System.IO.Stream stream, long fromPosition, long toPosition) {
        MoveTail(stream, fromPosition, toPosition, 32768);
    }
    /// <summary>
    /// Moves everything from fromPosition to the end of the stream, so count is the remaining
    /// length.
    /// </summary>
    public void MoveTail(System.IO.Stream stream, long fromPosition, long toPosition, int bufferSize) {
        MoveRangeBuffered(stream, fromPosition, toPosition, stream.Length - fromPosition, bufferSize);
    }
    public void MoveRange(System.IO.Stream stream, long fromPosition, long toPosition, long count) {
        MoveRangeBuffered(stream, fromPosition, toPosition, count, 32768);
    }
    public void MoveRangeBuffered(System.IO.Stream stream, long fromPosition, long toPosition, long count, int bufferSize) {
        if (fromPosition < 0 || fromPosition > stream.Length) {
            throw new System.ArgumentOutOfRangeException("fromPosition");
        }
        if (toPosition < 0) {
            throw new System.ArgumentOutOfRangeException("toPosition");
        }
        byte[] buffer = new byte[bufferSize];
        long num;
        int num2;
        long num3;
        // Backward move: chunks are copied front to back because the destination lies before the
        // source, so each chunk is read before any write can reach it.
        if (fromPosition > toPosition) {
            num = fromPosition;
            num3 = toPosition;
            for (int num4 = 0; num4 < count && num < stream.Length; num4 += num2) {
                stream.Position = num;
                num2 = stream.Read(buffer, 0, (int)System.Math.Min(count - num4, buffer.Length));
                num += num2;
                stream.Position = num3;
                stream.Write(buffer, 0, num2);
                num3 += num2;
            }
            // The stream is shortened only when the moved block ran to the end. The new length is
            // the old length minus the gap (fromPosition - toPosition).
            if (stream.Length - fromPosition <= count) {
                stream.SetLength(stream.Length - fromPosition + toPosition);
                return;
            }
            return;
        }
        if (fromPosition >= toPosition) {
            return;
        }
        // Forward move: num5 is the shift distance, and the stream is grown first so that writes
        // past the old end land inside it.
        long num5 = toPosition - fromPosition;
        long num6 = toPosition + count;
        if (num6 > stream.Length) {
            stream.SetLength(num6);
        }
        num = fromPosition + count;
        // Chunks are copied from the back toward fromPosition, so overlapping source bytes are
        // read before the shifted copy overwrites them.
        for (int num7 = 0; num7 < count && num > fromPosition; num7 += num2) {
            num2 = System.Math.Min(buffer.Length, (int)(num - fromPosition));
            num2 = (int)System.Math.Min(count - num7, num2);
            num -= num2;
            num3 = num + num5;
            stream.Position = num;
            stream.Read(buffer, 0, num2);
            stream.Position = num3;
            stream.Write(buffer, 0, num2);
        }
    }
    /// <summary>
    /// Writes over the existing bytes at position with no shifting, unlike OverwriteBytes.
    /// </summary>
    public void WriteInt32At(System.IO.Stream stream, long position, int data) {
        byte[] data2 = Int32ToBytes(data);
        stream.Position = position;
        stream.Write(data2, 0, data2.Length);
    }
    internal static void CopyStream(System.IO.Stream from, System.IO.Stream to) {
        CopyStream(from, to, 32768);
    }
    /// <summary>
    /// The returned stream is left positioned at its end, so callers must seek before reading from
    /// it.
    /// </summary>
    internal static System.IO.Stream CopyToMemory(System.IO.Stream stream) {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        CopyStream(stream, memoryStream);
        return memoryStream;
    }
    /// <summary>
    /// Allocates Length bytes and fills them with one Read from the start of the stream.
    /// </summary>
    internal static byte[] ReadAllBytes(System.IO.Stream stream) {
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        byte[] array = new byte[stream.Length];
        stream.Read(array, 0, array.Length);
        return array;
    }
    /// <summary>
    /// Only the source is rewound. The destination is written from its current position until Read
    /// returns zero.
    /// </summary>
    private static void CopyStream(System.IO.Stream from, System.IO.Stream to, int bufferSize) {
        from.Seek(0L, System.IO.SeekOrigin.Begin);
        byte[] buffer = new byte[bufferSize];
        int num = from.Read(buffer, 0, bufferSize);
        while (num > 0) {
            to.Write(buffer, 0, num);
            num = from.Read(buffer, 0, bufferSize);
        }
    }
}
