/*
 * Registers a created WMF region with the current style's region helper, under the index stored in
 * the record.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreateRegionHandler : WmfObjectHandler
{
    public WmfCreateRegionHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool isRelative, IBorderSettings factory)
    {
        WmfCreateRegion wmfCreateRegion = wmfObject as WmfCreateRegion;
        // Any other object type throws ArgumentException naming this handler and the actual type.
        if (wmfCreateRegion == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        factory.GetStyle().GetRegionHelper().AddObject(wmfCreateRegion.Index, wmfCreateRegion.Region);
    }
}
