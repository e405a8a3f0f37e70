/*
 * Static helpers over System.IO streams: exact and partial reads, buffered copying, turning
 * streams or files into byte arrays or memory streams, byte-per-char and little-endian writing,
 * and a check of a stream's trailing bytes. Several helpers move Position themselves; ReadBytes
 * and EndsWith restore it before returning, while AlignStream, ReadAllBytes and the read helpers
 * leave it moved.
 */
using System;
using System.IO;
internal static class StreamHelper2
{
    /// <summary>
    /// Seeks to the position that MathUtil.adyf computes from the current position and pos, growing
    /// the stream with SetLength first when it is shorter than that target.
    /// </summary>
    public static void AlignStream(Stream stream, int pos)
    {
        int num = MathUtil.adyf(stream.Position, pos);
        if (stream.Length < num)
        {
            stream.SetLength(num);
        }
        stream.Position = num;
    }

    /// <summary>
    /// Throws EndOfStreamException whose message includes the number of missing bytes: asking for
    /// 10 and receiving 7 reports 3.
    /// </summary>
    public static void ReadExactly(Stream stream, byte[] buffer, int offset, int left)
    {
        int num = StreamHelper2.ReadBlock(stream, buffer, offset, left);
        if (num != left)
        {
            throw new EndOfStreamException(StringTable.cgza(1247145021) + (left - num) + StringTable.cgza(1247144979));
        }
    }

    /// <summary>
    /// Loops because Read may return fewer bytes than requested; a zero-byte read means end of
    /// stream, so the total returned can be less than left.
    /// </summary>
    public static int ReadBlock(Stream stream, byte[] buffer, int offset, int left)
    {
        int i = 0;
        while (i < left)
        {
            int num = stream.Read(buffer, offset + i, left - i);
            i += num;
            if (num == 0)
            {
                break;
            }
        }
        return i;
    }

    /// <summary>
    /// Reads ahead without consuming: count is clamped to the bytes remaining, the bytes are read,
    /// and Position is put back where it started.
    /// </summary>
    public static byte[] ReadBytes(Stream stream, int count)
    {
        long position = stream.Position;
        if (stream.Length - stream.Position < count)
        {
            count = (int)(stream.Length - stream.Position);
        }
        byte[] array = new byte[count];
        StreamHelper2.ReadExactly(stream, array, 0, array.Length);
        stream.Position = position;
        return array;
    }

    /// <summary>
    /// Copies from the source's current position to its end in 64 KiB chunks, stopping when Read
    /// returns zero; neither stream is rewound afterwards.
    /// </summary>
    public static void CopyStream(Stream srcStream, Stream dstStream)
    {
        if (srcStream == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1247142905));
        }
        if (dstStream == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1247142902));
        }
        byte[] buffer = new byte[65536];
        while (true)
        {
            int num = srcStream.Read(buffer, 0, buffer.Length);
            if (num <= 0)
            {
                break;
            }
            dstStream.Write(buffer, 0, num);
        }
    }

    /// <summary>
    /// Returns up to count bytes, fewer if the stream ends first; the buffer is reused for each
    /// chunk and only the bytes actually read are written to the result.
    /// </summary>
    public static byte[] ReadUpTo(Stream srcStream, int count)
    {
        using MemoryStream memoryStream = new MemoryStream();
        byte[] buffer = new byte[count];
        int num = 0;
        while (num < count)
        {
            int num2 = srcStream.Read(buffer, 0, count - num);
            num += num2;
            if (num2 <= 0)
            {
                break;
            }
            memoryStream.Write(buffer, 0, num2);
        }
        return memoryStream.ToArray();
    }

    /// <summary>
    /// A MemoryStream is returned as the same instance with its position untouched; any other
    /// stream is copied from its current position into a new one sized by Length, which is left
    /// positioned at its end after the copy.
    /// </summary>
    public static MemoryStream ToMemoryStream(Stream data)
    {
        if (data is MemoryStream result)
        {
            return result;
        }
        MemoryStream memoryStream = new MemoryStream((int)data.Length);
        StreamHelper2.CopyStream(data, memoryStream);
        return memoryStream;
    }

    /// <summary>
    /// Allocates Length bytes, rewinds the source to 0 and copies into a fixed-size MemoryStream
    /// over that array, so the array itself is filled in place and returned.
    /// </summary>
    public static byte[] ReadAllBytes(Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1247142883));
        }
        byte[] array = new byte[(int)stream.Length];
        using MemoryStream dstStream = new MemoryStream(array);
        stream.Position = 0L;
        StreamHelper2.CopyStream(stream, dstStream);
        return array;
    }

    public static void CopyFileTo(string fileName, Stream data)
    {
        using Stream srcStream = System.IO.File.OpenRead(fileName);
        StreamHelper2.CopyStream(srcStream, data);
    }

    public static byte[] ReadFileBytes(string fileName)
    {
        using Stream stream = System.IO.File.OpenRead(fileName);
        return StreamHelper2.ReadAllBytes(stream);
    }

    /// <summary>
    /// True when at least chunkSize bytes remain: with Length 100 and Position 96, a chunkSize of 4
    /// gives true and 5 gives false.
    /// </summary>
    public static bool HasRemaining(BinaryReader reader, int chunkSize)
    {
        if (chunkSize > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            return false;
        }
        return true;
    }

    public static void ReleaseMemory(MemoryStream stream)
    {
        stream.Dispose();
    }

    /// <summary>
    /// Writes each char as its low byte only, so characters at or above 256 are not preserved.
    /// </summary>
    public static void WriteAscii(string sourceLine, Stream outBinStream)
    {
        string text = sourceLine;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            outBinStream.WriteByte((byte)c);
        }
    }

    /// <summary>
    /// Writes the value little-endian, lowest byte first: 0x01020304 is written as 04 03 02 01.
    /// </summary>
    public static void WriteUInt32(uint xmlVal, Stream offset)
    {
        for (int i = 0; i < 4; i++)
        {
            offset.WriteByte((byte)xmlVal);
            xmlVal >>= 8;
        }
    }

    /// <summary>
    /// Seeks to Length minus the expected length and compares chunk by chunk, using a running index
    /// into expectedBytes across chunks; Position is restored on both outcomes. An empty pattern or
    /// a stream shorter than the pattern returns false.
    /// </summary>
    public static bool EndsWith(Stream stream, byte[] expectedBytes, int bufferSize)
    {
        if (expectedBytes.Length == 0 || stream.Length < expectedBytes.Length)
        {
            return false;
        }
        byte[] array = new byte[System.Math.Min(bufferSize, expectedBytes.Length)];
        long position = stream.Position;
        stream.Position = stream.Length - expectedBytes.Length;
        int num = 0;
        for (int num2 = stream.Read(array, 0, array.Length); num2 > 0; num2 = stream.Read(array, 0, array.Length))
        {
            for (int i = 0; i < num2; i++)
            {
                if (array[i] != expectedBytes[num])
                {
                    stream.Position = position;
                    return false;
                }
                num++;
            }
        }
        stream.Position = position;
        return true;
    }
}
