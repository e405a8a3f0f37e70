/// <summary>
/// A two-value operation that prepends a translation by (dx, dy) to the current graphics state's
/// transform and stores the result back together with a value from elmg.
/// </summary>
internal sealed class TranslateOperation : OperationBase
{
    public TranslateOperation(BlockSource source)
        : base(LayoutKind.Translate, source, 2)
    {
    }

    internal void Translate(float dx, float dy)
    {
        GraphicsState2 state = cqft().elmi();
        TransformMatrix matrix = state.auoj().elfw();
        TransformMatrix translation = new TransformMatrix(1f, 0f, 0f, 1f, dx, dy);
        // With Prepend the translation applies before the existing transform, so under a scale of
        // 2 a dx of 5 moves points by 10.
        matrix.elfp(translation, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        state.auoj(matrix, cqft().elmg().dsvs());
    }

    protected override void ApplyValues(ItemList<float> values)
    {
        // The two values are read as dx at index 0 and dy at index 1.
        Translate(values[0], values[1]);
    }
}
