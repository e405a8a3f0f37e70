/*
 * Splits a stream into marker segments (0xFF, 226, a two-byte length, a body) of at most 65515
 * data bytes each, and gathers such segments' data back into one buffer. WriteIccChunks gives each
 * segment a 12-byte header, a 1-based sequence number and the segment count. ReadIccChunk reads
 * one segment, keeps it only if its header starts with "ICC_PROFILE", and appends the bytes after
 * the two counters to the buffer, so one call per segment rebuilds the data.
 */
using System;
using System.IO;
using System.Text;
using ZenviNor.CadExceptions;

internal sealed class IccProfileChunker
{
    private readonly MemoryStream buffer;

    public IccProfileChunker() => this.buffer = new MemoryStream();

    public MemoryStream GetBuffer() => this.buffer;

    public static void WriteIccChunks(Stream source, Stream destination)
    {
        source.Seek(0L, SeekOrigin.Begin);
        // For example, a 140000-byte source needs 3 segments of 65515, 65515 and 8970 bytes.
        long num = IntMath2.CeilDivide((int) source.Length, 65515);
        for (int index = 1; (long) index <= num; ++index)
        {
            destination.WriteByte(byte.MaxValue);
            destination.WriteByte(226);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                byte[] chunk = new byte[65515];
                int length = source.Read(chunk, 0, chunk.Length);
                byte[] numArray = new byte[12]
                {
                    (byte) 73,
                    (byte) 67,
                    (byte) 67,
                    (byte) 95,
                    (byte) 80,
                    (byte) 82,
                    (byte) 79,
                    (byte) 70,
                    (byte) 73,
                    (byte) 76,
                    (byte) 69,
                    (byte) 0
                };
                memoryStream.Write(numArray, 0, numArray.Length);
                memoryStream.WriteByte((byte) index);
                memoryStream.WriteByte((byte) num);
                memoryStream.Write(chunk, 0, length);
                // The length counts its own two bytes: a single 100-byte segment has a body of 12
                // + 1 + 1 + 100 = 114 bytes and a length of 116, written high byte first.
                int num1 = (int) memoryStream.Length + 2;
                destination.WriteByte((byte) (num1 >> 8));
                destination.WriteByte((byte) num1);
                destination.Write(memoryStream.ToArray(), 0, (int) memoryStream.Length);
            }
        }
    }

    public void ReadIccChunk(JpegSegmentReader reader)
    {
        int count;
        reader.ReadWord(out count);
        // The stored length includes its own two bytes.
        count -= 2;
        int remaining = count;
        MemoryStream memoryStream1 = new MemoryStream();
        while (remaining > 0)
        {
            byte[] numArray = new byte[count];
            if (!reader.EnsureBuffered())
                throw new FrameworkException("Stream is not available to read for reading data in format data.", (Exception) new ImageLoadException("Stream is not available... (1)"));
            int read = reader.Read(numArray, 0, remaining);
            memoryStream1.Write(numArray, 0, read);
            remaining -= read;
        }
        memoryStream1.Seek(0L, SeekOrigin.Begin);
        byte[] header = new byte[12];
        memoryStream1.Read(header, 0, header.Length);
        // A segment with another header is consumed but not kept.
        if (!Encoding.ASCII.GetString(header, 0, header.Length).StartsWith("ICC_PROFILE"))
            return;
        // The sequence number and count are skipped without any check, so pieces are joined in the
        // order of the calls.
        memoryStream1.ReadByte();
        memoryStream1.ReadByte();
        this.buffer.Write(memoryStream1.GetBuffer(), (int) memoryStream1.Position, (int) (memoryStream1.Length - memoryStream1.Position));
    }
}
