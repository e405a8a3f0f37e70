/*
 * Holds one quantization table as a header byte plus 64 values, and builds, reads and writes such
 * tables in JPEG DQT marker form. Create scales a base table by a percentage, ReadTables parses
 * every table in one marker segment, and WriteTables emits the FF DB marker, the segment length
 * and each table. Reading and writing both go through the zigzag order table, so values stay in
 * natural order in memory.
 */
using System;
using System.Collections.Generic;

using System.Linq;

internal struct QuantizationTable
{
    public byte header;
    public ushort[] values;

    /// <summary>
    /// Precision is the high nibble and the identifier the low nibble: header 0x13 gives precision
    /// 1 and identifier 3.
    /// </summary>
    public byte GetPrecision()
    {
        return (byte)(this.header >> 4);
    }

    public void SetPrecision(byte value)
    {
        // Only the low four bits of value survive the shift into the byte: 0x12 yields precision
        // 2.
        this.header = (byte)((this.header & 0x0F) | (value << 4));
    }

    public byte GetIdentifier()
    {
        return (byte)(this.header & 15);
    }

    public void SetIdentifier(byte value)
    {
        // value is expected in 0..15; higher bits would land in the precision nibble.
        this.header = (byte)((this.header & 0xF0) | value);
    }

    public static QuantizationTable Create(byte quality, byte[] lum, int scale, bool baseline)
    {
        QuantizationTable result = default(QuantizationTable);
        // The quality argument becomes the table identifier.
        result.SetIdentifier(quality);
        result.SetPrecision(0);
        ushort[] temp = new ushort[64];

        for (int i = 0; i < 64; ++i)
        {
            // Rounded percentage scaling: lum 16 at scale 50 gives (800 + 50) / 100 = 8; lum 99 at
            // scale 300 gives 297, cut to 255 for baseline, otherwise kept with precision raised
            // to 1.
            int temp2 = (lum[i] * scale + 50) / 100;

            // A zero result, e.g. lum 1 at scale 40, becomes 1.
            if (temp2 <= 0)
            {
                temp2 = 1;
            }

            if (baseline)
            {
                if (temp2 > 255)
                {
                    temp2 = 255;
                }
            }
            else
            {
                if (temp2 > 65535)
                {
                    temp2 = 65535;
                }

                if (temp2 > 255)
                {
                    result.SetPrecision(1);
                }
            }

            temp[i] = (ushort)temp2;
        }

        result.values = temp;

        return result;
    }

    internal static QuantizationTable[] ReadTables(JpegStreamReader byteReader)
    {
        List<QuantizationTable> resultList = new List<QuantizationTable>();

        int length;
        // The segment length counts its own two bytes, hence the count starts at 2; a length of 67
        // holds one 8-bit table (2 + 1 + 64), and 132 holds two.
        byteReader.TryReadMarkerWord(out length);

        int readBytesCount = 2;

        while (readBytesCount < length)
        {
            QuantizationTable tableInfoData = default(QuantizationTable);

            int byteInfo;
            byteReader.TryReadMarkerByte(out byteInfo);
            tableInfoData.header = (byte)byteInfo;
            readBytesCount++;

            ushort[] values = new ushort[64];

            if (tableInfoData.GetPrecision() == 0)
            {
                for (int i = 0; i < 64; i++)
                {
                    const int byteSize = 1;

                    int value;
                    byteReader.TryReadMarkerByte(out value);
                    readBytesCount += byteSize;
                    // The stream is in zigzag order; each value is stored at its natural position.
                    values[ZigZagTables.GetZigZagOrder()[i]] = (ushort)value;
                }
            }
            else
            {
                for (int i = 0; i < 64; i++)
                {
                    const int ushortSize = 2;
                    Int32 value;
                    byteReader.TryReadMarkerWord(out value);

                    readBytesCount += ushortSize;
                    values[ZigZagTables.GetZigZagOrder()[i]] = (ushort)value;
                }
            }

            tableInfoData.values = values;
            resultList.Add(tableInfoData);
        }

        return resultList.ToArray();
    }

    internal static void WriteTables(BigEndianWriter3 writer, QuantizationTable[] tables)
    {
        writer.WriteByte(0xFF);
        writer.WriteByte(0xDB);

        ushort len = 2;

        foreach (QuantizationTable dqtTable in tables)
        {
            // Each table adds 65 bytes, plus 64 more at precision 1: two 8-bit tables give 2 + 65
            // + 65 = 132, and one 16-bit table gives 131.
            len = (ushort)(65 + (64 * dqtTable.GetPrecision()) + len);
        }

        writer.WriteUInt16BigEndian(len);

        foreach (QuantizationTable dqtTable in tables)
        {
            writer.WriteByte(dqtTable.header);
            ushort[] values = dqtTable.values;
            if (dqtTable.GetPrecision() == 0)
            {
                for (int i = 0; i < 64; ++i)
                {
                    // 8-bit tables write only the low byte of each value.
                    writer.WriteByte((byte)values[ZigZagTables.GetZigZagOrder()[i]]);
                }
            }
            else
            {
                for (int i = 0; i < 64; ++i)
                {
                    writer.WriteUInt16BigEndian(values[ZigZagTables.GetZigZagOrder()[i]]);
                }
            }
        }
    }
}
