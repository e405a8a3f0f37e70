/*
 * Helpers to align, peek, copy and read streams and to write raw bytes. Copying goes through
 * CopyStream's 64 KiB read/write loop.
 */
using System;
using System.IO;

internal static class StreamUtils
{
    public static void SetPosition(Stream stream, int alignment)
    {
        // When the aligned position lies past the end, the stream is lengthened first so that the
        // position is valid.
        long length = (long)FloatComparer.Align(stream.Position, alignment);
        if (stream.Length < length)
            stream.SetLength(length);
        stream.Position = length;
    }

    public static byte[] PeekBytes(Stream stream, int count)
    {
        long position = stream.Position;
        byte[] buffer = new byte[count];
        // A single Read may fill less than count, leaving trailing zeros. The position is restored
        // in either case.
        stream.Read(buffer, 0, buffer.Length);
        stream.Position = position;
        return buffer;
    }

    public static void CopyStream(Stream srcStream, Stream dstStream)
    {
        if (srcStream == null)
            throw new ArgumentNullException("srcStream");
        if (dstStream == null)
            throw new ArgumentNullException("dstStream");
        byte[] buffer = new byte[65536];
        while (true)
        {
            int count = srcStream.Read(buffer, 0, buffer.Length);
            if (count > 0)
                dstStream.Write(buffer, 0, count);
            else
                break;
        }
    }

    public static byte[] ReadBytes(Stream stream, int count)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            byte[] buffer = new byte[count];
            int num = 0;
            while (num < count)
            {
                // Reads until count bytes arrive or the stream ends, so the result can be shorter
                // than count.
                int read = stream.Read(buffer, 0, count - num);
                num += read;
                if (read <= 0)
                    break;
                memoryStream.Write(buffer, 0, read);
            }
            return memoryStream.ToArray();
        }
    }

    public static MemoryStream ToMemoryStream(Stream stream)
    {
        // An existing MemoryStream is returned as is, without copying or rewinding. Other streams
        // are copied from their current position.
        MemoryStream memoryStream = stream as MemoryStream;
        if (memoryStream != null)
            return memoryStream;
        MemoryStream dstStream = new MemoryStream((int)stream.Length);
        StreamUtils.CopyStream(stream, (Stream)dstStream);
        return dstStream;
    }

    [MarkerAttribute3]
    public static byte[] ReadAllBytes(Stream srcStream)
    {
        if (srcStream == null)
            throw new ArgumentNullException("srcStream");
        // The MemoryStream wraps this fixed buffer, so it cannot grow. A source yielding more than
        // Length bytes makes Write throw NotSupportedException.
        byte[] buffer = new byte[(int)srcStream.Length];
        using (MemoryStream dstStream = new MemoryStream(buffer))
        {
            srcStream.Position = 0L;
            StreamUtils.CopyStream(srcStream, (Stream)dstStream);
            return buffer;
        }
    }

    public static void CopyFileTo(string path, Stream destination)
    {
        using (Stream stream = (Stream)File.OpenRead(path))
        {
            StreamUtils.CopyStream(stream, destination);
        }
    }

    public static byte[] ReadFileBytes(string path)
    {
        byte[] numArray;
        using (Stream stream = (Stream)File.OpenRead(path))
        {
            numArray = StreamUtils.ReadAllBytes(stream);
        }
        return numArray;
    }

    public static bool CanRead(BinaryReader reader, int count)
    {
        long num1 = (long)count;
        // True when at least count bytes remain after the current position.
        return num1 <= reader.BaseStream.Length - reader.BaseStream.Position;
    }

    public static void DisposeStream(MemoryStream stream)
    {
        stream.Dispose();
    }

    public static void WriteAscii(string text, Stream stream)
    {
        string str = text;
        int index = 0;
        while (index < str.Length)
        {
            char ch = str[index];
            // Each character is cut to its low byte, so only characters below 256 survive
            // unchanged.
            stream.WriteByte((byte)ch);
            ++index;
        }
    }

    public static void WriteUInt32(uint value, Stream stream)
    {
        // Written little-endian: 0x01020304 becomes 04 03 02 01.
        for (int index = 0; index < 4; ++index)
        {
            stream.WriteByte((byte)value);
            value >>= 8;
        }
    }
}
