/*
 * Wraps a set-pixel-offset-mode record. The record type is fixed at construction, the mode is
 * stored as a single data byte, and the version is reported as 0.
 */
using System;

internal sealed class PixelOffsetModeHolder : RecordBase5
{
    internal PixelOffsetModeHolder()
    {
        SetRecordType(EmfPlusRecordType.EmfPlusSetPixelOffsetMode);
    }

    internal PixelOffsetMode GetOffsetMode()
    {
        return (PixelOffsetMode)GetData();
    }

    internal void SetOffsetMode(PixelOffsetMode mode)
    {
        SetData((byte)mode);
    }

    public override String ToString()
    {
        return String.Format(ResourceStrings2.GetString(-922808598), base.ToString(), GetOffsetMode());
    }

    internal override int GetVersion()
    {
        return 0;
    }
}
