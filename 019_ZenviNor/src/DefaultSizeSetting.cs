/// <summary>
/// Registered entity with a fixed default value of 58 and a label read from ResourceStrings2.
/// </summary>
internal sealed class DefaultSizeSetting : RegisteredEntity
{
    internal override double GetDefaultValue()
    {
        return 58d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923457672);
    }
}
