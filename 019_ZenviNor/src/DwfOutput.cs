/*
 * Visitor contract for DWF output that opens a Stream and offers one Visit overload per node or
 * shape type. Nodes, shape groups and path geometry also have Visit2 overloads, so each of those
 * types has two separate entry points.
 */
using System.IO;

internal interface DwfOutput
{
    Stream OpenStream();
    void Visit(VisitableNode2 node);
    void Visit2(VisitableNode2 node);
    void Visit(TextShape shape);
    void Visit2(ShapeGroup group);
    void Visit(ShapeGroup group);
    void Visit(PathGeometry3 geometry);
    void Visit2(PathGeometry3 geometry);
    void Visit(PointSequence3 sequence);
    void Visit(BezierSegment segment);
    void Visit(BitmapTexture texture);
    void Visit(DrawingGroup group);
    void Visit(LayerReference reference);
    void Visit(ModedLabel label);
}
