/// <summary>
/// Describes the CssProperty.TextIndent property to the resolver: IsEnabled returns true
/// unconditionally, and the default value is the standard zero value from ValueCatalog.
/// </summary>
internal sealed class TextIndentOption : NullAwareKindResolver
{
    #region Methods

    public override string DisplayName()
    {
        return StringDecoder.DecodeString(312703397);
    }

    public override CssProperty Kind()
    {
        return CssProperty.TextIndent;
    }

    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueBase DefaultValue()
    {
        return ValueCatalog.StandardProperties.Zero;
    }

    #endregion
}
