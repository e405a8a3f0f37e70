/// <summary>
/// Definition of the drop-initial-value property.
/// </summary>
internal sealed class DropInitialPropertyDefinition : TokenResolver
{
    /// <summary>
    /// The named entries.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> entries;

    /// <summary>
    /// Initializes static members of the <see cref="DropInitialPropertyDefinition"/> class.
    /// </summary>
    static DropInitialPropertyDefinition()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        // The static table holds one named entry mapped to the default drop-initial value.
        entries.Set(StringTable.GetString(1522935026), CssValues.CssValueSet.DefaultDropInitialValue);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DropInitialPropertyDefinition"/> class.
    /// </summary>
    public DropInitialPropertyDefinition()
    {
    }

    /// <summary>
    /// Gets the type name.
    /// </summary>
    /// <returns>The system.string.</returns>
    public override string GetTypeName()
    {
        return StringTable.GetString(1522946323);
    }

    /// <summary>
    /// Gets the property kind.
    /// </summary>
    /// <returns>The <see cref="CssProperty2"/>.</returns>
    public override CssProperty2 GetDisplayKind()
    {
        return CssProperty2.DropInitialValue;
    }

    /// <summary>
    /// Gets a value indicating whether the property is optional.
    /// </summary>
    /// <returns>The system.boolean.</returns>
    public override bool IsOptional()
    {
        // Not optional, unlike text-indent.
        return false;
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <returns>The <see cref="ValueCodeBase"/>.</returns>
    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.DefaultDropInitialValue;
    }

    /// <summary>
    /// Gets the named entries.
    /// </summary>
    /// <returns>The <see cref="NamedDictionary{ValueCodeBase}"/>.</returns>
    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Resolves the token and checks the code of a typed record.
    /// </summary>
    /// <param name="tree">The node tree.</param>
    /// <param name="resolver">The style resolver.</param>
    /// <returns>The <see cref="ValueCodeBase"/>.</returns>
    public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver)
    {
        var value = base.ResolveToken(tree, resolver);

        // Only values with code 1 are inspected further; any other code is returned unchecked.
        if (value.GetCode() == 1)
        {
            // The direct cast throws InvalidCastException if a code-1 value is not a TypedRecord.
            TypedRecord record = (TypedRecord)value;
            // Code2 23 and code2 1 are accepted; any other code2 is rejected as an invalid value
            // for the tree.
            if (record.GetCode2() == 23)
            {
                return value;
            }

            if (record.GetCode2() != 1)
            {
                throw this.CreateInvalidValueException(tree);
            }
        }

        return value;
    }
}
