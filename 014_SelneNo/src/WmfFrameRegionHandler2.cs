/*
 * Draws a WMF frame region: it converts the record's region index to EMF region data for the
 * target, then passes width, height, region and brush index on.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfFrameRegionHandler2 : WmfRecordHandler
{
    public override void ProcessFrameRegion(WmfObject record, bool flag, IPositionable target)
    {
        WmfFrameRegion wmf = record as WmfFrameRegion;
        if (wmf == null)
        {
            // Any record that is not a WmfFrameRegion throws, with both type names in the message.
            throw new System.ArgumentException(this.GetType().Name + ": " + record.GetType().Name);
        }

        EmfRegionData region = RegionConverter3.ConvertRegion(wmf.RegionIndex, target);
        target.__n5494c4c189119ddac4bbeb55().byab(wmf.Width, wmf.Height, region, wmf.BrushIndex);
    }
}
