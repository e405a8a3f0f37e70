/// <summary>
/// Holds shared identifiers for style kinds: ten come from ResourceKeys, and a base identifier
/// built from a pooled string has two children made with Branch. C# runs static field initializers
/// in textual order, so BaseStyle is set before the two fields that branch from it; moving those
/// lines above it would make them branch from null.
/// </summary>
abstract class StyleKeys
{
    public static readonly ObjectIdentifier Heading1 = ResourceKeys.ResourceKey038;
    public static readonly ObjectIdentifier Heading2 = ResourceKeys.ResourceKey039;
    public static readonly ObjectIdentifier Heading3 = ResourceKeys.ResourceKey040;
    public static readonly ObjectIdentifier Body = ResourceKeys.ResourceKey041;
    public static readonly ObjectIdentifier Caption = ResourceKeys.ResourceKey042;
    public static readonly ObjectIdentifier Footnote = ResourceKeys.ResourceKey043;

    public static readonly ObjectIdentifier Label = ResourceKeys.ResourceKey075;
    public static readonly ObjectIdentifier Hint = ResourceKeys.ResourceKey077;
    public static readonly ObjectIdentifier Warning = ResourceKeys.ResourceKey078;
    public static readonly ObjectIdentifier Error = ResourceKeys.ResourceKey079;

    public static readonly ObjectIdentifier BaseStyle = new ObjectIdentifier(StringPool.Lookup(-188232350));
    public static readonly ObjectIdentifier BoldStyle = BaseStyle.Branch(StringPool.Lookup(-187711090));
    public static readonly ObjectIdentifier ItalicStyle = BaseStyle.Branch(StringPool.Lookup(-187771486));
}
