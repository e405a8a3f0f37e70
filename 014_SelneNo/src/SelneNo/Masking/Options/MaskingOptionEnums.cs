/*
 * Masking options: the kind of object to detect and the segmentation algorithm, with Manual as the
 * 0 default.
 */
namespace SelneNo.Masking.Options
{
    public enum DetectedObjectType
    {
        Human = 0,
        Other = 1
    }

    public enum SegmentationMethod
    {
        Manual = 0,
        KMeans = 1,
        FuzzyCMeans = 2,
        Watershed = 3,
        GraphCut = 4
    }
}
