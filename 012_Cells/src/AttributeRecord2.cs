/*
 * Computes an MSB-first, table-driven CRC over byte arrays, using a 256-entry table that
 * InitializeTable builds from a fixed polynomial constant. The register starts at zero and keeps
 * accumulating across Update calls, and GetCrcValue reads it.
 */
using System.Drawing.Drawing2D;

internal sealed class AttributeRecord2
{
    private uint[] table;
    private uint crc;

    internal AttributeRecord2()
    {
        table = new uint[256];
        InitializeTable();
    }

    internal uint GetCrcValue()
    {
        return crc;
    }

    internal void InitializeTable()
    {
        for (int i = 0; i < 256; i++)
        {
            uint value = (uint)i;
            value <<= 24;
            for (int bit = 0; bit < 8; bit++)
            {
                if ((value & 2147483648u) != 0u)
                {
                    value <<= 1;
                    value ^= 175u;
                }
                else
                {
                    value <<= 1;
                }
            }

            // Table entries are cut to 16 bits.
            value &= 65535u;
            table[i] = value;
        }
    }

    internal void Update(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            var current = data[i];
            var index = crc;
            index >>= 24;
            // The register's top byte and the input byte are each at most 255, so the index always
            // stays inside the table.
            index ^= current;
            crc <<= 8;
            crc ^= table[(int)index];
        }
    }
}
