/*
 * Applies a pair of color transforms, the second built from the wrapped color and white, either to
 * an encoder or to a single color.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TransformWrapper : ByteFilter
{
    private readonly ColorValue inner;

    public TransformWrapper(ColorValue inner)
    {
        this.inner = inner;
    }

    public override void ApplyTransform(ImageEncoder encoder)
    {
        encoder.GetTransforms().Add(TransformFactory.Create());
        encoder.GetTransforms().Add(TransformFactory.Create(GetInner(), ColorValue.White));
    }

    /// <summary>
    /// Combines the same two transforms, in the same order, that ApplyTransform adds, so both paths
    /// agree.
    /// </summary>
    public override ColorValue Transform(ColorValue color)
    {
        return TransformCombiner.Combine(color, TransformCombiner.Combine(TransformFactory.Create(), TransformFactory.Create(GetInner(), ColorValue.White)));
    }

    public ColorValue GetInner()
    {
        return inner;
    }
}
