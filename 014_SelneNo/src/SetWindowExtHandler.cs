/// <summary>
/// Applies a WMF SetWindowExt record and throws ArgumentException for other record types. When only
/// measuring, it first locks the context. In both modes it reads the record's point as width (X)
/// and height (Y), converts it with GeometryConverter2.ToDrawing and stores it as the window extent
/// of the renderer's current state.
/// </summary>
internal sealed class SetWindowExtHandler : WmfRecordHandler
{
    public override void ExecuteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool measureOnly, IPositionable context)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetWindowExt setWindowExt = record as SelneNo.FileFormats.Wmf.Objects.WmfSetWindowExt;
        if (setWindowExt == null)
        {
            throw new System.ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }
        if (measureOnly)
        {
            context.SetLocked(true);
        }
        GraphicsState6 state = context.GetRenderer().CurrentState();
        int width = setWindowExt.Point.X;
        int height = setWindowExt.Point.Y;
        state.ExtWindow = GeometryConverter2.ToDrawing(new SelneNo.Size(width, height));
    }
}
