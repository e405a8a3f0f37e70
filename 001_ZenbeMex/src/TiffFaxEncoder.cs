/*
 * Wraps raw CCITT fax data in a minimal big-endian TIFF in memory and decodes it to a byte buffer.
 * BuildTiff writes the 8-byte header, an IFD of eight tags from the Write* helpers and a zero
 * next-IFD offset. It then patches StripOffsets to where the copied input begins. ConvertToImage
 * decodes that stream row by row with myb and inverts the bytes unless whiteIsZero is set. Width,
 * rows, compression choice and options come from the instance fields.
 */
using ZenbeMex.Drawing.Ole;
using System;
using System.IO;

internal sealed partial class TiffFaxEncoder : vqm
{
    private bool whiteIsZero;
    private long rowCount;
    private long width;
    private int encodingMode;
    private bool byteAligned;
    private long stripOffsetPosition;

    internal TiffFaxEncoder(StreamIndexReader reader) : base(TypeCode2.Wmf, reader)
    {
        // Width defaults to 0x6c0 (1728) columns and is written as ImageWidth.
        this.width = 0x6c0L;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsPassthrough()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override AttributeCollection ahat()
    {
        return null;
    }

    internal override EmptyBase ConvertToImage(Stream input)
    {
        using (MemoryStream stream = this.BuildTiff(input))
        {
            using (myb bitmap = myb.cxzf(StringTable.cgza(1246905613), StringTable.cgza(1247024161), stream, new xhi()))
            {
                int rowLength = bitmap.cyai();
                int height = bitmap.cyal();
                int offset = 0;
                // The buffer holds height × rowLength bytes; for example, 100 rows of 216 bytes
                // need 21600.
                int count = height * rowLength;
                byte[] buffer = new byte[count];
                for (int row = 0; row < height; row++)
                {
                    // A -1 from a row read ends decoding early: the buffer is returned at once,
                    // skipping the inversion below.
                    if (bitmap.cxzh(row, buffer, offset, rowLength) == -1)
                    {
                        ((ElementSpan<byte>) buffer).eneu(0);
                        return new CharReader(new MemoryStream(buffer), null);
                    }
                    offset += rowLength;
                }
                // When whiteIsZero is false, every byte is inverted with ~; for example, 0x0F
                // becomes 0xF0.
                if (!this.whiteIsZero)
                {
                    for (int index = 0; index < count; index++)
                    {
                        buffer[index] = (byte) ~buffer[index];
                    }
                }
                return new CharReader(new MemoryStream(buffer), null);
            }
        }
    }

    internal override void WriteTiff(AttributeCollection attributes)
    {
        this.cuqa(attributes);
        this.cuqe(attributes);
        this.cuqd(attributes);
        this.cuqc(attributes);
        this.cuqb(attributes);
    }

    private static bool IsGroup4(int mode)
    {
        // Negative modes select Group 4 (T.6); zero and positive modes select T.4.
        return (mode < 0);
    }

    private MemoryStream BuildTiff(Stream input)
    {
        MemoryStream output = new MemoryStream();
        this.WriteHeader(output);
        // IFD entry count; it must equal the eight 12-byte tag entries written below.
        this.WriteUInt16(output, 8);
        this.WriteImageWidth(output);
        this.WriteImageLength(output);
        this.WriteCompression(output);
        this.WritePhotometric(output);
        this.WriteStripOffsets(output);
        this.WriteRowsPerStrip(output);
        this.WriteStripByteCounts(output, input.Length);
        if (!IsGroup4(this.encodingMode))
        {
            this.WriteT4Options(output);
        }
        else
        {
            this.WriteT6Options(output);
        }
        // A zero next-IFD offset ends the directory, so data starts at 8 + 2 + 8 × 12 + 4 = 110.
        this.WriteUInt32(output, (byte) 0);
        // Must run after all IFD bytes and before the copy, so that the patched offset is the data
        // start.
        this.PatchStripOffsets(output);
        // Input is rewound before copying and its Length was used above, so it must be seekable.
        input.Position = 0L;
        input.CopyTo(output);
        output.Position = 0L;
        return output;
    }

    private void WriteHeader(MemoryStream output)
    {
        // 'MM' marks big-endian order; it is followed by 42 and IFD offset 8, right after this
        // header.
        output.WriteByte(0x4d);
        output.WriteByte(0x4d);
        this.WriteUInt16(output, 0x2a);
        this.WriteUInt32(output, (byte) 8);
    }

    private void WriteImageWidth(MemoryStream output)
    {
        // Each entry is tag, type, count, value; here tag 256, type 4 (LONG), count 1.
        output.WriteByte(1);
        output.WriteByte(0);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        this.WriteUInt32(output, this.width);
    }

    private void WriteImageLength(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(1);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        this.WriteUInt32(output, this.rowCount);
    }

    private void WriteCompression(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(3);
        this.WriteUInt16(output, 3);
        this.WriteUInt32(output, (byte) 1);
        // Compression 4 (T.6) for Group 4, else 3 (T.4); the trailing zero pads the SHORT value to
        // four bytes.
        if (IsGroup4(this.encodingMode))
        {
            this.WriteUInt16(output, 4);
        }
        else
        {
            this.WriteUInt16(output, 3);
        }
        this.WriteUInt16(output, 0);
    }

    private void WriteT4Options(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(0x24);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        // Bit 0 is set for any nonzero mode and bit 2 when byteAligned; for example, mode 1 with
        // byteAligned gives 5.
        this.WriteUInt32(output, (long) ((this.encodingMode != 0 ? 1 : 0) | (this.byteAligned ? 4 : 0)));
    }

    private void WriteT6Options(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(0x25);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        this.WriteUInt32(output, 0L);
    }

    private void WritePhotometric(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(6);
        this.WriteUInt16(output, 3);
        this.WriteUInt32(output, (byte) 1);
        // Photometric value 0 when whiteIsZero, else 1.
        this.WriteUInt16(output, (byte) (this.whiteIsZero ? 0 : 1));
        this.WriteUInt16(output, 0);
    }

    private void WriteStripOffsets(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(0x11);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        // Remembers the value slot so PatchStripOffsets can rewrite it once the data start is
        // known.
        this.stripOffsetPosition = output.Position;
        this.WriteUInt32(output, 0L);
    }

    private void PatchStripOffsets(MemoryStream output)
    {
        long position = output.Position;
        output.Position = this.stripOffsetPosition;
        this.WriteUInt32(output, position);
        output.Position = position;
    }

    private void WriteRowsPerStrip(MemoryStream output)
    {
        output.WriteByte(1);
        output.WriteByte(0x16);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        this.WriteUInt32(output, this.rowCount);
    }

    private void WriteStripByteCounts(MemoryStream output, long length)
    {
        output.WriteByte(1);
        output.WriteByte(0x17);
        this.WriteUInt16(output, 4);
        this.WriteUInt32(output, (byte) 1);
        this.WriteUInt32(output, length);
    }

    /// <summary>
    /// Writes the low 32 bits big-endian; for example, 110 gives 00 00 00 6E.
    /// </summary>
    private void WriteUInt32(MemoryStream output, long value)
    {
        output.WriteByte((byte) ((value & 0xff000000L) >> 0x18));
        output.WriteByte((byte) ((value & 0xff0000L) >> 0x10));
        output.WriteByte((byte) ((value & 0xff00L) >> 8));
        output.WriteByte((byte) (value & 0xffL));
    }

    private void WriteUInt16(MemoryStream output, byte value)
    {
        output.WriteByte((byte) 0);
        output.WriteByte(value);
    }

    /// <summary>
    /// Arguments cast to byte resolve to this overload, which writes three zero bytes and then the
    /// value; long arguments use the overload above.
    /// </summary>
    private void WriteUInt32(MemoryStream output, byte value)
    {
        output.WriteByte((byte) 0);
        output.WriteByte((byte) 0);
        output.WriteByte((byte) 0);
        output.WriteByte(value);
    }
}
