/// <summary>
/// Immutable pair of floats tagged with the FloatPair value kind; ToString formats the first then
/// the second value using a resource format string and WeightedOwner.Culture.
/// </summary>
internal sealed class FloatPair3 : ResultBase
{
    private readonly float first;

    private readonly float second;

    public FloatPair3(float firstValue, float secondValue) : base(ValueKind5.FloatPair)
    {
        first = firstValue;
        second = secondValue;
    }

    public float GetFirst()
    {
        return first;
    }

    public float GetSecond()
    {
        return second;
    }

    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578535), GetFirst(), GetSecond());
    }
}
