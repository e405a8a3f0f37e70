/// <summary>
/// Describes the text-justify property and its values.
/// </summary>
internal sealed class TextJustifyProperty : PropertyBase
{
    #region Private static fields

    /// <summary>
    /// One map shared by all instances; the static constructor fills it once with keyword-to-value
    /// entries.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    #endregion

    #region  .ctor

    /// <summary>
    /// Initializes static members of the <see cref="TextJustifyProperty"/> class.
    /// </summary>
    static TextJustifyProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();

        valueMap.Set("auto", CssValues.CssValueSet.auad);
        valueMap.Set("none", CssValues.CssValueSet.auae);
        valueMap.Set("checkshdrall", CssValues.CssValueSet.aukx);
        // The keys are stored exactly as written; lookups use these strings as they stand.
        valueMap.Set("checkshdrall2", CssValues.CssValueSet.auky);
    }

    #endregion

    public override string PropertyName()
    {
        return "j2k";
    }

    public override CssProperty2 JustifyMode()
    {
        return CssProperty2.TextJustify;
    }

    public override bool IsJustified()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        // The default is the same value that the "auto" key maps to.
        return CssValues.CssValueSet.auad;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        // The shared static instance is returned, so a change made through it affects every
        // instance.
        return valueMap;
    }
}
