/// <summary>
/// Matches when the config's owner and metadata are the same object, compared by reference,
/// whatever the name.
/// </summary>
internal sealed class ReferenceComparisonRule : NamedDicomElementBase
{
    public ReferenceComparisonRule()
        : base(StringTable.GetString(1522938118))
    {
    }

    public override bool Matches(IScopedConfig config, string name)
    {
        return (object)config.GetOwner() == (object)config.GetMetadata();
    }
}
