/*
 * Builds a record from a column. The style byte is 0x1f when either column flag is set and 0x18
 * when neither is. The buffer holds the name at 2 bytes per character plus 4, and 6 more bytes
 * when flagged, so a flagged column named "ab" gets 14 bytes. Flag bits are then set in the byte
 * just after the name.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class SymbolHeader : RecordBase3
{
    internal SymbolHeader(ColumnDef column)
    {
        if (column.PrimaryFlag || column.SecondaryFlag)
        {
            base.btStyles = 0x1f;
        }
        else
        {
            base.btStyles = 0x18;
        }
        int num = 0;
        num += (column.GetName().Length * 2) + 4;
        if (column.PrimaryFlag || column.SecondaryFlag)
        {
            num += 6;
        }
        base.btlLpBuffer = new byte[num];
        int offset = 0;
        offset = BinaryCodec.WriteString(base.btlLpBuffer, offset, column.GetName());
        if (column.PrimaryFlag)
        {
            // The offset returned after the name lands inside the buffer only because flagged
            // columns reserve the 6 extra bytes.
            base.btlLpBuffer[offset] = (byte) (base.btlLpBuffer[offset] | 2);
        }
        if (column.SecondaryFlag)
        {
            base.btlLpBuffer[offset] = (byte) (base.btlLpBuffer[offset] | 1);
        }
    }
}
