/// <summary>
/// Supplies the attribute name as a string looked up from the resource string table.
/// </summary>
internal sealed class DefaultNameProvider3 : ResolverBase
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395212);
    }
}
