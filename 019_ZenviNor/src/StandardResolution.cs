/// <summary>
/// Registered entity with a fixed resolution of 72 and a label taken from the resource strings.
/// </summary>
sealed class StandardResolution : RegisteredEntity
{
    internal override double GetResolution()
    {
        return 72;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923457759);
    }
}
