/// <summary>
/// Defines the reader for the word-wrap CSS property. Empty values are allowed and the default is
/// Normal. A static registry, built once in the static constructor and shared by every instance,
/// maps two keyword strings to the Normal and BreakWord standard values.
/// </summary>
internal sealed class WrapTextOptionDefinition : AbstractValueReader
{
    #region Static Fields

    static readonly Registry<ValueBase> lookup;

    #endregion

    #region Constructors

    /// <summary>
    /// Static constructor
    /// </summary>
    static WrapTextOptionDefinition()
    {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.Normal);
        lookup.Add(StringDecoder.DecodeString(312699255), ValueCatalog.StandardProperties.BreakWord);
    }

    #endregion

    #region Methods

    public override string GetName()
    {
        return StringDecoder.DecodeString(312676515);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.WordWrap;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    /// <summary>
    /// Normal serves both as the root value and as one of the registry entries.
    /// </summary>
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Normal;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }

    #endregion
}
