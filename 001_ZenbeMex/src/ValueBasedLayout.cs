/// <summary>
/// Abstract operation base whose subclasses receive their values through ApplyFloatValues.
/// </summary>
internal abstract class ValueBasedLayout : OperationBase2
{
    protected abstract void ApplyFloatValues(ReadOnlyBuffer<float> values);

    protected ValueBasedLayout(LayoutType layoutType, OperationContext context, int inputCount) : base(layoutType, context, inputCount)
    {
    }
}
