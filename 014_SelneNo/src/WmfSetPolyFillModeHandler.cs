/// <summary>
/// Handles a WMF set-poly-fill-mode record. Any other record type throws ArgumentException naming
/// both types. Otherwise the record's mode is cast to the EMF polygon fill enum, mapped by
/// EmfModeMapper and applied to the context's style.
/// </summary>
internal sealed class WmfSetPolyFillModeHandler : WmfObjectHandler
{
    public WmfSetPolyFillModeHandler() : base()
    {
    }

    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool flag, IBorderSettings context)
    {
        var record = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetPolyFillMode;
        if (record == null)
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);

        context.GetStyle().bpbf().uph(EmfModeMapper.MapFillMode((SelneNo.FileFormats.Emf.Emf.Consts.EmfPolygonFillMode)record.PolyFillMode));
    }
}
