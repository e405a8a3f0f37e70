/*
 * Serializes GarmenixPolyLineSegment nodes under the tag PolyLineSegment by writing a
 * HasMultipleFigures property and then one Points property per point. It rebuilds them by reading
 * that property and each Points child node.
 */
using Aspose.Rendering;
using System.Collections.Generic;
using System.Drawing;

internal sealed class PolyLineSegmentSerializer : NodeSerializer
{
    public PolyLineSegmentSerializer()
    {
    }

    protected override string GetTagName
    {
        get
        {
            return "PolyLineSegment";
        }
    }

    public override bool Accepts(GarmenixNode node)
    {
        return node is GarmenixPolyLineSegment;
    }

    protected override void WriteContent(GarmenixNode node, StreamBackedSource2 writer)
    {
        GarmenixPolyLineSegment polyLineSegment = node as GarmenixPolyLineSegment;
        writer.GetCache().WriteProperty("HasMultipleFigures", polyLineSegment.GetHasMultipleFigures());
        // Points are written in the order GetPoints returns them, each as a separate property.
        foreach (PointF point in polyLineSegment.GetPoints())
        {
            writer.GetCache().WriteProperty("Points", point);
        }
    }

    protected override GarmenixNode CreateNode(NodeValueParser reader)
    {
        List<PointF> list = new List<PointF>();

        RgbColor hasMultipleFigures;
        // When the HasMultipleFigures value is absent, no node is built and null is returned;
        // Points children that fail to read as a point are skipped, not reported.
        if (reader.TryGetId("HasMultipleFigures", out hasMultipleFigures))
        {
            foreach (DocumentNode nodeReader in reader.GetChildNodes("Points"))
            {
                // Each Points child is entered through a ContextScope that is disposed after its
                // point is read.
                using (ContextScope propReader = new ContextScope(nodeReader))
                {
                    PointF point;
                    if (reader.TryReadPointF(out point))
                    {
                        list.Add(point);
                    }
                }
            }

            return new GarmenixPolyLineSegment(list.ToArray(), hasMultipleFigures);
        }
        else
        {
            return null;
        }
    }
}
