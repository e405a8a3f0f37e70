/*
 * Fills an untyped WMF object with the record's raw 16-bit parameters, and writes nothing when an
 * object is selected.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents untyped object handler.
/// </summary>
internal sealed class WmfUntypedHandler : WmfRecordHandler
{
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfUntyped wmfWmfUntyped = wmfObject as WmfUntyped;
        if (wmfWmfUntyped == null)
        { throw new ArgumentException(GetType().Name + " was unable to work with " + wmfObject.GetType().Name); }

        // The number of UInt16 values read is the record size minus 3; a size of 3 or less leaves
        // Parameters unset.
        long len = record.Size - 3L;
        if (len > 0)
        {
            wmfWmfUntyped.Parameters = reader.ReadUInt16Array(len);
        }
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
    }
}
