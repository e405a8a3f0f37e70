/*
 * A chained matching rule that opens on one of three ASCII byte sequences, closes on one, and has
 * an AsciiTextBuffer as its only child. The child's text is kept as a Formula condition entry in
 * the formula store whenever the child is accepted.
 */
using System.Text;

internal sealed class SecondaryFormulaRule : ChainedRuleBase
{
    private ContextHolder4 formulaStore;

    public SecondaryFormulaRule(DecodeContext context, ChainedRuleBase parent)
        : base(context, parent)
    {
        this.endTokens = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480426)) };
        this.startTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481149)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481030)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481042))
        };
        this.SetChildren(new PatternNode[] { new AsciiTextBuffer(context, this) });
    }

    public ContextHolder4 GetFormulaStore()
    {
        return this.formulaStore;
    }

    public void SetFormulaStore(ContextHolder4 value)
    {
        this.formulaStore = value;
    }

    public override void ResetState()
    {
        // The store is replaced before the base reset runs. It stays null until this method or
        // SetFormulaStore is called, and Accept uses it.
        this.formulaStore = new ContextHolder4();
        base.ResetState();
    }

    protected override void Advance(int count)
    {
        base.Advance(count);
    }

    public override void Accept(object item)
    {
        AsciiTextBuffer buffer = item as AsciiTextBuffer;
        if (buffer != null)
        {
            ConditionEntry entry = new ConditionEntry();
            entry.SetText(buffer.GetText());
            entry.SetKind(ConditionKind.Formula);
            this.GetFormulaStore().GetContext().Add(entry);
        }

        // Items of any type still reach the base Accept after the check above.
        base.Accept(item);
    }
}
