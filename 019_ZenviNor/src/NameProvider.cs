/// <summary>
/// Supplies its type name from a fixed resource-string entry.
/// </summary>
internal sealed class NameProvider
    : ItemGroup5
{
    /// <inheritdoc/>
    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923715612);
    }
}
