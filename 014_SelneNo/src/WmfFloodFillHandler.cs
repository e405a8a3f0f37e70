/*
 * Accepts only WmfFloodFill records; any other record type makes ApplyRecord throw an
 * ArgumentException naming both types.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfFloodFillHandler : WmfRecordHandler
{
    public override void ApplyRecord(WmfObject record, bool flag, IPositionable context)
    {
        if (record is not WmfFloodFill)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
    }
}
