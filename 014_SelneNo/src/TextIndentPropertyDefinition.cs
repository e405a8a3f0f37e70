/// <summary>
/// Definition of the text-indent property.
/// </summary>
internal sealed class TextIndentPropertyDefinition : AbstractTypeResolver
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TextIndentPropertyDefinition"/> class.
    /// </summary>
    public TextIndentPropertyDefinition()
    {
    }

    /// <summary>
    /// Gets the type name.
    /// </summary>
    /// <returns>The system.string.</returns>
    public override string GetTypeName()
    {
        // Each property definition pairs a type name with a CssProperty2 kind and a default value.
        return StringTable.GetString(1522935266);
    }

    /// <summary>
    /// Gets the property kind.
    /// </summary>
    /// <returns>The <see cref="CssProperty2"/>.</returns>
    public override CssProperty2 GetDisplayKind()
    {
        return CssProperty2.TextIndent;
    }

    /// <summary>
    /// Gets a value indicating whether the property is optional.
    /// </summary>
    /// <returns>The system.boolean.</returns>
    public override bool IsOptional()
    {
        // Optional, unlike drop-initial-value, so the default below can stand in when the property
        // is not given.
        return true;
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <returns>The <see cref="ValueCodeBase"/>.</returns>
    public override ValueCodeBase GetDefaultValue()
    {
        // The default comes from the shared CssValueSet rather than a new value.
        return CssValues.CssValueSet.DefaultTextIndent;
    }
}
