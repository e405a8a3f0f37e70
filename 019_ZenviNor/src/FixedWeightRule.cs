/// <summary>
/// Registered entity with a constant weight of 114.0 and a label looked up from ResourceStrings2.
/// </summary>
internal sealed class FixedWeightRule : RegisteredEntity
{
    internal override double GetWeight()
    {
        return (114.0);
    }

    internal override string GetLabel()
    {
        return (ResourceStrings2.GetString(-923453350));
    }
}
