/*
 * Expands a packed big-endian hint table. Rewrite parses a header, four-byte entries, offsets, and
 * groups whose points are bit-packed. Write then emits the same header, entries and offsets,
 * spelling out each point in six bytes. A BigEndianReader4 and a BitReader walk the same array and
 * hand the position to each other at every group's packed points. The input must be consumed
 * exactly, and only versions 0 and 1 are written.
 */
using System;
using System.Linq;
using System.Text;

///  <summary>
/// Rewrites a packed hint table into its expanded binary form.
///  </summary>
internal sealed class HintTableRewriter
{
    private sealed class HintGroup
    {
        public ushort Count;
        public byte FirstValue;
        public byte LastValue;
        public HintPoint[] Points;
    }

    private struct HintPoint
    {
        public ushort Ordinal;
        public short X;
        public short Y;
    }

    private struct HintEntry
    {
        public byte First;
        public byte Second;
        public byte Third;
        public byte Fourth;
    }

    public HintTableRewriter()
    {
    }

    ///  <summary>
    /// Rewrites the packed table.
    ///  </summary>
    ///  <param name="data">The packed table bytes.</param>
    ///  <returns>The expanded table bytes.</returns>
    public static byte[] Rewrite(byte[] data)
    {
        BigEndianReader4 reader = new BigEndianReader4(data);

        ushort version = reader.ReadUInt16();
        ushort groupCount = reader.ReadUInt16();
        ushort entryCount = reader.ReadUInt16();

        HintEntry[] entries = new HintEntry[entryCount];

        for (int i = 0; i < entryCount; i++)
        {
            entries[i] = default(HintEntry);
            entries[i].First = reader.ReadByte();
            entries[i].Second = reader.ReadByte();
            entries[i].Third = reader.ReadByte();
            entries[i].Fourth = reader.ReadByte();
        }

        ushort[] offsets = new ushort[entryCount];

        for (int i = 0; i < entryCount; i++)
        {
            offsets[i] = reader.ReadUInt16();
        }

        HintGroup[] groups = new HintGroup[groupCount];
        BitReader bits = new BitReader(data, true);

        for (int g = 0; g < groupCount; g++)
        {
            HintGroup group = new HintGroup();
            group.Count = reader.ReadUInt16();
            groups[g] = group;

            short scaleX = reader.ReadInt16();
            short scaleY = reader.ReadInt16();

            // The bit reader starts at the byte reader's position; afterwards the byte reader
            // resumes from the bit reader's position, so the next group header follows the packed
            // bits.
            bits.aiqb(reader.GetPosition());

            group.Points = new HintPoint[group.Count];

            // Ordinals are delta-coded from 8, each starting one past the last: deltas 0 and 2
            // give ordinals 8 and 11.
            int previous = 8;

            for (int p = 0; p < group.Count; p++)
            {
                sbyte delta = ReadSigned(bits);
                sbyte dx = ReadSigned(bits);
                sbyte dy = ReadSigned(bits);

                int ordinal = delta + previous;
                // Ordinal times scale, plus 1024, divided by 2048 and truncated toward zero, then
                // shifted by dx and dy; ordinal 8 with scale 256 gives x = 1 and y = -1 before the
                // shift.
                int x = (int)(((double)ordinal * (double)scaleX + 1024d) / 2048d);
                int y = (int)(-((double)ordinal * (double)scaleY + 1024d) / 2048d);

                group.Points[p] = default(HintPoint);
                group.Points[p].Ordinal = (ushort)ordinal;
                group.Points[p].X = (short)(x + dx);
                group.Points[p].Y = (short)(y + dy);

                if (p == 0)
                {
                    group.FirstValue = (byte)ordinal;
                }

                // Only the low byte of the first and last ordinal is kept.
                group.LastValue = (byte)ordinal;

                previous = ordinal + 1;
            }

            reader.SetPosition(bits.aiqa());
        }

        // Bytes left after the last group make the input invalid.
        if (reader.GetPosition() != data.Length)
        {
            throw new InvalidOperationException(StringTable.GetString(1523051496));
        }

        return Write(version, entries, offsets, groups);
    }

    private static byte[] Write(ushort version, HintEntry[] entries, ushort[] offsets, HintGroup[] groups)
    {
        if (version != 0 && version != 1)
        {
            throw new ArgumentException(StringTable.GetString(1523051441));
        }

        // 6 header bytes, 4 per entry, 2 per offset, 4 per group header, 6 per point; 2 entries, 2
        // offsets and one 3-point group need 40 bytes.
        int size = 6 + 4 * entries.Length + 2 * offsets.Length + 4 * groups.Length;

        for (int i = 0; i < groups.Length; i++)
        {
            size += groups[i].Points.Length * 6;
        }

        byte[] buffer = new byte[size];

        BigEndianWriter2 writer = new BigEndianWriter2(buffer);

        writer.WriteUInt16(version);
        writer.WriteUInt16((ushort)groups.Length);
        writer.WriteUInt16((ushort)entries.Length);

        for (int i = 0; i < entries.Length; ++i)
        {
            HintEntry entry = entries[i];

            writer.WriteByte(entry.First);
            writer.WriteByte(entry.Second);
            writer.WriteByte(entry.Third);
            writer.WriteByte(entry.Fourth);
        }

        for (int i = 0; i < offsets.Length; ++i)
        {
            writer.WriteUInt16(offsets[i]);
        }

        for (int g = 0; g < groups.Length; ++g)
        {
            HintGroup group = groups[g];

            // The group header carries the first and last ordinal bytes where the packed form had
            // the two scales.
            writer.WriteUInt16(group.Count);
            writer.WriteByte(group.FirstValue);
            writer.WriteByte(group.LastValue);

            for (int i = 0; i < group.Points.Length; ++i)
            {
                HintPoint point = group.Points[i];

                writer.WriteUInt16(point.Ordinal);
                writer.WriteInt16(point.X);
                writer.WriteInt16(point.Y);
            }
        }

        return buffer;
    }

    /// <summary>
    /// Counts true results from aiqc up to the first false; a nonzero count is followed by a sign
    /// bit where false means negative. Bits 1,1,0,0 give -2, bits 1,1,0,1 give 2, a lone 0 gives 0.
    /// </summary>
    private static sbyte ReadSigned(BitReader bits)
    {
        sbyte value = 0;
        while (bits.aiqc())
        {
            value++;
        }

        if (value != 0 && !bits.aiqc())
        {
            value *= -1;
        }

        return value;
    }
}
