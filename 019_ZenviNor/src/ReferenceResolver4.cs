/// <summary>
/// Uses a record's unsigned short value as an index into the context's handle table and returns a
/// reference to that entry's anchor. An out-of-range index, or an entry that is not a ShapeLayout,
/// yields an empty result.
/// </summary>
internal sealed class ReferenceResolver4 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        UShortHolder holder = (UShortHolder)record;
        if (holder.GetValue() >= context.GetHandleTable().Length)
        {
            return RenderResult2.CreateEmpty();
        }

        ShapeLayout layout = context.GetHandleTable()[holder.GetValue()] as ShapeLayout;
        if (layout == null)
        {
            return RenderResult2.CreateEmpty();
        }

        return new RenderResult2(layout.GetAnchor().ToReference());
    }
}
