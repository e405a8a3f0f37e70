/*
 * Stream helpers for growing seeks, exact and bounded reads, peeking, chunked copying,
 * whole-stream and whole-file reads, tail matching, and byte-wise writing of text and
 * little-endian integers. Most reads build on ReadAtMost or CopyStreamTo; ReadBytes and
 * EndsWithBytes put the position back when done.
 */
using System;
using System.IO;

internal static class StreamUtil
{
    public static void SeekTo(Stream stream, Int32 offset)
    {
        // The target comes from MathUtil.efph over the current position and offset; a target past
        // the end first lengthens the stream with SetLength.
        Int32 position = MathUtil.efph(stream.Position, offset);
        if (stream.Length < position)
        {
            stream.SetLength(position);
        }
        stream.Position = position;
    }

    public static void ReadExactly(Stream stream, Byte[] buffer, Int32 offset, Int32 count)
    {
        // A short read raises EndOfStreamException naming the shortfall: asking for 10 bytes and
        // getting 7 puts 3 in the message.
        Int32 read = ReadAtMost(stream, buffer, offset, count);
        if (read != count)
        {
            throw new EndOfStreamException(StringTable2.Lookup(-2076914118) + (count - read).ToString() + StringTable2.Lookup(-2076914088));
        }
    }

    public static Int32 ReadAtMost(Stream stream, Byte[] buffer, Int32 offset, Int32 count)
    {
        Int32 total = 0;
        // Stream.Read may return fewer bytes than asked, so this loops until count is reached or a
        // read returns 0; the total can be below count.
        while (total < count)
        {
            Int32 read = stream.Read(buffer, offset + total, count - total);
            total = total + read;
            if (read == 0)
            {
                break;
            }
        }
        return total;
    }

    public static Byte[] ReadBytes(Stream stream, Int32 count)
    {
        Int64 position = stream.Position;
        // Acts as a peek: count is clamped to the bytes left, so length 100, position 90 and count
        // 20 give 10 bytes, and the position is restored.
        if (stream.Length - stream.Position < count)
        {
            count = (Int32)(stream.Length - stream.Position);
        }
        Byte[] buffer = new Byte[count];
        ReadExactly(stream, buffer, 0, buffer.Length);
        stream.Position = position;
        return buffer;
    }

    public static void CopyStreamTo(Stream source, Stream destination)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076914106));
        }
        if (destination == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076914061));
        }
        // Copies from both current positions in 64 KiB chunks until Read returns zero or less,
        // rewinding neither stream.
        Byte[] buffer = new Byte[65536];
        Int32 read;
        while (true)
        {
            read = source.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            destination.Write(buffer, 0, read);
        }
    }

    public static Byte[] ReadBuffered(Stream stream, Int32 count)
    {
        MemoryStream output =
        new MemoryStream();
        Byte[] buffer;
        try
        {
            buffer =
            new Byte[count];
            Int32 total = 0;
            // Each chunk lands at the start of the buffer and is appended at once; the result
            // holds up to count bytes, fewer if the stream ends early.
            while (total < count)
            {
                Int32 read = stream.Read(buffer, 0, count - total);
                total = total + read;
                if (read <= 0)
                {
                    break;
                }
                output.Write(buffer, 0, read);
            }
            return output.ToArray();
        }
        finally
        {
            output.Dispose();
        }
    }

    public static MemoryStream ToMemoryStream(Stream stream)
    {
        MemoryStream memoryStream = stream as MemoryStream;
        if (memoryStream != null)
        {
            // A MemoryStream is returned as the same instance; other streams are copied from their
            // current position, leaving the copy positioned at its end, so callers must rewind it.
            return memoryStream;
        }
        MemoryStream copy =
        new MemoryStream((Int32)stream.Length);
        CopyStreamTo(stream, copy);
        return copy;
    }

    public static Byte[] ReadAllBytes(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076914072));
        }
        // The array sized to the stream length is wrapped by a MemoryStream so copied bytes land
        // in it directly; the source is rewound to 0 and must be seekable.
        Byte[] bytes =
        new Byte[(Int32)stream.Length];
        MemoryStream output =
        new MemoryStream(bytes);
        try
        {
            stream.Position = 0;
            CopyStreamTo(stream, output);
            return bytes;
        }
        finally
        {
            output.Dispose();
        }
    }

    public static void CopyFileTo(String path, Stream destination)
    {
        using (Stream file = File.OpenRead(path))
        {
            CopyStreamTo(file, destination);
        }
    }

    public static Byte[] ReadFileBytes(String path)
    {
        using (Stream file = File.OpenRead(path))
        {
            return ReadAllBytes(file);
        }
    }

    public static Boolean CanRead(BinaryReader reader, Int32 count)
    {
        return count <= reader.BaseStream.Length - reader.BaseStream.Position;
    }

    public static void ReleaseStream(MemoryStream stream)
    {
        stream.Dispose();
    }

    public static void WriteString(String text, Stream stream)
    {
        foreach (Char character in text)
        {
            // One byte per character, keeping the low 8 bits: 'A' becomes 0x41 and U+0100 becomes
            // 0x00.
            stream.WriteByte((Byte)character);
        }
    }

    public static void WriteUInt32(UInt32 value, Stream stream)
    {
        // Low byte first, so 0x11223344 goes out as 44 33 22 11.
        for (Int32 index = 0; index < 4; index = index + 1)
        {
            stream.WriteByte((Byte)value);
            value = value >> 8;
        }
    }

    public static Boolean EndsWithBytes(Stream stream, Byte[] suffix, Int32 bufferSize)
    {
        // An empty suffix or a stream shorter than it gives false. Otherwise the last
        // suffix.Length bytes are compared in chunks no larger than the suffix, so a 6-byte suffix
        // with bufferSize 4 is read as 4 then 2 bytes; both outcomes restore the position.
        if (suffix.Length == 0
        || stream.Length < suffix.Length)
        {
            return false;
        }
        Byte[] buffer = new Byte[Math.Min(bufferSize, suffix.Length)];
        Int32 bufferIndex, suffixIndex, read;
        Int64 position = stream.Position;
        stream.Position = stream.Length - suffix.Length;
        suffixIndex = 0;
        read = stream.Read(buffer, 0, buffer.Length);
        while (read > 0)
        {
            bufferIndex = 0;
            while (bufferIndex < read)
            {
                if (buffer[bufferIndex] != suffix[suffixIndex])
                {
                    stream.Position = position;
                    return false;
                }
                bufferIndex = bufferIndex + 1;
                suffixIndex = suffixIndex + 1;
            }
            read = stream.Read(buffer, 0, buffer.Length);
        }
        stream.Position = position;
        return true;
    }
}
