/// <summary>
/// Builds a rectangle from the quad's four values, passed to FromEdges in reverse order. It places
/// that rectangle into a StoreHandle seeded with the current clip rectangle, resolves the handle
/// against the bridge, and stores the rounded result as the new clip rectangle.
/// </summary>
internal sealed class EntryWriter3 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        var quad = (ShortQuad2)record;

        IntRectangle rectangle = IntRectangle.FromEdges(quad.GetFourth(), quad.GetThird(), quad.GetSecond(), quad.GetFirst());

        var handle = new StoreHandle(context.GetClipRect());
        handle.Set(rectangle);

        context.SetClipRect(IntRectangle.CreateRounded(handle.Find(bridge)));

        return RenderResult2.cdwc();
    }
}
