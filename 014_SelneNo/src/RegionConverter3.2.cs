/*
 * Converts a WMF region obtained from border settings into EMF region data, turning each scan that
 * has at least one scan line into one rectangle. Returns null when the lookup yields null or
 * something other than a WmfRegion.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal static class RegionConverter3
{
    internal static EmfRegionData ConvertToEmfRegion(int a, IBorderSettings b)
    {
        return RegionConverter3.ToEmfRegionData(RegionConverter3.GetWmfRegion(a, b));
    }

    private static EmfRegionData ToEmfRegionData(WmfRegion a)
    {
        if (a == null)
        {
            return null;
        }
        EmfRegionDataHeader regionDataHeader = new EmfRegionDataHeader();
        regionDataHeader.Bounds = a.BoundingRectangle;
        // Data and CountRects are sized by the number of scans. Because num advances only for
        // scans with lines, any slots left unfilled sit at the end of Data with default values.
        int countRects = a.AScans.Length;
        regionDataHeader.CountRects = countRects;
        regionDataHeader.Type = 1;
        EmfRegionData emfRegionData = new EmfRegionData
        {
            RegionDataHeader = regionDataHeader,
            Data = new Rectangle[countRects]
        };
        int num = 0;
        WmfScanObject[] aScans = a.AScans;
        for (int i = 0; i < aScans.Length; i++)
        {
            WmfScanObject wmfScanObject = aScans[i];
            if (wmfScanObject.ScanLines.Length != 0)
            {
                // Only the first scan line is used: its X is the left edge and its Y the right
                // edge. For example, Top 10, Bottom 14 and line (5, 20) give x 5, y 10, width 15,
                // height 4.
                emfRegionData.Data[num] = new Rectangle(wmfScanObject.ScanLines[0].X, wmfScanObject.Top, wmfScanObject.ScanLines[0].Y - wmfScanObject.ScanLines[0].X, wmfScanObject.Bottom - wmfScanObject.Top);
                num++;
            }
        }
        return emfRegionData;
    }

    private static WmfRegion GetWmfRegion(int a, IBorderSettings b)
    {
        // The as-cast turns any other result type into null, which ToEmfRegionData passes on.
        return b.GetStyle().bpbe().cigh(a) as WmfRegion;
    }
}
