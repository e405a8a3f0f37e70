/// <summary>
/// Applies a modify-world-transform record to the device context's base matrix. Identity replaces
/// it with a newly constructed matrix, left-multiply prepends the linked matrix, right-multiply
/// appends it, and set replaces the base matrix with it. Any other mode leaves the context
/// untouched.
/// </summary>
internal sealed class TransformOperationWriter : DelegatingWriter
{
    internal override void WriteCore(FileCacheKey record, DeviceContext context)
    {
        AnchoredItem item = (AnchoredItem)(object)record;
        switch (item.GetAnchor())
        {
        default:
            return;
        case ModifyWorldTransformMode.MWT_IDENTITY:
            context.SetBaseMatrix(new AffineMatrix8());
            return;
        case ModifyWorldTransformMode.MWT_LEFTMULTIPLY:
            context.GetBaseMatrix().Multiply(item.GetLinkedValue().GetMatrix(), MatrixOrder.Prepend);
            return;
        case ModifyWorldTransformMode.MWT_RIGHTMULTIPLY:
            context.GetBaseMatrix().Multiply(item.GetLinkedValue().GetMatrix(), MatrixOrder.Append);
            return;
        case ModifyWorldTransformMode.MWT_SET:
            context.SetBaseMatrix(item.GetLinkedValue().GetMatrix());
            return;
        }
    }
}
