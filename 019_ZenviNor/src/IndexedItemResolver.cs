/// <summary>
/// Finds a ShapeLayout in the context's handle table at the record's index and wraps its anchor's
/// bfsc() result, returning cdwc() when the index is at or past the table's length or the slot
/// holds no ShapeLayout.
/// </summary>
internal sealed class IndexedItemResolver : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        IndexedElement element = (IndexedElement)record;
        if (element.GetIndex() >= context.GetHandleTable().Length)
        {
            return RenderResult2.cdwc();
        }

        ShapeLayout layout = context.GetHandleTable()[(int)element.GetIndex()] as ShapeLayout;
        if (layout != null)
        {
            return new RenderResult2(layout.GetAnchor().bfsc());
        }

        return RenderResult2.cdwc();
    }
}
