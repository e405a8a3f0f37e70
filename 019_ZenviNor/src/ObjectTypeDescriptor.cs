/// <summary>
/// Describes a value type with a fixed lookup table.
/// </summary>
internal sealed class ObjectTypeDescriptor : TypedValueReader
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static ObjectTypeDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        // The only table entry maps one resource string to the same value that the default
        // creates.
        lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
    }

    /// <summary>
    /// Gets the keyword.
    /// </summary>
    /// <returns>The keyword.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return "*X";
    }

    /// <summary>
    /// Gets the type of the value.
    /// </summary>
    /// <returns>The type of the value.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.CueBefore;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        // The value is not constant, so callers read it through the lookup table.
        return false;
    }

    /// <summary>
    /// Creates the default value.
    /// </summary>
    /// <returns>The default value.</returns>
    public override CodedValue CreateDefault()
    {
        // Returns the same value as the single lookup table entry.
        return StyleCatalog.Primitives2.fjst;
    }

    /// <summary>
    /// Gets the lookup table.
    /// </summary>
    /// <returns>The lookup table.</returns>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
