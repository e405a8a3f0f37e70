/*
 * Builds a record of type 1066 with a nine-byte payload. Byte 4 packs the flags visible 1, enabled
 * 2, selected 4 and locked 8, so visible plus locked gives 9. Bytes 5 to 8 hold Index only when it
 * is non-negative.
 */
using System;

internal sealed class HeaderBuilder6 : RecordBase3
{
    internal HeaderBuilder6(EntryBase entry)
    {
        RecordType = 1066;
        Data = new byte[9];
        if (entry.IsVisible)
        {
            this.Data[4] |= 1;
        }

        if (entry.IsEnabled)
        {
            this.Data[4] |= 2;
        }

        if (entry.IsSelected)
        {
            this.Data[4] |= 4;
        }

        if (entry.IsLocked)
        {
            this.Data[4] |= 8;
        }

        if (entry.Index >= 0)
        {
            Array.Copy(BitConverter.GetBytes(entry.Index), 0, this.Data, 5, 4);
        }
    }
}
