/*
 * Applies a WMF SetBkMode record by casting its BkMode to the EMF background-mode enum on the
 * active device-context state; any other record type throws ArgumentException.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfSetBkModeHandler : WmfRecordHandler
{
    public override void ApplyBackgroundMode(WmfObject wmfObject, bool addObject, IPositionable storage)
    {
        WmfSetBkMode castWmfObject = wmfObject as WmfSetBkMode;
        if (castWmfObject == null)
            throw new ArgumentException(GetType().Name + "::process(T, TU) accepts " + wmfObject.GetType().Name);

        storage.GetDcStorage().GetActiveState().BackgroundMode = (EmfBackgroundMode) castWmfObject.BkMode;
    }
}
