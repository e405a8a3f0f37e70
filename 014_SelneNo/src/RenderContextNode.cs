/// <summary>
/// Table rule matcher bound to a style set, a record, rule options and a font factory.
/// </summary>
internal sealed class RenderContextNode : TableRuleMatcher
{
    /// <summary>
    /// Adds no behaviour; it passes all four arguments to the base matcher.
    /// </summary>
    internal RenderContextNode(StyleSetBase styles, RecordBase2 record, RuleOptions options, IFontFactory fontFactory)
        : base(styles, record, options, fontFactory)
    {
    }
}
