/*
 * Builds the payload of a record of kind 174. It starts with an 8-byte header holding the entry
 * count, cursor, revision and range count, followed by 8 bytes per range for the first row, first
 * column, last row and last column.
 */
using System;

internal sealed class HeaderBuilder7 : PayloadRecord
{
    internal HeaderBuilder7(EntryCollection12 entries)
    {
        SetKind(174);
        // The size starts at the 8-byte header; for example, 3 ranges make 8 + 24 = 32 bytes.
        SetSize(8);

        var count = 0;

        if (entries.BackingList != null)
        {
            if (entries.BackingList.Count > 0)
            {
                count = entries.BackingList.Count;
                SetSize((short)(GetSize() + 8 * count));
            }
        }

        payload = new byte[GetSize()];

        // Each field takes the first two bytes of its BitConverter form, which on a little-endian
        // machine are its low 16 bits.
        Array.Copy(BitConverter.GetBytes(entries.Count), 0, payload, 0, 2);
        Array.Copy(BitConverter.GetBytes(entries.Cursor), 0, payload, 2, 2);
        Array.Copy(BitConverter.GetBytes(entries.Revision), 0, payload, 4, 2);
        Array.Copy(BitConverter.GetBytes(count), 0, payload, 6, 2);

        var offset = 8;

        if (count != 0)
        {
            for (var i = 0; i < count; i++)
            {
                var range = (CellRange6)entries.BackingList[i];
                Array.Copy(BitConverter.GetBytes(range.FirstRow), 0, payload, offset, 2);
                Array.Copy(BitConverter.GetBytes(range.FirstColumn), 0, payload, offset + 2, 2);
                Array.Copy(BitConverter.GetBytes(range.LastRow), 0, payload, offset + 4, 2);
                Array.Copy(BitConverter.GetBytes(range.LastColumn), 0, payload, offset + 6, 2);
                offset += 8;
            }
        }
    }
}
