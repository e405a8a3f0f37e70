/*
 * Turns a polygon record into one path of closed figures, then either merges it into the active
 * clip region or hands it to the subclass through ApplyAttributes. ProcessNode walks the record's
 * point entries with a running offset, and TryProcess reports true only while no clip region is
 * set.
 */
using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal abstract class AttributeRecordProcessor : ForwardingVisitorBase
{
    protected abstract void ApplyAttributes(PathBuilder5 path, DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        var record = (ValueKey2)node;
        int offset = 0;
        var path = new PathBuilder5(context.GetRegion() == PolyFillMode.ALTERNATE
            ? PolygonFillMode.Alternate
            : PolygonFillMode.Winding);
        // GetIndices holds one point count per polygon, and the counts are read back to back from
        // GetEntries: counts 3 and 4 take entries 0–2, then 3–6.
        for (int polygon = 0; polygon < record.GetOffsetX(); polygon++)
        {
            int count = (int)record.GetIndices()[polygon];
            var points = new Offset2D[count];
            for (int index = 0; index < count; index++)
                points[index] = record.GetEntries()[offset + index].ToNxyPoint();
            path.AddLines(points);
            path.CloseFigure();
            offset += count;
        }

        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPath(path, false);
            return;
        }

        ApplyAttributes(path, context);
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
