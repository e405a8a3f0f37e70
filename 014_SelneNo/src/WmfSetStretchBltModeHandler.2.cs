/*
 * Applies a WMF set-stretch-blt-mode record by casting its mode to the EMF stretch mode enum and
 * storing it in the style's render state. The flag is ignored. Any other object type raises
 * ArgumentException naming both the handler and the object type.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetStretchBltModeHandler : WmfObjectHandler
{
    public WmfSetStretchBltModeHandler()
        {}

    public override void ProcessObject( WmfObject wmfObject, bool flag, IBorderSettings settings)
    {
        WmfSetStretchbltMode stretchbltMode = wmfObject as WmfSetStretchbltMode;
        if (stretchbltMode == null)
            throw new System.ArgumentException( GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        settings.GetStyle().GetRenderState().SetStretchMode((EmfStretchMode)stretchbltMode.StretchMode);
    }
}
