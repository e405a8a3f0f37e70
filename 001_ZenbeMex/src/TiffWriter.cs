/*
 * Decodes a raw CCITT fax stream by wrapping it in a minimal big-endian TIFF in memory and reading
 * that TIFF back row by row through ByteSink2. BuildTiff writes the header, a directory of eight
 * entries and then the raw data as a single strip. The strip offset starts as a placeholder and is
 * patched once the data position is known. whiteIsZero, height, kParameter and encodedByteAlign
 * are read while the directory is written.
 */
using System.IO;

internal sealed partial class TiffWriter : DecoderBase3
{
    private bool whiteIsZero;
    private long height;
    private int kParameter;
    private bool encodedByteAlign;
    private long stripOffsetPosition;
    private long width = 1728;

    internal TiffWriter(DocumentLoader loader)
      : base(EntryKind.Ccitt, loader)
    {
    }

    internal override bool adne() => false;

    internal override NamedItemCollection adnf() => null;

    internal override BitmapSourceBase adne(Stream source)
    {
        // The TIFF stream and the reader are disposed on every return, including the early one.
        using (MemoryStream tiffStream = this.BuildTiff(source))
        {
            using (ByteSink2 reader = ByteSink2.ybq(StringTable2.Lookup(-2077007292), StringTable2.Lookup(-2076887506), (object)tiffStream, new ekw()))
            {
                int bytesPerRow = reader.yct();
                int rows = reader.ycw();
                int offset = 0;
                int length = rows * bytesPerRow;
                byte[] pixels = new byte[length];
                for (int row = 0; row < rows; ++row)
                {
                    // A -1 from ybs stops reading. The buffer goes through bhxj(0) and is returned
                    // at once, without the inversion below.
                    if (reader.ybs(row, pixels, offset, bytesPerRow) == -1)
                    {
                        ((SpanView<byte>)pixels).bhxj((byte)0);
                        return new ByteReader3(new MemoryStream(pixels), null);
                    }
                    offset += bytesPerRow;
                }
                // When whiteIsZero is false (photometric 1 was written), every byte is
                // complemented; for example, 0x0F becomes 0xF0.
                if (!this.whiteIsZero)
                {
                    for (int index = 0; index < length; ++index)
                        pixels[index] = (byte)~pixels[index];
                }
                return new ByteReader3(new MemoryStream(pixels), null);
            }
        }
    }

    internal override void adne(NamedItemCollection parameters)
    {
        this.adng(parameters);
        this.adnk(parameters);
        this.adnj(parameters);
        this.adni(parameters);
        this.adnh(parameters);
    }

    /// <summary>
    /// A negative k selects Group 4. Zero or a positive k selects Group 3.
    /// </summary>
    private static bool IsGroup4(int k) => k < 0;

    private MemoryStream BuildTiff(Stream source)
    {
        MemoryStream memoryStream = new MemoryStream();
        this.WriteHeader(memoryStream);
        // Directory entry count: exactly eight entries follow, because one options entry is always
        // written.
        this.WriteShort(memoryStream, (byte)8);
        this.WriteImageWidth(memoryStream);
        this.WriteImageLength(memoryStream);
        this.WriteCompression(memoryStream);
        this.WritePhotometric(memoryStream);
        this.WriteStripOffsets(memoryStream);
        this.WriteRowsPerStrip(memoryStream);
        this.WriteStripByteCounts(memoryStream, source.Length);
        if (!TiffWriter.IsGroup4(this.kParameter))
            this.WriteT4Options(memoryStream);
        else
            this.WriteT6Options(memoryStream);
        // Four zero bytes end the directory with no next one. The data therefore starts at 8 + 2 +
        // 8 × 12 + 4 = 110, the value patched into StripOffsets.
        this.WriteLong(memoryStream, (byte)0);
        this.PatchStripOffsets(memoryStream);
        // The source is rewound and copied in full. The result is then rewound for the reader.
        source.Position = 0L;
        source.CopyTo((Stream)memoryStream);
        memoryStream.Position = 0L;
        return memoryStream;
    }

    private void WriteHeader(MemoryStream stream)
    {
        // "MM" selects big-endian order, followed by the magic number 42 and the directory offset
        // 8.
        stream.WriteByte((byte)77);
        stream.WriteByte((byte)77);
        this.WriteShort(stream, (byte)42);
        this.WriteLong(stream, (byte)8);
    }

    private void WriteImageWidth(MemoryStream stream)
    {
        // Each entry is 12 bytes: tag (here 256, ImageWidth), type (4 = LONG), count and value.
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)0);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        this.WriteLong(stream, this.width);
    }

    private void WriteImageLength(MemoryStream stream)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)1);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        this.WriteLong(stream, this.height);
    }

    private void WriteCompression(MemoryStream stream)
    {
        // Tag 259, Compression, of type SHORT: 4 for Group 4 and 3 for Group 3. The value is
        // padded with two zero bytes.
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)3);
        this.WriteShort(stream, (byte)3);
        this.WriteLong(stream, (byte)1);
        if (TiffWriter.IsGroup4(this.kParameter))
            this.WriteShort(stream, (byte)4);
        else
            this.WriteShort(stream, (byte)3);
        this.WriteShort(stream, (byte)0);
    }

    private void WriteT4Options(MemoryStream stream)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)36);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        // T4Options: bit 0 is set when k is nonzero and bit 2 when encodedByteAlign is true. For
        // example, k = 1 with byte alignment writes 5.
        this.WriteLong(stream, (long)((this.kParameter != 0 ? 1 : 0) | (this.encodedByteAlign ? 4 : 0)));
    }

    private void WriteT6Options(MemoryStream stream)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)37);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        this.WriteLong(stream, 0L);
    }

    private void WritePhotometric(MemoryStream stream)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)6);
        this.WriteShort(stream, (byte)3);
        this.WriteLong(stream, (byte)1);
        // Photometric value: 0 when whiteIsZero is true, otherwise 1.
        this.WriteShort(stream, (byte)(!this.whiteIsZero ? 1 : 0));
        this.WriteShort(stream, (byte)0);
    }

    private void WriteStripOffsets(MemoryStream stream)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)17);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        // Remembers where the placeholder offset sits so PatchStripOffsets can overwrite it.
        this.stripOffsetPosition = stream.Position;
        this.WriteLong(stream, 0L);
    }

    private void PatchStripOffsets(MemoryStream stream)
    {
        long dataPosition = stream.Position;
        // Writes the current position at the placeholder, then returns so writing resumes after
        // the data start.
        stream.Position = this.stripOffsetPosition;
        this.WriteLong(stream, dataPosition);
        stream.Position = dataPosition;
    }

    private void WriteRowsPerStrip(MemoryStream stream)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)22);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        // Rows per strip equals height, so the one strip holds every row.
        this.WriteLong(stream, this.height);
    }

    private void WriteStripByteCounts(MemoryStream stream, long byteCount)
    {
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)23);
        this.WriteShort(stream, (byte)4);
        this.WriteLong(stream, (byte)1);
        this.WriteLong(stream, byteCount);
    }

    private void WriteLong(MemoryStream stream, long value)
    {
        // Writes big-endian, keeping the low 32 bits only. For example, 2200 becomes 0, 0, 8, 152.
        stream.WriteByte((byte)((4278190080L & value) >> 24));
        stream.WriteByte((byte)((16711680L & value) >> 16));
        stream.WriteByte((byte)((65280L & value) >> 8));
        stream.WriteByte((byte)(255L & value));
    }

    private void WriteShort(MemoryStream stream, byte value)
    {
        stream.WriteByte((byte)0);
        stream.WriteByte(value);
    }

    private void WriteLong(MemoryStream stream, byte value)
    {
        stream.WriteByte((byte)0);
        stream.WriteByte((byte)0);
        stream.WriteByte((byte)0);
        stream.WriteByte(value);
    }
}
