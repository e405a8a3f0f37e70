/// <summary>
/// A six-value layout step of type AccentCallout2. It builds an AffineMatrix from floats 0 to 5, in
/// order, and passes it with evpu().cfgh().dptz() to evpu().cfgj().apve.
/// </summary>
internal sealed class TransformStep : ValueBasedLayout
{
    /// <summary>
    /// Initializes a new instance of <see cref="TransformStep"/>.
    /// </summary>
    public TransformStep(OperationContext context)
        : base(LayoutType.AccentCallout2, context, 6)
    {
    }

    protected override void ApplyFloatValues(ReadOnlyBuffer<float> values)
    {
        var matrix = new AffineMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
        evpu().cfgj().apve(matrix, evpu().cfgh().dptz());
    }
}
