/// <summary>
/// Cuts a region into horizontal bands of 8 * unitCount rows and returns the band for one segment
/// index, keeping the region's left edge and c() width.
/// </summary>
internal sealed class SegmentSlicer {
    public SegmentSlicer() {
    }
    public static ImageRegion SliceFor(int segment, int lastSegment, int unitCount, ImageRegion region) {
        int segmentSize = 8 * unitCount;
        int firstSegment = region.GetTop() / segmentSize;
        // Example: unitCount 2 gives 16-row segments. Top 20 makes segment 1 first, starting at
        // row 20; if it is not last, length is 32 - 20 = 12.
        int start = segment == firstSegment ? region.GetTop() : segment * segmentSize;
        int length = segmentSize;
        if (segment == lastSegment) {
            if (segment == firstSegment) {
                length = region.m() - region.GetTop();
            } else {
                length = region.m() - segment * segmentSize;
            }
        } else if (segment == firstSegment) {
            length = (segment + 1) * segmentSize - region.GetTop();
        }
        return new ImageRegion(region.GetLeft(), start, region.c(), length);
    }
}
