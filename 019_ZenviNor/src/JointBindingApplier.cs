/// <summary>
/// Copies each item's matrix and offset from the record's referent into the context's selected
/// bitmap at the same position. This happens only when a bitmap is selected and its count equals
/// the referent's Y; otherwise nothing changes.
/// </summary>
internal sealed class JointBindingApplier : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        PositionedItems items = ((ReferentHolder)record).GetReferent();
        if (context.GetSelectedBitmap() != null)
        {
            if (context.GetSelectedBitmap().GetCount() == items.GetY())
            {
                for (int i = 0; i < items.GetY(); i++)
                {
                    context.GetSelectedBitmap().GetMatrices()[i] = items.GetItems()[i].GetMatrix();
                    context.GetSelectedBitmap().GetOffsets()[i] = items.GetItems()[i].GetOffset();
                }
            }
        }
    }
}
