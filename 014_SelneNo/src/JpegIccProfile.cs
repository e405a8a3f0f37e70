/*
 * Writes a byte stream as a series of 0xFF 0xE2 marker segments, and collects the payload of such
 * segments when reading. WriteIccChunks rewinds the source and slices it into parts of at most
 * 65515 bytes. ReadIccChunk appends each matching segment's data to the shared data stream in
 * arrival order.
 */
using System;
using System.IO;
using System.Text;
using SelneNo.CoreExceptions;

internal sealed class JpegIccProfile
{
    private readonly MemoryStream data;

    public JpegIccProfile()
    {
        this.data = new MemoryStream();
    }

    public MemoryStream GetData()
    {
        return this.data;
    }

    public static void WriteIccChunks(Stream source, Stream destination)
    {
        source.Seek(0L, SeekOrigin.Begin);
        // 65515 data bytes plus the 14-byte header and the 2-byte length field come to at most
        // 65531, which fits the 16-bit segment length.
        long chunkCount = MathHelper.DivideRoundUp((int)source.Length, 65515);
        for (int i = 1; i <= chunkCount; i++)
        {
            destination.WriteByte(0xFF);
            destination.WriteByte(0xE2);
            using (MemoryStream chunk = new MemoryStream())
            {
                byte[] buffer = new byte[65515];
                int read = source.Read(buffer, 0, buffer.Length);
                byte[] signature = new byte[] { 73, 67, 67, 95, 80, 82, 79, 70, 73, 76, 69, 0 };
                chunk.Write(signature, 0, signature.Length);
                // Each part carries its 1-based number and the total part count after the 12-byte
                // signature.
                chunk.WriteByte((byte)i);
                chunk.WriteByte((byte)chunkCount);
                chunk.Write(buffer, 0, read);
                int length = (int)chunk.Length + 2;
                destination.WriteByte((byte)(length >> 8));
                destination.WriteByte((byte)length);
                destination.Write(chunk.ToArray(), 0, (int)chunk.Length);
            }
        }
    }

    public void ReadIccChunk(JpegStreamReader reader)
    {
        int length;
        reader.TryReadMarkerWord(out length);
        // The marker length includes its own two bytes.
        length -= 2;
        int remaining = length;
        MemoryStream segment = new MemoryStream();
        while (remaining > 0)
        {
            byte[] buffer = new byte[length];
            if (!reader.HasMoreData())
            {
                throw new FrameworkException(StringTable.GetString(1522711210), new ImageLoadException(StringTable.GetString(1522711181)));
            }

            int read = reader.ReadBytes(buffer, 0, remaining);
            segment.Write(buffer, 0, read);
            remaining -= read;
        }

        segment.Seek(0L, SeekOrigin.Begin);
        byte[] signature = new byte[12];
        segment.Read(signature, 0, signature.Length);
        if (Encoding.ASCII.GetString(signature, 0, signature.Length).StartsWith(StringTable.GetString(1522709868)))
        {
            segment.ReadByte();
            segment.ReadByte();
            this.data.Write(segment.GetBuffer(), (int)segment.Position, (int)(segment.Length - segment.Position));
        }
    }
}
