/*
 * Reads a binary table block into Chunks, recording each entry's top flag bit in BitFlags.
 * Repeated ReadTable calls keep adding entries until the header count is reached.
 */
using System.Collections.Generic;
using System;
using System.Text;

internal sealed class TableParser
{
    public List<byte[]> Chunks = new List<byte[]>();

    public StyleTracker BitFlags = new StyleTracker();

    public TableParser()
    {
    }

    public void ReadTable(byte[] result)
    {
        Encoding.ASCII.GetString(result, 0, 4);
        uint count = BinaryUtil.ReadUInt32(result, 8u);
        uint exponent = BinaryUtil.ReadUInt32(result, 12u);
        // Limits entries to 2^exponent per block and to the header count minus chunks already
        // held; count 10, exponent 3 and 4 held chunks allow 6.
        long limit = Math.Min(1 << (int)exponent, count - Chunks.Count);
        for (uint index = 0u; index < limit; index++)
        {
            // Parsing stops at the first entry whose offset slot, header or data would run past
            // the buffer.
            if (16L + index * 2L + 2L > result.Length)
            {
                break;
            }
            ushort offset = BinaryUtil.ReadUInt16(result, 16u + index * 2u);
            if (16L + offset + 2L > result.Length)
            {
                break;
            }
            ushort header = BinaryUtil.ReadUInt16(result, 16u + offset);
            // Offsets count from byte 16; the header's low 15 bits give the length and its top bit
            // the flag, so 0x8005 means flagged with 5 bytes starting at 18 + offset.
            int length = header & 0x7FFF;
            if (18L + offset + length > result.Length)
            {
                break;
            }
            BitFlags.anqb((header & 0x8000) > 0);
            Chunks.Add(BinaryUtil.CopyRange(result, 18 + offset, length));
        }
    }
}
