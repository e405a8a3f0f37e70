/// <summary>
/// Abstract base whose subclasses create render output from a record. Union returns the first
/// rectangle intersected with the second.
/// </summary>
internal abstract class RectangleUnionBase
{
    internal abstract RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context);

    internal IntRectangle Union(IntRectangle first, IntRectangle second)
    {
        first.IntersectWith(second);
        return first;
    }
}
