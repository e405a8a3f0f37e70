/// <summary>
/// Immutable float result that passes kind 4 to its base; ToString renders it as
/// EmfPlusSetTextContrast gamma text using WeightedOwner.Culture.
/// </summary>
internal sealed class SingleFloatValue : ResultBase
{
    private readonly float value;

    public SingleFloatValue(float value) : base((ValueKind5)4)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return this.value;
    }

    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, "EmfPlusSetTextContrast(gamma={0})", this.GetValue());
    }
}
