/// <summary>
/// Defines the tab-size property: a decoded name, the TabSize kind, a false IsDefault, and
/// DefaultTabSize as the default key.
/// </summary>
internal sealed class TabSizeSettings : IListItemBase2
{
    public override string FormatName() => StringDecoder.DecodeString(312676029);

    public override CssProperty TabStyle() => CssProperty.TabSize;

    public override bool IsDefault() => false;

    public override ValueBase DefaultKey() => ValueCatalog.StandardProperties.DefaultTabSize;
}
