/*
 * Applies a WMF fill-region record: converts its region index into EMF region data and passes
 * that, together with the record's brush index, to the style obtained from the settings.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfFillRegionHandler : WmfObjectHandler
{
    public WmfFillRegionHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
    {
        WmfFillRegion region = (wmfObject as WmfFillRegion);
        // Any other object type throws ArgumentException naming this handler and the received
        // type.
        if (region == null)
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }
        EmfRegionData region2 = RegionConverter3.ConvertToEmfRegion((int) region.RegionIndex, settings);
        settings.GetStyle().bpbz(region2, (int) region.BrushIndex);
    }
}
