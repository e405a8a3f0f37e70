/// <summary>
/// Rule that adds colour and underline attributes to matching nodes.
/// </summary>
internal sealed class RequestFilter : RuleBase
{
    private readonly MatchContext context;
    private readonly bool checkTarget;
    private readonly ColorValue2 linkColor;
    internal static readonly ColorValue2 DefaultColor = new ColorValue2(0, 0, 238);

    /// <summary>
    /// Initializes a new instance of the RequestFilter class.
    /// </summary>
    /// <param name="context">The match context.</param>
    /// <param name="checkTarget">Whether the target attribute is inspected.</param>
    internal RequestFilter(MatchContext context, bool checkTarget)
    {
        this.context = context;
        this.checkTarget = checkTarget;
        // When the target attribute is checked, a different colour from the default is used. The
        // default is RGB 0, 0, 238.
        this.linkColor = this.checkTarget ? ColorValue2.dhwx : DefaultColor;
    }

    /// <summary>
    /// Applies the rule to a node.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="sink">The sink receiving the attributes.</param>
    protected override void ApplyFilter(IStyledNode2 node, RuleSink sink)
    {
        // Nodes without this attribute are left untouched and get neither colour nor underline.
        if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076936368)) == null)
        {
            return;
        }

        if (this.checkTarget)
        {
            string x = ((INode2)node).GetAttribute(StringTable2.Lookup(-2076937115));
            // A missing or invalid attribute value falls back to the default bag, so the two
            // lookups below still run safely.
            PropertyBag5 y = StringHelper.IsValid(x) ? FieldCodeParser2.ParseBlock(x, this.context) : PropertyBag5.Default2;
            // If either of these entries is present in the parsed value, the node is skipped.
            if (StringHelper.IsValid(y.fbeb(StringTable2.Lookup(-2076190287))))
            {
                return;
            }

            if (StringHelper.IsValid(y.fbeb(StringTable2.Lookup(-2076190245))))
            {
                return;
            }
        }

        // Colour is added before the underline attribute. Both are always added together for a
        // node that passes the checks.
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076904382), (ValueKind3)RgbColor2.FromColor(this.linkColor)));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076432196), (EvalResult)new BuiltInValues((ValueKind3)ValueKind3.cjdl)));
    }
}
