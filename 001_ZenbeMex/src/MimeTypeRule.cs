/// <summary>
/// Adds style setters for a node: two fixed setters with Inherit and Initial every time, then
/// possibly a third chosen by an attribute value.
/// </summary>
internal sealed class MimeTypeRule : RuleBase
{
    protected override void ApplyRules(IStyledNode2 info, RuleSink setter)
    {
        setter.AddSetter(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Inherit));
        setter.AddSetter(new NamedAttribute(StringTable2.Lookup(-2076430212), ValueKind3.Initial));
        // info must also implement INode2 or the cast throws; lower-casing makes the match ignore
        // case, three values map to Transparent, one to Auto, and any other adds no third setter.
        var shading = ((INode2)info).GetAttributeOrDefault(StringTable2.Lookup(-2076325607), string.Empty).ToLowerInvariant();
        if (shading == StringTable2.Lookup(-2076939414)
            || shading == StringTable2.Lookup(-2076939395)
            || shading == StringTable2.Lookup(-2076799633))
        {
            setter.AddSetter(new NamedAttribute(StringTable2.Lookup(-2076441227), ValueKind3.Transparent));
        }
        else if (shading == StringTable2.Lookup(-2076799589))
        {
            setter.AddSetter(new NamedAttribute(StringTable2.Lookup(-2076441227), ValueKind3.Auto));
        }
    }
}
