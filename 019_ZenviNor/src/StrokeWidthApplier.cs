/// <summary>
/// Reads a 16-bit width. When the context has a selected bitmap, it is replaced by a new PathData3
/// built from its points and values with that width; otherwise nothing changes.
/// </summary>
internal sealed class StrokeWidthApplier : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ushort width = ((ShortValueRecord)record).GetShortValue();
        if (context.GetSelectedBitmap() != null)
        {
            context.SetSelectedBitmap(new PathData3(context.GetSelectedBitmap().GetPoints(), context.GetSelectedBitmap().GetValues(), width));
        }
    }
}
