/*
 * Handles a raster operation record by setting its draw mode on the device context of the current
 * style; a record of any other type raises ArgumentException naming both types.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class Rop2RecordHandler : WmfObjectHandler
{
    public override void ProcessObject(WmfObject record, bool read, IBorderSettings context)
    {
        var rastorOperationRecord = record as WmfSetRop2;
        if (rastorOperationRecord == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
        }

        context.GetStyle().GetDeviceContext().SetDrawMode(rastorOperationRecord.DrawMode);
    }
}
