/*
 * Builds one path of closed figures from an EntryRecord5 node. It reads GetWidth() point counts
 * from the node's indices and takes that many entries in turn as each figure's points. The path
 * joins the clip region when the context has one, and otherwise goes to ProcessBatch. TryProcess
 * accepts a node only when there is no clip region.
 */
using System.IO;
using System.Linq;

internal abstract class MultiShapeHandlerBase : ForwardingVisitorBase
{
    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        EntryRecord5 record = (EntryRecord5)(object)node;
        int offset = 0;
        // ALTERNATE maps to alternate fill; any other region value gives winding.
        PathBuilder5 path = new PathBuilder5(context.GetRegion() == PolyFillMode.ALTERNATE ? PolygonFillMode.Alternate : PolygonFillMode.Winding);
        var indices = record.GetIndices();
        var entries = record.GetEntries();
        int indexCount = indices.Count();
        int entryCount = entries.Count();
        if (record.GetWidth() > indexCount)
        {
            throw new InvalidDataException();
        }
        for (int i = 0; i < record.GetWidth(); i++)
        {
            int pointCount = (int)indices[i];
            // Each count must fit in the entries still unused. With 7 entries and counts 3 and 4,
            // the figures take entries 0–2 and 3–6, and a third count of 1 would throw.
            if (pointCount < 0 || pointCount > entryCount - offset)
            {
                throw new InvalidDataException();
            }
            Offset2D[] points = new Offset2D[pointCount];
            for (int j = 0; j < pointCount; j++)
            {
                points[j] = entries[offset + j].bmet();
            }
            path.AddLines(points);
            path.CloseFigure();
            offset += pointCount;
        }
        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPath(path, false);
        }
        else
        {
            this.ProcessBatch(path, context);
        }
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }

    protected abstract void ProcessBatch(PathBuilder5 path, DeviceContext context);
}
