/*
 * Reads and writes the saved-DC field of a WMF restore-DC record as a signed 16-bit value; both
 * directions reject any other object type with ArgumentException.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfRestoreDcHandler : WmfRecordHandler
{
    public WmfRestoreDcHandler()
    {
    }

    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfRestoreDc dc = (wmfObject as WmfRestoreDc);
        if (!(wmfObject is WmfRestoreDc))
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        // ReadInt16 keeps the sign, so negative values survive the read.
        dc.NSavedDc = reader.ReadInt16();
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfRestoreDc dc = (wmfObject as WmfRestoreDc);
        if (dc == null)
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        writer.cjgo(dc.NSavedDc);
    }
}
