/// <summary>
/// Combines the bridge's target matrix with the context transform, then places the default pen at
/// (h·m0 + w·m2, w·m3 + h·m1). Height feeds the x term's m0 and width feeds the y term's m3.
/// </summary>
internal sealed class PointTransformer2 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        SizeRecord2 size = (SizeRecord2)shape;
        AffineMatrix8 matrix = bridge.GetTarget();
        matrix.Multiply(context.BuildCombinedTransform());
        context.GetDefaultPen().SetPosition(
            size.Height() * matrix.ToArray()[0] + size.Width() * matrix.ToArray()[2],
            size.Width() * matrix.ToArray()[3] + size.Height() * matrix.ToArray()[1]);
    }
}
