/*
 * Parses a packed binary table and re-emits it in a fixed-width layout. Transform reads the
 * counts, the header bytes and the codes with a ByteReader. For each subtable it then reads two
 * scale values and decodes the entries through a BitReader2 over the same array, rebuilding each
 * coefficient from a running index plus signed unary adjustments. If the final check on reader.d()
 * against the input length passes, Write checks the version and serialises everything into one
 * presized buffer.
 */
using System;
internal sealed class BinaryTableCodec
{
    public static byte[] Transform(byte[] data)
    {
        ByteReader reader = new ByteReader(data);
        ushort version = reader.iem();
        ushort subtableCount = reader.iem();
        ushort headerCount = reader.iem();
        // Header is a struct, so the array starts with zeroed elements and the loop below sets
        // their fields in place.
        BinaryTableCodec.Header[] headers = new BinaryTableCodec.Header[headerCount];
        for (int i = 0; i < headerCount; i++)
        {
            headers[i].Kind = reader.ieo();
            headers[i].Group = reader.ieo();
            headers[i].Code = reader.ieo();
            headers[i].Tag = reader.ieo();
        }
        ushort[] codes = new ushort[headerCount];
        for (int i = 0; i < headerCount; i++)
        {
            codes[i] = reader.iem();
        }
        BinaryTableCodec.SubtableRecord[] subtables = new BinaryTableCodec.SubtableRecord[subtableCount];
        BitReader2 bits = new BitReader2(data, true);
        for (int s = 0; s < subtableCount; s++)
        {
            // The record goes into the array before its fields are set; this works because
            // SubtableRecord is a class, so the array and the local share one reference.
            BinaryTableCodec.SubtableRecord subtable = new BinaryTableCodec.SubtableRecord();
            subtable.EntryCount = reader.iem();
            subtables[s] = subtable;
            short scaleX = reader.ien();
            short scaleY = reader.ien();
            bits.d(reader.d());
            subtable.Coefficients = new BinaryTableCodec.Coefficient[subtable.EntryCount];
            // Indices are delta-coded: each index is its step added to one past the previous
            // index, and the first entry is measured from 8.
            int nextIndex = 8;
            for (int e = 0; e < subtable.EntryCount; e++)
            {
                sbyte indexStep = BinaryTableCodec.ReadSignedUnary(bits);
                sbyte offsetAdjust = BinaryTableCodec.ReadSignedUnary(bits);
                sbyte deltaAdjust = BinaryTableCodec.ReadSignedUnary(bits);
                int index = indexStep + nextIndex;
                // Example: index 8 with scaleX 256 gives (2048 + 1024) / 2048 = 1.5, truncated to
                // 1; the same numbers on the next line give -1.5, truncated toward zero to -1; the
                // unary adjustments are added afterwards.
                int offset = (int)(((double)index * (double)scaleX + 1024.0) / 2048.0);
                int delta = (int)(-((double)index * (double)scaleY + 1024.0) / 2048.0);
                subtable.Coefficients[e].Index = (ushort)index;
                subtable.Coefficients[e].Offset = (short)(offset + (int)offsetAdjust);
                subtable.Coefficients[e].Delta = (short)(delta + (int)deltaAdjust);
                if (e == 0)
                {
                    // The (byte) casts keep only the low 8 bits, so StartIndex and EndIndex wrap
                    // for indices above 255 while Index keeps the full ushort.
                    subtable.StartIndex = (byte)index;
                }
                subtable.EndIndex = (byte)index;
                nextIndex = index + 1;
            }
            reader.d(bits.d());
        }
        if (reader.d() != data.Length)
        {
            throw new InvalidOperationException("Not all bytes were read!");
        }
        return BinaryTableCodec.Write(version, headers, codes, subtables);
    }

    private static byte[] Write(ushort version, BinaryTableCodec.Header[] headers, ushort[] codes, BinaryTableCodec.SubtableRecord[] subtables)
    {
        if (version != 0 && version != 1)
        {
            throw new ArgumentException("Version is not supported.");
        }
        // 6 bytes for the three ushort counts, 4 per header (four bytes), 2 per code, 4 per
        // subtable (ushort count plus two index bytes) and 6 per coefficient (ushort plus two
        // shorts).
        int size = 6 + 4 * headers.Length + 2 * codes.Length + 4 * subtables.Length;
        for (int i = 0; i < subtables.Length; i++)
        {
            size += subtables[i].Coefficients.Length * 6;
        }
        byte[] buffer = new byte[size];
        ByteWriter2 writer = new ByteWriter2(buffer);
        writer.d(version);
        writer.d((ushort)subtables.Length);
        writer.d((ushort)headers.Length);
        for (int i = 0; i < headers.Length; i++)
        {
            BinaryTableCodec.Header header = headers[i];
            writer.d(header.Kind);
            writer.d(header.Group);
            writer.d(header.Code);
            writer.d(header.Tag);
        }
        for (int j = 0; j < codes.Length; j++)
        {
            writer.d(codes[j]);
        }
        for (int k = 0; k < subtables.Length; k++)
        {
            BinaryTableCodec.SubtableRecord subtable = subtables[k];
            writer.d(subtable.EntryCount);
            writer.d(subtable.StartIndex);
            writer.d(subtable.EndIndex);
            for (int l = 0; l < subtable.Coefficients.Length; l++)
            {
                BinaryTableCodec.Coefficient coefficient = subtable.Coefficients[l];
                writer.d(coefficient.Index);
                writer.d(coefficient.Offset);
                writer.d(coefficient.Delta);
            }
        }
        return buffer;
    }

    private static sbyte ReadSignedUnary(BitReader2 bits)
    {
        sbyte b = 0;
        // Consecutive true results give the magnitude; only a non-zero magnitude reads a sign, and
        // a false sign negates it. Example: true, true, false, false yields -2; a single false
        // yields 0 with no sign read.
        while (bits.moi())
        {
            b += 1;
        }
        if (b != 0 && !bits.moi())
        {
            b *= -1;
        }
        return b;
    }

    private sealed class SubtableRecord
    {
        public ushort EntryCount;

        public byte StartIndex;

        public byte EndIndex;

        public BinaryTableCodec.Coefficient[] Coefficients;
    }

    private struct Coefficient
    {
        public ushort Index;

        public short Offset;

        public short Delta;
    }

    private struct Header
    {
        public byte Kind;

        public byte Group;

        public byte Code;

        public byte Tag;
    }
}
