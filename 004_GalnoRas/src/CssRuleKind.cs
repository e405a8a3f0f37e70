/// <summary>
/// Kinds of CSS at-rules, from charset through font feature values, numbered from zero.
/// </summary>
internal enum CssRuleKind
{
    Charset,
    Import,
    Namespace,
    Media,
    Supports,
    Document,
    Page,
    FontFace,
    Keyframes,
    Viewport,
    CounterStyle,
    FontFeatureValues
}
