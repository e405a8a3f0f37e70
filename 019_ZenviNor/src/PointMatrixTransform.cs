/// <summary>
/// Shifts the context's host bounds by the element's metadata point, mapped through the transform
/// multiplied by the world matrix. Only the linear elements 0–3 are used: dx = x·m0 + y·m2 and dy =
/// x·m1 + y·m3.
/// </summary>
internal sealed class PointMatrixTransform : ElementOperation
{
    protected override void ApplyTo(FileCacheKey element, DeviceContext context)
    {
        MetadataHolder holder = (MetadataHolder)element;
        AffineMatrix8 matrix = context.GetTransform();
        matrix.Multiply(context.BuildWorldMatrix());
        context.GetHostBounds().Offset(
            holder.GetMetadata().GetX() * matrix.ToArray()[0] + holder.GetMetadata().GetY() * matrix.ToArray()[2],
            holder.GetMetadata().GetY() * matrix.ToArray()[3] + holder.GetMetadata().GetX() * matrix.ToArray()[1]);
    }
}
