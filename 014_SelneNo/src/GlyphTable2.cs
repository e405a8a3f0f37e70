/*
 * Parsing rule with decoded ASCII open and close tokens and a single text-writer child. Each
 * text-writer node it visits is copied into a condition entry of kind None and appended to a
 * container. Initialize replaces that container, discarding entries from any earlier pass.
 */
using System.Text;

internal sealed class GlyphTable2 : ChainedRuleBase {
    private ContextHolder4 container;

    public GlyphTable2(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
    {
        CloseTokens = new[] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480385)) };
        OpenTokens = new[] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481170)), Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481215)), Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481099)) };

        SetChildren(new PatternNode[] { new AsciiTextWriter(context, this) });
    }

    public ContextHolder4 GetContainer()
    {
        return container;
    }

    public void SetContainer(ContextHolder4 value)
    {
        container = value;
    }

    public override void Initialize()
    {
        // The container is replaced before base initialisation runs, so no entries carry over
        // between passes.
        container = new ContextHolder4();

        base.Initialize();
    }

    protected override void ApplyLevel(int level)
    {
        base.ApplyLevel(level);
    }

    public override void VisitNode(object node)
    {
        // Both casts yield the same object: x decides whether the node is a text writer, and c
        // supplies the text. The container must already be set, here or through SetContainer,
        // before a text-writer node is visited.
        var x = node as AsciiTextWriter;

        var c = node as AsciiTextWriter;

        if (x != null)
        {
            var d = new ConditionEntry();

            d.SetText(c.GetText());
            d.SetKind(ConditionKind.None);

            container.GetContext().Add(d);
        }

        base.VisitNode(node);
    }
}
