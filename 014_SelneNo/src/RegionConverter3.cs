/*
 * Turns a WMF region in a metafile's object table into EMF region data: ConvertRegion looks up the
 * object at index, and CreateRegionData copies its scans into rectangles.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal static class RegionConverter3
{
    internal static EmfRegionData ConvertRegion(int index, IPositionable metafile)
    {
        return CreateRegionData(GetRegion(index, metafile));
    }

    private static EmfRegionData CreateRegionData(WmfRegion region)
    {
        // If the looked-up object is not a WmfRegion, the as cast gives null and null is returned.
        if (region == null)
        {
            return null;
        }

        var length = region.AScans.Length;
        var regionDataHeader = new EmfRegionDataHeader
        {
            Bounds = region.BoundingRectangle,
            CountRects = length,
            Type = 1
        };

        var result = new EmfRegionData
        {
            RegionDataHeader = regionDataHeader,
            Data = new SelneNo.Rectangle[length]
        };

        int i = 0;
        foreach (var wmfScanObject in region.AScans)
        {
            // A scan with lines gives one rectangle from its first line only; for example X 10, Y
            // 30, Top 5, Bottom 9 gives (10, 5, 20, 4).
            if (wmfScanObject.ScanLines.Length != 0)
            {
                result.Data[i++] = new SelneNo.Rectangle(
                    wmfScanObject.ScanLines[0].X,
                    wmfScanObject.Top,
                    wmfScanObject.ScanLines[0].Y - wmfScanObject.ScanLines[0].X,
                    wmfScanObject.Bottom - wmfScanObject.Top);
            }
        }

        return result;
    }

    private static WmfRegion GetRegion(int index, IPositionable metafile)
    {
        return metafile.GetMetafile().GetObjectTable().GetObject(index) as WmfRegion;
    }
}
