/*
 * Handles a WMF frame-region record. Any other record type is rejected with an ArgumentException
 * naming both types; otherwise the referenced region is converted to EMF region data and passed
 * with the width, height and brush index to the style's bpca.
 */
using System;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfFrameRegionHandler2 : WmfObjectHandler
{
    public override void ProcessObject(WmfObject record, bool option, IBorderSettings settings)
    {
        WmfFrameRegion wmfFrameRegion = record as WmfFrameRegion;
        bool flag = wmfFrameRegion == null;
        if (flag)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
        }
        EmfRegionData emfRegionData = RegionConverter3.ConvertToEmfRegion(wmfFrameRegion.RegionIndex, settings);
        settings.GetStyle().bpca(wmfFrameRegion.Width, wmfFrameRegion.Height, emfRegionData, wmfFrameRegion.BrushIndex);
    }
}
