/*
 * Builds a 10-byte body of record type 669 from sheet protection. Bytes 0 and 1 take the first two
 * bytes of the password hash. Byte 2 is set when content editing is disallowed, and byte 6 when
 * object editing is disallowed.
 */
using System;

internal sealed class RecordHeader3 : RecordBase3
{
    internal RecordHeader3(SheetProtection protection)
    {
        this.typeCode = (short) 669;
        this.bodyBytes = new byte[10];
        Array.Copy((Array) BitConverter.GetBytes(protection.GetPasswordHashRaw()), 0, (Array) this.bodyBytes, 0, 2);
        if (!protection.GetAllowEditingContent())
            this.bodyBytes[2] = (byte) 1;
        if (protection.GetAllowEditingObject())
            return;
        this.bodyBytes[6] = (byte) 1;
    }
}
