/// <summary>
/// Registered entity with a size of 70.
/// </summary>
internal sealed class SizeSeventyProvider : RegisteredEntity
{
    /// <summary>
    /// Gets the size.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize() { return 70.0; }

    /// <inheritdoc/>
    internal override string GetLabel()
    {
        // The label comes from the resource table, not from the size.
        return ResourceStrings2.GetString(-923452741);
    }
}
