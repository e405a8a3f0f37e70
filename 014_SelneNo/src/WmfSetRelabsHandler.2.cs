/*
 * Reads and checks a WMF SetRelabs record. Reading fills its Parameters from the record size, and
 * the write-side hook only checks that the object has the right type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetRelabsHandler : WmfRecordHandler
{
    public WmfSetRelabsHandler()
    {
    }
    public override void ProcessRecord(WmfObject record, BinaryStreamReader reader, WmfRecord header)
    {
        WmfSetRelabs wmfSetRelabs = record as WmfSetRelabs;
        if (wmfSetRelabs == null)
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765660) + record.GetType().Name);
        }
        // The parameter count is header.Size minus 3. A size of 5 reads two Int16 values, and a
        // size of 3 or less leaves Parameters unchanged.
        long parameterCount = header.Size - 3L;
        if (parameterCount > 0L)
        {
            wmfSetRelabs.Parameters = reader.ReadInt16Array((int)parameterCount);
        }
    }
    public override void SelectObjectHandle(WmfObject record, WmfWriter writer)
    {
        // Only the type is checked here, and nothing is written.
        if (!(record is WmfSetRelabs))
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765691) + record.GetType().Name);
        }
    }
}
