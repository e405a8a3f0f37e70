using System;

internal sealed class RecordHeader3 : RecordBase3
{
    internal RecordHeader3(SheetProtection protection)
    {
        this.cagp = (short) 669;
        this.cago = new byte[10];
        Array.Copy((Array) BitConverter.GetBytes(protection.GetPasswordHashRaw()), 0, (Array) this.cago, 0, 2);
        if (!protection.GetAllowEditingContent())
            this.cago[2] = (byte) 1;
        if (protection.GetAllowEditingObject())
            return;
        this.cago[6] = (byte) 1;
    }
}
