/// <summary>
/// Applies a WMF select-palette record by selecting its ObjectIndex in the renderer's object table;
/// any other record type throws ArgumentException.
/// </summary>
internal sealed class SelectPaletteHandler : WmfRecordHandler
{
    public override void Process(SelneNo.FileFormats.Wmf.Objects.WmfObject a, bool b, IPositionable c)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSelectPalette g = a as SelneNo.FileFormats.Wmf.Objects.WmfSelectPalette;
        if (g == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + a.GetType().Name);
        }
        c.GetRenderer().GetObjectTable().SelectObject(g.ObjectIndex);
    }
}
