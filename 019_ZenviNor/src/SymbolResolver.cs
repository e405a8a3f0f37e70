/// <summary>
/// Sets the device context's clip rectangle from the anchor of a ShapeLayout found in the handle
/// table at the record's index.
/// </summary>
internal sealed class SymbolResolver : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        FlagsRecord flagsRecord = (FlagsRecord)record;
        // An index outside the table or a non-ShapeLayout entry leaves the clip as it was.
        if (flagsRecord.GetFlags10() < context.GetHandleTable().Length)
        {
            ShapeLayout layout = context.GetHandleTable()[(int)flagsRecord.GetFlags10()] as ShapeLayout;
            if (layout != null)
            {
                context.SetClipRect(layout.GetAnchor().bfsc());
            }
        }
        return RenderResult2.cdwc();
    }
}
