/// <summary>
/// Describes the background-image CSS property. It reports its kind, that it is writable, a display
/// name from the string table and a default token. A static constructor fills one shared token map,
/// and every instance returns that map from GetTokenMap.
/// </summary>
internal sealed class BackgroundImageProperty : LinearGradientParser
{
    #region Static Fields

    /// <summary>
    /// The default tokens
    /// </summary>
    private static NamedDictionary<ValueCodeBase> defaultTokens;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes static members of the <see cref="BackgroundImageProperty" /> class.
    /// </summary>
    static BackgroundImageProperty()
    {
        defaultTokens = new NamedDictionary<ValueCodeBase>();
        // The map's single entry points at the same value that GetDefaultToken returns, so the
        // named token and the default agree.
        defaultTokens.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
    }

    public BackgroundImageProperty()
    {
    }
    #endregion

    #region Properties

    public override string GetDisplayName()
    {
        return StringTable.GetString(1522937065);
    }

    public override CssProperty2 GetPropertyKind()
    {
        return CssProperty2.BackgroundImage;
    }

    public override bool IsReadOnly()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultToken()
    {
        return CssValues.CssValueSet.auae;
    }

    /// <summary>
    /// Gets the token map.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetTokenMap()
    {
        return defaultTokens;
    }
    #endregion
}
