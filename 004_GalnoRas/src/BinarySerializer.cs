using System;
using System.IO;

/// <summary>
/// helper class for serialization 
/// </summary>
internal static class BinarySerializer
{
    /// <summary>
    /// Writes a byte to the stream
    /// </summary>
    public static void Write(byte value, Stream stream)
    {
        stream.WriteByte(value);
    }

    /// <summary>
    /// Reads a byte from the stream
    /// </summary>
    public static byte ReadByte(Stream stream)
    {
        return (byte)stream.ReadByte();
    }

    /// <summary>
    /// Writes int array to the stream in a compact format, with size
    /// </summary>
    /// <param name="data">The values to write.</param>
    /// <param name="stream">The target stream.</param>
    public static void Write(int[] data, Stream stream)
    {
        int count = data.Length;
        // The count goes first so readers can size the array before reading. Each element is its
        // own varint, so the byte length depends on the values.
        WriteVarInt(count, stream);
        for (int i = 0; i < count; i++)
        {
            WriteVarInt(data[i], stream);
        }
    }

    /// <summary>
    /// Reads int array from the stream in a compact format, with size
    /// </summary>
    /// <param name="stream">The source stream.</param>
    public static int[] ReadInts(Stream stream)
    {
        int[] result = new int[ReadLength(stream)];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = ReadVarInt(stream);
        }
        return result;
    }

    /// <summary>
    /// Writes an int in a compact format, by taking 7 bits of data per byte and using the most
    /// significant bit as a continuation marker
    /// </summary>
    /// <param name="value">The value to write.</param>
    /// <param name="stream">The target stream.</param>
    public static void WriteVarInt(int value, Stream stream)
    {
        int remaining = value;

        do
        {
            // Low 7 bits go first, and the high bit is set when more bytes follow. For example,
            // 300 is written as 0xAC 0x02. Zero still writes one 0x00 byte because the do-while
            // body runs once.
            int chunk = remaining & 127;
            remaining = (int)((uint)remaining >> 7);
            if (remaining != 0)
            {
                chunk |= 128;
            }
            stream.WriteByte((byte)chunk);
        }
        while (remaining > 0);
    }

    /// <summary>
    /// Reads an int written in a compact format, 7 bits of data per byte with the most
    /// significant bit as a continuation marker
    /// </summary>
    /// <param name="stream">The source stream.</param>
    public static int ReadVarInt(Stream stream)
    {
        int value = 0;
        int shift = 0;

        while (true)
        {
            int current = stream.ReadByte();
            EnsureNotEndOfStream(current);

            // Each byte adds its 7 data bits at a shift that grows by 7, matching WriteVarInt's
            // order: 0xAC 0x02 gives 0x2C | (0x02 << 7) = 300.
            int bits = (current & 127) << shift;
            value |= bits;

            shift += 7;

            if ((current & 128) == 0)
            {
                break;
            }
        }

        return value;
    }

    /// <summary>
    /// Writes a long to the stream
    /// </summary>
    public static void Write(long value, Stream stream)
    {
        // Always eight bytes, least significant first, whatever the value, so ReadLong reads
        // exactly eight back in the same order.
        stream.WriteByte((byte)value);
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 24));
        stream.WriteByte((byte)(value >> 32));
        stream.WriteByte((byte)(value >> 40));
        stream.WriteByte((byte)(value >> 48));
        stream.WriteByte((byte)(value >> 56));
    }

    /// <summary>
    /// Reads a long from the stream
    /// </summary>
    public static long ReadLong(Stream stream)
    {
        long result = 0;
        result |= ReadCheckedByte(stream);
        result |= ReadCheckedByte(stream) << 8;
        result |= ReadCheckedByte(stream) << 16;
        result |= ReadCheckedByte(stream) << 24;
        result |= ReadCheckedByte(stream) << 32;
        result |= ReadCheckedByte(stream) << 40;
        result |= ReadCheckedByte(stream) << 48;
        result |= ReadCheckedByte(stream) << 56;

        return result;
    }

    /// <summary>
    /// Writes a long in a compact format, by taking 7 bits of data per byte and using the most
    /// significant bit as a continuation marker
    /// </summary>
    /// <param name="value">The value to write.</param>
    /// <param name="stream">The target stream.</param>
    public static void WriteVarLong(long value, Stream stream)
    {
        long remaining = value;

        do
        {
            long chunk = remaining & 127;
            remaining = (long)((ulong)remaining >> 7);
            if (remaining != 0)
            {
                chunk |= 128;
            }
            stream.WriteByte((byte)chunk);
        }
        while (remaining > 0);
    }

    /// <summary>
    /// Reads a long in a compact format
    /// </summary>
    public static long ReadVarLong(Stream stream)
    {
        long value = 0;
        int shift = 0;

        while (true)
        {
            int current = stream.ReadByte();
            EnsureNotEndOfStream(current);

            // The byte is widened to long before shifting, so groups beyond bit 31 keep their
            // place. An int shift would take its count modulo 32.
            long bits = ((long)current & 127) << shift;
            value |= bits;

            shift += 7;

            if ((current & 128) == 0)
            {
                break;
            }
        }

        return value;
    }

    /// <summary>
    /// Writes a double to the stream
    /// </summary>
    public static void Write(double value, Stream stream)
    {
        // The double is stored by its raw bit pattern, so negative zero and NaN payloads come back
        // bit for bit.
        Write(BitConverter.DoubleToInt64Bits(value), stream);
    }

    /// <summary>
    /// Reads a double from the stream
    /// </summary>
    public static double ReadDouble(Stream stream)
    {
        return BitConverter.Int64BitsToDouble(ReadLong(stream));
    }

    /// <summary>
    /// Writes a bool to the stream
    /// </summary>
    public static void Write(bool value, Stream stream)
    {
        int flag = value ? 1 : 0;
        stream.WriteByte((byte)flag);
    }

    /// <summary>
    /// Reads a bool from the stream
    /// </summary>
    public static bool ReadBool(Stream stream)
    {
        int current = stream.ReadByte();
        EnsureNotEndOfStream(current);
        // Any nonzero byte reads as true, though Write emits only 0 or 1.
        return current > 0;
    }

    /// <summary>
    /// Writes a char to the stream
    /// </summary>
    public static void Write(char value, Stream stream)
    {
        // As a varint, chars below 128 take one byte and the largest take three.
        WriteVarInt((int)value, stream);
    }

    /// <summary>
    /// Reads a char from the stream
    /// </summary>
    public static char ReadChar(Stream stream)
    {
        return (char)ReadVarInt(stream);
    }

    /// <summary>
    /// Writes a string to the stream
    /// </summary>
    public static void Write(string value, Stream stream)
    {
        // Length counts UTF-16 code units and each unit is its own varint, so no text encoding is
        // applied and a surrogate pair is stored as two units.
        WriteVarInt(value.Length, stream);

        for (int i = 0; i < value.Length; i++)
        {
            WriteVarInt((int)value[i], stream);
        }
    }

    /// <summary>
    /// Reads a string from the stream
    /// </summary>
    public static string ReadString(Stream stream)
    {
        int count = ReadLength(stream);
        char[] chars = new char[count];
        for (int i = 0; i < count; i++)
        {
            chars[i] = (char)ReadVarInt(stream);
        }

        return new string(chars);
    }

    /// <summary>
    /// Writes a string to the stream, supporting null strings
    /// </summary>
    /// <param name="txt">The string to write; may be null.</param>
    /// <param name="output">The target stream.</param>
    public static void WriteNullableString(string txt, Stream output)
    {
        // The flag is true for null, and only then is the body left out. ReadNullableString reads
        // the flag first in the same order.
        Write(txt == null, output);
        if (txt != null)
        {
            Write(txt, output);
        }
    }

    /// <summary>
    /// Reads a string from the stream, supporting null strings
    /// </summary>
    /// <param name="stream">The source stream.</param>
    public static string ReadNullableString(Stream stream)
    {
        if (ReadBool(stream))
        {
            // it's a null string
            return null;
        }
        return ReadString(stream);
    }

    /// <summary>
    /// Writes a DateTime to the stream
    /// </summary>
    public static void Write(DateTime value, Stream stream)
    {
        // ToBinary keeps the DateTime Kind with the ticks, so FromBinary restores it.
        Write(value.ToBinary(), stream);
    }

    /// <summary>
    /// Reads a DateTime from the stream
    /// </summary>
    public static DateTime ReadDateTime(Stream stream)
    {
        return DateTime.FromBinary(ReadLong(stream));
    }

    /// <summary>
    /// Writes a TimeSpan to the stream
    /// </summary>
    public static void Write(TimeSpan value, Stream stream)
    {
        Write(value.Ticks, stream);
    }

    /// <summary>
    /// Reads a TimeSpan from the stream
    /// </summary>
    public static TimeSpan ReadTimeSpan(Stream stream)
    {
        return new TimeSpan(ReadLong(stream));
    }

    /// <summary>
    /// Writes a stream to the stream with its length
    /// </summary>
    public static void WriteStream(Stream source, Stream destination)
    {
        // The position is reset to 0 so the copied bytes are the whole source, matching the length
        // written just before.
        WriteVarInt((int)source.Length, destination);
        source.Position = 0;
        StreamHelper3.CopyStream(source, destination);
    }

    /// <summary>
    /// Reads a stream from the stream with its length
    /// </summary>
    public static MemoryStream ReadMemoryStream(Stream stream)
    {
        int count = ReadLength(stream);
        byte[] buffer = new byte[count];
        ReadFully(stream, buffer, count);
        return new MemoryStream(buffer);
    }

    /// <summary>
    /// Writes a byte array to the stream with its length
    /// </summary>
    public static void Write(byte[] data, Stream stream)
    {
        int count = data.Length;
        WriteVarInt(count, stream);
        stream.Write(data, 0, count);
    }

    /// <summary>
    /// Reads a byte array from the stream with its length
    /// </summary>
    public static byte[] ReadBytes(Stream stream)
    {
        int count = ReadLength(stream);
        byte[] data = new byte[count];
        ReadFully(stream, data, count);
        return data;
    }

    /// <summary>
    /// Writes a string array with its size and each string
    /// </summary>
    /// <param name="strings">The strings to write.</param>
    /// <param name="stream">The target stream.</param>
    public static void Write(string[] strings, Stream stream)
    {
        int count = strings.Length;
        WriteVarInt(count, stream);
        for (int i = 0; i < count; i++)
        {
            Write(strings[i], stream);
        }
    }
    
    /// <summary>
    /// Reads an array of string from the stream 
    /// </summary>
    /// <param name="stream">The source stream.</param>
    public static string[] ReadStrings(Stream stream)
    {
        string[] strings = new string[ReadLength(stream)];
        for (int i = 0; i < strings.Length; i++)
        {
            strings[i] = ReadString(stream);
        }
        return strings;
    }

    /// <summary>
    /// Writes a guid
    /// </summary>
    public static void Write(Guid value, Stream stream)
    {
        // A Guid is always 16 bytes, so no length prefix is written and ReadGuid reads a fixed 16.
        byte[] data = value.ToByteArray();
        stream.Write(data, 0, data.Length);
    }

    /// <summary>
    /// Reads a guid
    /// </summary>
    public static Guid ReadGuid(Stream stream)
    {
        byte[] data = new byte[16];
        ReadFully(stream, data, data.Length);
        return new Guid(data);
    }

    /// <summary>
    /// Reads an element count; each element takes at least one byte, so the count
    /// cannot be negative or exceed the bytes left in a seekable stream
    /// </summary>
    private static int ReadLength(Stream stream)
    {
        int count = ReadVarInt(stream);
        // Non-seekable streams get only the negative-count check.
        if (count < 0 || (stream.CanSeek && count > stream.Length - stream.Position))
        {
            ThrowUnexpectedEndOfStream();
        }
        return count;
    }

    /// <summary>
    /// Reads one byte as a long, throwing at end of stream
    /// </summary>
    private static long ReadCheckedByte(Stream stream)
    {
        int current = stream.ReadByte();
        EnsureNotEndOfStream(current);
        return current;
    }

    /// <summary>
    /// Reads exactly count bytes into the buffer, throwing at end of stream
    /// </summary>
    private static void ReadFully(Stream stream, byte[] buffer, int count)
    {
        int offset = 0;
        while (offset < count)
        {
            int read = stream.Read(buffer, offset, count - offset);
            if (read <= 0)
            {
                ThrowUnexpectedEndOfStream();
            }
            offset += read;
        }
    }

    /// <summary>
    /// Checks that a read byte is not -1; throws a <see cref="InvalidOperationException"/> otherwise
    /// </summary>
    private static void EnsureNotEndOfStream(int value)
    {
        // Stream.ReadByte returns -1 at end of stream.
        if (value < 0)
        {
            ThrowUnexpectedEndOfStream();
        }
    }

    /// <summary>
    /// Throws an exception to indicate unexpected end of stream
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    private static void ThrowUnexpectedEndOfStream()
    {
        throw new InvalidOperationException("Unexpected end of stream.");
    }
}
