/// <summary>
/// Entity with the fixed Score 52 and a label taken from the resource strings.
/// </summary>
internal sealed class SecondaryRule : RegisteredEntity
{
    internal override double Score
    {
        get { return 52; }
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923451711);
    }
}
