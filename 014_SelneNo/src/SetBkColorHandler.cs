/// <summary>
/// Applies a WMF SetBkColor record by storing its ColorRef as the background ARGB colour of the
/// renderer's current state. It does this even when only measuring, and it throws ArgumentException
/// for other record types.
/// </summary>
internal sealed class SetBkColorHandler : WmfRecordHandler
{
    public override void ExecuteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool measureOnly, IPositionable context)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetBkColor setBkColor = record as SelneNo.FileFormats.Wmf.Objects.WmfSetBkColor;
        if (setBkColor == null)
        {
            throw new System.ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }
        context.GetRenderer().CurrentState().BackgroundArgb32Color = setBkColor.ColorRef;
    }
}
