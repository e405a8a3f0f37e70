using System;
using System.Linq;

internal abstract class PointArrayRenderer : ForwardingVisitorBase
{
    protected abstract void ApplyPoints(Offset2D[] points, DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        SectionRecord2 record = (SectionRecord2)node;

        var entries = record.GetEntries();
        int available = entries == null ? 0 : entries.Count();
        long declared = (long)record.GetChecksum();
        int pointCount = declared < 0 ? 0 : (int)Math.Min(declared, available);

        Offset2D[] points = new Offset2D[pointCount];
        for (int i = 0; i < points.Length; ++i)
        {
            points[i] = entries[i].bmet();
        }

        if (context.HasClipRegion())
        {
            context.GetClipRegion().ehqb(points);
            return;
        }

        if (context.GetPen() != null)
        {
            ApplyPoints(points, context);
        }
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
