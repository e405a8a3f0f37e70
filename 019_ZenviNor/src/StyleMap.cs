/// <summary>
/// Map of predefined styles
/// </summary>
internal sealed class StyleMap : NamedValueReader2
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static StyleMap()
    {
        lookupTable = new Registry2<CodedValue>();
        // Keys are matched exactly as written, including the Cyrillic first key and the digits in
        // the last two.
        lookupTable.Add("ЛИНИИ", StyleCatalog.Primitives2.Lines);
        lookupTable.Add("CROSS", StyleCatalog.Primitives2.Cross);
        lookupTable.Add("CLAY", StyleCatalog.Primitives2.Clay);
        lookupTable.Add("BRASS", StyleCatalog.Primitives2.Brass);
        lookupTable.Add("BRICK", StyleCatalog.Primitives2.Brick);
        lookupTable.Add("BOOT", StyleCatalog.Primitives2.Boot);
        lookupTable.Add("BRSTONE", StyleCatalog.Primitives2.BrStone);
        lookupTable.Add("BRHSTONE", StyleCatalog.Primitives2.BrhStone);
        lookupTable.Add("BRH1STONE", StyleCatalog.Primitives2.Brh1Stone);
        lookupTable.Add("BRHSTONE2", StyleCatalog.Primitives2.BrhStone2);
    }

    /// <summary>
    /// Gets the keyword.
    /// </summary>
    /// <value>The keyword.</value>
    public override string Keyword()
    {
        return "GeneralInnerLineHatch";
    }

    /// <summary>
    /// Gets the value type.
    /// </summary>
    /// <returns>Value type.</returns>
    public override CssProperty GetValueType()
    {
        return CssProperty.OutlineStyle;
    }

    /// <summary>
    /// Gets a value indicating whether the value is constant.
    /// </summary>
    /// <value> It is always false.</value>
    public override bool IsConstant()
    {
        return false;
    }

    /// <summary> 
    /// Gets the default value.
    /// </summary>
    /// <returns>
    /// Default value
    /// </returns>
    public override CodedValue CreateDefault()
    {
        // The default is the same Lines value stored under the first key.
        return StyleCatalog.Primitives2.Lines;
    }

    /// <summary>
    /// Gets the predefined values
    /// </summary>
    /// <returns>Predefined values.</returns>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return StyleMap.lookupTable;
    }


}
