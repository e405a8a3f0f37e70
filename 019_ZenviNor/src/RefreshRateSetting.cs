/// <summary>
/// Registered entity with default value 60 and a resource-string label.
/// </summary>
internal sealed class RefreshRateSetting : RegisteredEntity
{
    internal override double GetDefaultValue()
    {
        return 60d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452458);
    }
}
