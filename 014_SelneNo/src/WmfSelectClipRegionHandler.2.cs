using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSelectClipRegionHandler : WmfObjectHandler
{
    public WmfSelectClipRegionHandler() { }

    //create an emf region from a WMF region and set its mode using ObjectIndex from the ctx
    public override void ProcessObject(WmfObject @object, bool useClip, IBorderSettings ctx)
    {
        var scr = @object as WmfSelectClipRegion;
        // Checks the type before scr is used, so a wrong record fails here with a clear message
        // instead of a null reference.
        if (!(@object is WmfSelectClipRegion))
        {
            throw new ArgumentException(GetType().Name + " requires *Region object, but an object of a different type was provided: " + @object.GetType().Name);
        }
        var region = RegionConverter3.ConvertToEmfRegion(scr.ObjectIndex, ctx);
        // If no region could be converted, the clip stays as it is.
        if (region != null)
        {
            ctx.GetStyle().SetClip(SelneNo.FileFormats.Emf.Emf.Consts.EmfRegionMode.RGN_COPY, region);
        }
    }
}
