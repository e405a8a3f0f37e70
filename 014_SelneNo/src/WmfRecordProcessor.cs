/*
 * Handles each WMF record it receives by restoring the state held by the context.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfRecordProcessor : WmfRecordHandler
{
    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool isFirst, IPositionable context)
    {
        context.GetState().Restore();
    }
}
