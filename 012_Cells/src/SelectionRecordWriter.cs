/*
 * Builds the body of record type 637 from a StyledText and a workbook. The layout is a byte 1, the
 * bico() string written by BinaryCodec.WriteString, a 4-byte entry count, and then two 2-byte
 * values per entry: a row (0 in the single-entry case) and the position of the matching FontSpec
 * in the workbook's bcxb() list. The count is the size of the bibz list, or 1 when that list is
 * null.
 */
using System;
using System.Collections;

internal sealed class SelectionRecordWriter : RecordBase3
{
    internal SelectionRecordWriter()
    {
        this.typeCode = 637;
    }

    internal void WriteRecord(StyledText A_0, Workbook A_1)
    {
        int num;
        int num2 = 0;
        ArrayList txtData = A_0.bibz(false, false);
        if (txtData != null)
        {
            num2 = txtData.Count;
        }
        else
        {
            num2 = 1;
        }
        if (A_0.bico() != null)
        {
            // Size is 5 + 2 per string character + 4 + 4 per entry; for example, 3 characters and
            // 2 entries give 23 bytes.
            this.bodyBytes = new byte[5 + (A_0.bico().Length * 2) + 4 + (num2 * 4)];
        }
        this.bodyBytes[0] = 1;
        num = 1;
        num = BinaryCodec.WriteString(this.bodyBytes, num, A_0.bico());
        Array.Copy(BitConverter.GetBytes(num2), 0, this.bodyBytes, num, 4);
        num += 4;
        int num3;
        // A list of exactly one item also takes this path, so its cell is not read and the bick()
        // value is looked up instead.
        if (num2 == 1)
        {
            int num5 = 0;
            int num6 = A_0.bick();
            Array.Copy(BitConverter.GetBytes(num5), 0, this.bodyBytes, num, 2);
            num += 2;
            Array.Copy(BitConverter.GetBytes(this.FindIndex(num6, A_1.GetWorksheets())), 0, this.bodyBytes, num, 2);
            num += 2;
        }
        else if (txtData != null)
        {
            for (num3 = 0; num3 < num2; num3++)
            {
                LayoutCell uE = (LayoutCell) txtData[num3];
                int num4 = uE.GetRow();
                int erow = uE.GetFormatter().tjo();
                int num7 = this.FindIndex(erow, A_1.GetWorksheets());
                // GetBytes gives four bytes and only the low two are copied on little-endian
                // systems, so a FindIndex result of -1 is stored as 0xFFFF.
                Array.Copy(BitConverter.GetBytes(num4), 0, this.bodyBytes, num, 2);
                num += 2;
                Array.Copy(BitConverter.GetBytes(num7), 0, this.bodyBytes, num, 2);
                num += 2;
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first list position whose tjo() equals the value, or -1 when
    /// none does.
    /// </summary>
    private int FindIndex(int rowIndex, Workbook3 b)
    {
        for (int i = 0; i < b.bcxb().Count; i++)
        {
            FontSpec uj2 = (FontSpec)b.bcxb()[i];
            if (rowIndex == uj2.tjo())
            {
                return i;
            }
        }
        return -1;
    }
}
