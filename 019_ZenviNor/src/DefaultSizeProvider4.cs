/// <summary>
/// Provides a default size.
/// </summary>
internal sealed class DefaultSizeProvider4 : RegisteredEntity
{
    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <returns>  Default value. </returns>
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultValue()
    {
        // The fixed default value is 156.
        return 156.0;
    }

    /// <summary>  Gets the name of the value. </summary>
    /// <value>   The name of the value. </value>
    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452527);
    }
}
