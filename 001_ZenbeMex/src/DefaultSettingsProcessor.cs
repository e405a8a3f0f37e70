/// <summary>
/// Adds TransformFactory's default transform to an encoder's transform list, or applies that
/// transform directly to one colour.
/// </summary>
internal sealed class DefaultSettingsProcessor : ByteFilter
{
    public override void ApplyTransform(ImageEncoder encoder)
    {
        encoder.GetTransforms().Add(TransformFactory.CreateDefault());
    }

    public override ColorValue Transform(ColorValue color)
    {
        return TransformCombiner.Apply(color, TransformFactory.CreateDefault());
    }
}
