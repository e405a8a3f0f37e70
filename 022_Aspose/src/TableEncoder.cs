/*
 * Re-encodes a glyph table: it reads a big-endian header, hint records and offsets, decodes each
 * glyph's points from a bit stream of unary-coded values, and writes a new buffer in which each
 * glyph keeps its point count but stores first and last point indexes instead of two scale values.
 * The byte reader and the bit reader share one position, handed back and forth per glyph, and all
 * input must be used up or InvalidOperationException is thrown.
 */
using System;

internal sealed class TableEncoder
{
    public TableEncoder()
    {
    }

    public static byte[] Encode(byte[] t2CharString)
    {
        var file = new BigEndianReader5(t2CharString);

        // The header holds three 16-bit values in order: format, glyph count and hint count; the
        // hint count also sets how many offsets follow.
        ushort fontFormat = file.atyd();
        ushort glyphCount = file.atyd();
        ushort hintCount = file.atyd();

        HintRecord[] hints = new HintRecord[hintCount];
        for (int i = 0; i < hintCount; i++)
        {
            hints[i] = default(HintRecord);
            hints[i].First = file.atyf();
            hints[i].Second = file.atyf();
            hints[i].Third = file.atyf();
            hints[i].Fourth = file.atyf();
        }

        ushort[] offsets = new ushort[hintCount];
        for (int i = 0; i < hintCount; i++)
            offsets[i] = file.atyd();

        GlyphEntry[] outCharStrings = new GlyphEntry[glyphCount];

        BitReader3 charStrings = new BitReader3(t2CharString, true);

        for (int i = 0; i < glyphCount; i++)
        {
            GlyphEntry outCharString = new GlyphEntry();
            outCharString.PointCount = file.atyd();
            outCharStrings[i] = outCharString;

            // These two values only scale the point positions below and are not written to the
            // output.
            short language = file.atye();
            short maskLength = file.atye();

            charStrings.Position(file.afrw());

            outCharString.Points = new GlyphPoint[outCharString.PointCount];
            int first_num_points = 8;
            for (int j = 0; j < outCharString.PointCount; j++)
            {
                sbyte mask = ReadFixedPointNumber(charStrings);
                sbyte xnew = ReadFixedPointNumber(charStrings);
                sbyte ynew = ReadFixedPointNumber(charStrings);
                int current_num_points;
                // Each index is the running base plus a signed step, and the base moves to one
                // past it; with steps 0 then 2 the indexes are 8 then 11.
                current_num_points = mask + first_num_points;

                // Adding 1024 before dividing by 2048 rounds the scaled value; with index 8 and a
                // scale of 256, (2048+1024)/2048 is 1.5, which becomes 1.
                int x = (int)(((double)current_num_points * (double)language + 1024) / 2048);
                // The minus sign is applied before dividing, so the same numbers give -1.5, which
                // becomes -1, making y point the other way.
                int y = (int)(-((double)current_num_points * (double)maskLength + 1024) / 2048);

                outCharString.Points[j] = new GlyphPoint();
                outCharString.Points[j].Index = (ushort)(current_num_points);
                outCharString.Points[j].X = (short)(x + xnew);
                outCharString.Points[j].Y = (short)(y + ynew);

                // FirstValue and LastValue keep only the low byte of an index, and both stay 0
                // when a glyph has no points.
                if (j == 0)
                    outCharString.FirstValue = (byte)(current_num_points);

                outCharString.LastValue = (byte)(current_num_points);

                first_num_points = current_num_points + 1;
            }

            file.afrw(charStrings.Position());
        }

        // Trailing or missing bytes both fail here, after every glyph has been read.
        if (file.afrw() != t2CharString.Length) throw new InvalidOperationException();

        return CreateFontDataArrays(fontFormat, hints, offsets, outCharStrings);
    }

    private static byte[] CreateFontDataArrays(ushort fontFormat, HintRecord[] charstringInfosout,
        ushort[] charstringOffsetsout, GlyphEntry[] charstringPathDataout)
    {
        // The format check runs only after all parsing, so a bad format is found last.
        if (fontFormat != 0 && fontFormat != 1)
            throw new ArgumentException(nameof(fontFormat));


        const int fixedHeaderSize = 6;
        // Size is 6 header bytes, 4 per hint, 2 per offset, 4 per glyph and 6 per point; one hint,
        // one offset and one glyph of two points gives 6+4+2+4+12=28.
        int size = fixedHeaderSize
                   + 4 * charstringInfosout.Length
                   + sizeof(ushort) * charstringOffsetsout.Length
                   + 4 * charstringPathDataout.Length;

        for (int i = 0; i < charstringPathDataout.Length; i++)
            size += charstringPathDataout[i].Points.Length * (sizeof(ushort) + sizeof(short) + sizeof(short));

        var buffer = new byte[size];
        var stream = new BigEndianWriter3(buffer);


        stream.WriteUInt16(fontFormat);


        stream.WriteUInt16((ushort)charstringPathDataout.Length);


        stream.WriteUInt16((ushort)charstringInfosout.Length);

        for (int i = 0; i < charstringInfosout.Length; i++)
        {
            var charstringInfo = charstringInfosout[i];
            stream.WriteByte(charstringInfo.First);
            stream.WriteByte(charstringInfo.Second);
            stream.WriteByte(charstringInfo.Third);
            stream.WriteByte(charstringInfo.Fourth);
        }


        for (int i = 0; i < charstringOffsetsout.Length; i++)
            stream.WriteUInt16(charstringOffsetsout[i]);


        for (int i = 0; i < charstringPathDataout.Length; i++)
        {
            var charstringPathData = charstringPathDataout[i];
            stream.WriteUInt16(charstringPathData.PointCount);
            stream.WriteByte(charstringPathData.FirstValue);
            stream.WriteByte(charstringPathData.LastValue);

            for (int k = 0; k < charstringPathData.Points.Length; k++)
            {
                var point = charstringPathData.Points[k];
                stream.WriteUInt16(point.Index);
                stream.WriteInt16(point.X);
                stream.WriteInt16(point.Y);
            }
        }

        return buffer;
    }

    /// <summary>
    /// Counts 1 bits up to the first 0 for the magnitude, then reads one sign bit only if the
    /// magnitude is nonzero, where 0 means negative; bits 1,1,0,0 give -2, bits 1,0,1 give +1 and a
    /// lone 0 gives 0.
    /// </summary>
    private static sbyte ReadFixedPointNumber(BitReader3 charStrings)
    {
        sbyte number = 0;
        while (charStrings.ReadBit())
            number += 1;

        if (number != 0 && charStrings.ReadBit() == false)
            number *= -1;

        return number;
    }

    private sealed class GlyphEntry
    {
        public ushort PointCount;
        public byte FirstValue;
        public byte LastValue;
        public GlyphPoint[] Points;
    }

    private struct GlyphPoint
    {
        public ushort Index;
        public short X;
        public short Y;
    }

    private struct HintRecord
    {
        public byte First;
        public byte Second;
        public byte Third;
        public byte Fourth;
    }
}
