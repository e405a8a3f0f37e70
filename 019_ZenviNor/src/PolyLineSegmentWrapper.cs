/*
 * Wraps a polyline segment as a tree node and caches values read from it. GetGeometry parses the
 * segment's Points text once; when the parser rejects it, null is returned and parsing is tried
 * again on the next call. IsStroked reads the segment's flag on the first call and returns the
 * cached value afterwards.
 */
using System;
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;

internal sealed class PolyLineSegmentWrapper : TreeNode8
{
    private PointSequence3 geometry;
    private bool? isStroked;
    private PolyLineSegment segment;

    internal PolyLineSegmentWrapper(PolyLineSegment obj, TreeNode8 parent) : base(parent)
    {
        segment = obj ?? throw new ArgumentNullException(ResourceStrings2.GetString(-923398036));
    }

    internal PointSequence3 GetGeometry()
    {
        if (geometry == null)
        {
            PointListParser parser = new PointListParser();
            if (parser.IsValidName(segment.Points))
            {
                geometry = new PointSequence3(parser.GetPoints());
            }
        }
        return geometry;
    }

    internal bool IsStroked()
    {
        if (!isStroked.HasValue)
        {
            isStroked = segment.IsStroked;
        }
        return isStroked.Value;
    }
}
