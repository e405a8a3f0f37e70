/// <summary>
/// Only when the context has a selected bitmap whose start index equals the record's Y, copies the
/// record's item into each bitmap entry whose flag has bit 0 set, via ToEntry; other entries stay
/// unchanged, and the record needs at least as many items as the bitmap has entries.
/// </summary>
internal sealed class HandleMapApplier : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        PositionedItems items = ((ImageDataHolder)record).GetData();
        if (context.GetSelectedBitmap() != null)
        {
            if (items.GetY() != context.GetSelectedBitmap().GetStartIndex())
            {
                return;
            }
            int num = 0;
            while (num < context.GetSelectedBitmap().GetEntries().Length)
            {
                if ((context.GetSelectedBitmap().GetEntryFlags()[num] & 1) > 0)
                {
                    context.GetSelectedBitmap().GetEntries()[num] = items.GetItems()[num].ToEntry();
                }
                num++;
            }
        }
    }
}
