/*
 * Builds the body of a binary record with type code 404 from a HeaderSettings object, once, when
 * the writer is constructed. The constructor stores the settings and workbook, sets the type code
 * and then calls BuildData, which fills bodyBytes. The body is a fixed 34-byte block, followed by
 * a string section only when settings.zlu is true.
 */
using System;

internal sealed class BinaryHeaderWriter : RecordBase3
{
    [Tracked]
    private HeaderSettings settings;

    [Tracked]
    private Workbook workbook;

    internal BinaryHeaderWriter(HeaderSettings settings, Workbook workbook)
    {
        this.settings = settings;
        this.workbook = workbook;
        this.typeCode = 404;
        this.BuildData();
    }

    private void BuildData()
    {
        // The fixed part ends at offset 34. When zlu is set, 4 more bytes plus 2 per character of
        // zlq are reserved, so a 5-character zlq gives 34 + 4 + 10 = 48 bytes.
        int num = 34;
        if (this.settings.zlu)
        {
            num += 4 + this.settings.zlq.Length * 2;
        }
        this.bodyBytes = new byte[num];
        int num2 = 0;
        Array.Copy(BitConverter.GetBytes(this.settings.zlt), 0, this.bodyBytes, num2, 2);
        num2 += 2;
        this.bodyBytes[num2] = this.settings.zlp;
        num2++;
        int num3 = 0;
        // Bit 0 of the flag byte at offset 3 mirrors zlu, which also decides whether the string
        // section is written; bit 1 mirrors zlv.
        if (this.settings.zlu)
        {
            num3 |= 1;
        }
        if (this.settings.zlv)
        {
            num3 |= 2;
        }
        this.bodyBytes[num2] = (byte)num3;
        // This moves from offset 3 to offset 8, leaving bytes 4 to 7 zero. The bounds then take 16
        // bytes at offset 8, zlw sits at 24, zlx at 28 and zly at 32.
        num2 += 5;
        BinaryCodec.WriteBounds(this.settings.zls, this.bodyBytes, num2);
        num2 += 16;
        Array.Copy(BitConverter.GetBytes(this.settings.zlw), 0, this.bodyBytes, num2, 4);
        num2 += 4;
        Array.Copy(BitConverter.GetBytes(this.settings.zlx), 0, this.bodyBytes, num2, 4);
        num2 += 4;
        Array.Copy(BitConverter.GetBytes(this.settings.zly), 0, this.bodyBytes, num2, 2);
        num2 += 2;
        if (this.settings.zlu)
        {
            BinaryCodec.WriteString(this.bodyBytes, num2, this.settings.zlq);
        }
    }
}
