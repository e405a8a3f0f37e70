/*
 * Parses a block of per-glyph variation records. The block holds a header with a record count, a
 * shared-points flag and a data offset, then one record per glyph, then packed point lists and
 * packed delta runs. Load must run first: it leaves dataStart just past the shared points.
 * ReadGlyph then seeks from dataStart using the data sizes of all earlier records, so every call
 * repositions the shared reader.
 */
using System;

internal sealed class BinaryTable
{
    private BinaryTable()
    {
    }

    public static BinaryTable Load(EndianBinaryReader reader, long tableStart, int axisCount, GlyphTable[] tables)
    {
        BinaryTable table = new BinaryTable();
        table.reader = reader;
        // The top bit of this word flags shared points and the low 12 bits give the record count;
        // for example, 0x8003 means shared points and 3 records.
        ushort num = reader.ReadUInt16();
        bool flag = (num & 32768) != 0;
        int num2 = (int)(num & 4095);
        ushort num3 = reader.ReadUInt16();
        table.SetGlyphs(new GlyphRecord[num2]);
        for (int i = 0; i < table.Glyphs().Length; i++)
        {
            table.Glyphs()[i] = GlyphRecord.Read(reader, axisCount, tables);
        }
        // The data offset is relative to tableStart, not to the current position.
        reader.BaseStream.Position = tableStart + (long)((ulong)num3);
        table.sharedPoints = ((!flag) ? null : table.ReadPoints());
        table.dataStart = reader.BaseStream.Position;
        return table;
    }

    public GlyphSegment ReadGlyph(int index, int pointCount, bool readSecondDeltas)
    {
        long offset = this.GetDataOffset(index);
        this.reader.BaseStream.Position = offset;
        GlyphRecord record = this.Glyphs()[index];
        ushort[] array = this.sharedPoints;
        if (record.HasOwnPoints())
        {
            array = this.ReadPoints();
        }
        // A null point list means every one of the pointCount points gets a delta.
        int num = (array != null) ? array.Length : pointCount;
        short[] array2 = this.ReadDeltas(num);
        short[] array3 = (!readSecondDeltas) ? null : this.ReadDeltas(num);
        return new GlyphSegment(array, array2, array3);
    }

    private long GetDataOffset(int index)
    {
        long num = this.dataStart;
        // This walk is linear in index: the offset of record 2 is dataStart + size(0) + size(1).
        for (int i = 0; i <= index - 1; i++)
        {
            num += this.Glyphs()[i].GetDataSize();
        }
        return num;
    }

    private ushort[] ReadPoints()
    {
        int num = this.ReadPointCount();
        // A zero count returns null, which ReadGlyph takes as all points.
        if (num == 0)
        {
            return null;
        }
        ushort[] array = new ushort[num];
        int i = 0;
        while (i < num)
        {
            byte b = this.reader.ReadUInt8();
            bool flag = (b & 128) != 0;
            // In the control byte, the high bit selects 16-bit values and the low 7 bits plus one
            // give the run length (1 to 128). Values are gaps added to the previous point, so
            // bytes 4, 1, 2 give points 4, 5, 7; filling stops once count is reached.
            int num2 = (int)(b & 127) + 1;
            for (int j = 0; j < num2; j++)
            {
                if (i >= num)
                {
                    break;
                }
                ushort num3 = (!flag) ? this.reader.ReadUInt8() : this.reader.ReadUInt16();
                if (i > 0)
                {
                    num3 += array[i - 1];
                }
                array[i++] = num3;
            }
        }
        return array;
    }

    private int ReadPointCount()
    {
        byte b = this.reader.ReadUInt8();
        if ((b & 128) != 0)
        {
            // The two-byte form keeps 15 bits: 0x81 0x02 gives (1 << 8) + 2 = 258.
            return ((int)(b & 127) << 8) + (int)this.reader.ReadUInt8();
        }
        return (int)b;
    }

    private short[] ReadDeltas(int count)
    {
        short[] array = new short[count];
        int num = 0;
        while (num < count)
        {
            byte b = this.reader.ReadUInt8();
            // A set high bit marks a run of zeros with no data bytes. Otherwise bit 0x40 picks
            // signed 16-bit over signed 8-bit values. The low 6 bits plus one give 1 to 64
            // entries, clamped to what is left of count.
            int num2 = (int)(b & 63) + 1;
            num2 = Math.Min(num2, count - num);
            if ((b & 128) != 0)
            {
                for (int i = 0; i < num2; i++)
                {
                    array[num++] = 0;
                }
            }
            else
            {
                bool flag = (b & 64) != 0;
                for (int j = 0; j < num2; j++)
                {
                    short num3 = flag ? this.reader.ReadInt16() : this.reader.ReadInt8();
                    array[num++] = num3;
                }
            }
        }
        return array;
    }

    public GlyphRecord[] Glyphs()
    {
        return this.glyphs;
    }

    private void SetGlyphs(GlyphRecord[] value)
    {
        this.glyphs = value;
    }

    private GlyphRecord[] glyphs;

    private EndianBinaryReader reader;

    private long dataStart;

    private ushort[] sharedPoints;
}
