/*
 * Reads a big-endian shape table with a bit-packed glyph section and writes it back in a flat,
 * fixed-width layout. ReencodeShapeFile reads the header counts, the four-byte entries and the
 * offsets, then decodes each glyph's commands from a bit stream that shares its byte position with
 * the reader. ReadSignedUnary supplies every bit-packed number. WritePayload sizes the output
 * exactly from the decoded arrays and writes them in the same order.
 */
using System;

internal sealed class ChunkPayloadCodec
{
    public static byte[] ReencodeShapeFile(byte[] a)
    {
        BigEndianReader2 reader = new BigEndianReader2(a);
        ushort version = reader.ReadUInt16();
        ushort glyphCount = reader.ReadUInt16();
        ushort entryCount = reader.ReadUInt16();
        ChunkPayloadCodec.ShapeTableEntry[] entries = new ChunkPayloadCodec.ShapeTableEntry[(int)entryCount];
        for (int i = 0; i < (int)entryCount; i++)
        {
            entries[i] = default(ChunkPayloadCodec.ShapeTableEntry);
            entries[i].Flags = reader.ReadByte();
            entries[i].Kind = reader.ReadByte();
            entries[i].Style = reader.ReadByte();
            entries[i].Extent = reader.ReadByte();
        }
        ushort[] offsets = new ushort[(int)entryCount];
        for (int j = 0; j < (int)entryCount; j++)
        {
            offsets[j] = reader.ReadUInt16();
        }
        ChunkPayloadCodec.Glyph[] glyphs = new ChunkPayloadCodec.Glyph[(int)glyphCount];
        // The bit reader walks the same buffer: it is placed at the reader's offset before each
        // glyph, and the reader is moved past the consumed bits afterwards, so the two cursors
        // hand off to each other.
        BitReader2 bits = new BitReader2(a, true);
        for (int k = 0; k < (int)glyphCount; k++)
        {
            ChunkPayloadCodec.Glyph glyph = new ChunkPayloadCodec.Glyph();
            glyph.GlyphCode = reader.ReadUInt16();
            // Glyph is a class, so storing it before its fields are filled still leaves the array
            // holding the finished glyph.
            glyphs[k] = glyph;
            short scaleX = reader.ReadInt16();
            short scaleY = reader.ReadInt16();
            bits.SetPosition(reader.GetPosition());
            // GlyphCode doubles as the number of commands to decode for this glyph.
            glyph.Commands = new ChunkPayloadCodec.ShapeCommand[(int)glyph.GlyphCode];
            // Codes are delta-coded: each is the previous code plus one plus its decoded delta,
            // starting from 8, so deltas 0,0,2 give codes 8,9,12.
            int nextCode = 8;
            for (int l = 0; l < (int)glyph.GlyphCode; l++)
            {
                sbyte codeDelta = ChunkPayloadCodec.ReadSignedUnary(bits);
                sbyte offsetX = ChunkPayloadCodec.ReadSignedUnary(bits);
                sbyte offsetY = ChunkPayloadCodec.ReadSignedUnary(bits);
                int code = (int)codeDelta + nextCode;
                // Scales are fixed point over 2048 with a 1024 bias before truncation: code 8 and
                // scaleX 512 give (4096+1024)/2048 = 2.5, so 2. Y negates the biased numerator, so
                // scaleY 512 gives -2.5, truncated to -2.
                int x = (int)(((double)code * (double)scaleX + 1024.0) / 2048.0);
                int y = (int)(-((double)code * (double)scaleY + 1024.0) / 2048.0);
                glyph.Commands[l] = default(ChunkPayloadCodec.ShapeCommand);
                glyph.Commands[l].Code = (ushort)code;
                // The decoded offsets are added to the scaled values, and the sums are then
                // narrowed to short.
                glyph.Commands[l].DeltaX = (short)(x + (int)offsetX);
                glyph.Commands[l].DeltaY = (short)(y + (int)offsetY);
                if (l == 0)
                {
                    // Ascent ends up as the first command's code and Descent as the last, both cut
                    // to a byte.
                    glyph.Ascent = (byte)code;
                }
                glyph.Descent = (byte)code;
                nextCode = code + 1;
            }
            reader.SetPosition(bits.GetPosition());
        }
        // The glyph section must end exactly at the end of the buffer; leftover bytes throw
        // InvalidOperationException.
        if (reader.GetPosition() != a.Length)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923714726));
        }
        return ChunkPayloadCodec.WritePayload(version, entries, offsets, glyphs);
    }

    private static byte[] WritePayload(ushort a, ChunkPayloadCodec.ShapeTableEntry[] b, ushort[] c, ChunkPayloadCodec.Glyph[] g)
    {
        // Only versions 0 and 1 are written; any other value throws ArgumentException.
        if (a != 0 && a != 1)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923714813));
        }
        // Exact output size: 6 header bytes, 4 per entry, 2 per offset, 4 per glyph header and 6
        // per command. One entry, one offset and one glyph with two commands give 6+4+2+4+12 = 28.
        int size = 6 + 4 * b.Length + 2 * c.Length + 4 * g.Length;
        for (int i = 0; i < g.Length; i++)
        {
            size += g[i].Commands.Length * 6;
        }
        byte[] array = new byte[size];
        BufferWriter writer = new BufferWriter(array);
        writer.Write(a);
        // Counts go out as glyphs then entries, the same order in which ReencodeShapeFile reads
        // them.
        writer.Write((ushort)g.Length);
        writer.Write((ushort)b.Length);
        for (int j = 0; j < b.Length; j++)
        {
            ChunkPayloadCodec.ShapeTableEntry entry = b[j];
            writer.Write(entry.Flags);
            writer.Write(entry.Kind);
            writer.Write(entry.Style);
            writer.Write(entry.Extent);
        }
        for (int k = 0; k < c.Length; k++)
        {
            writer.Write(c[k]);
        }
        for (int l = 0; l < g.Length; l++)
        {
            ChunkPayloadCodec.Glyph glyph = g[l];
            writer.Write(glyph.GlyphCode);
            writer.Write(glyph.Ascent);
            writer.Write(glyph.Descent);
            for (int m = 0; m < glyph.Commands.Length; m++)
            {
                ChunkPayloadCodec.ShapeCommand command = glyph.Commands[m];
                writer.Write(command.Code);
                writer.Write(command.DeltaX);
                writer.Write(command.DeltaY);
            }
        }
        return array;
    }

    private static sbyte ReadSignedUnary(BitReader2 a)
    {
        sbyte b;
        // Counts leading 1 bits up to a 0 as the magnitude; a nonzero magnitude is followed by one
        // sign bit, where 0 means negative. Bits 1,1,0,0 give -2, bits 1,0,1 give 1, and a lone 0
        // gives 0 with no sign bit read.
        for (b = 0; a.ReadBit(); b += 1)
        {
        }
        if (b != 0 && !a.ReadBit())
        {
            b *= -1;
        }
        return b;
    }

    private struct ShapeTableEntry
    {
        public byte Flags;
        public byte Kind;
        public byte Style;
        public byte Extent;
    }

    private struct ShapeCommand
    {
        public ushort Code;
        public short DeltaX;
        public short DeltaY;
    }

    private sealed class Glyph
    {
        /// <summary>
        /// Read as the glyph's command count and written back as its first field.
        /// </summary>
        public ushort GlyphCode;
        public byte Ascent;
        public byte Descent;
        public ChunkPayloadCodec.ShapeCommand[] Commands;
    }
}
