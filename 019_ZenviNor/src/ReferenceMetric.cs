/// <summary>
/// Overrides the reference value with the fixed constant 217.
/// </summary>
internal sealed class ReferenceMetric : ItemKindBase
{
    internal override double GetReferenceValue()
    {
        return 217d;
    }
}
