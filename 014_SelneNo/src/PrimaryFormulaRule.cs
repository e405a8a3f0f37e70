/*
 * A chained matching rule that starts on any of three ASCII byte sequences, ends on one, and has a
 * single FirstRuleElement child. Each time that child is accepted, its text is saved as a Formula
 * condition entry in the rule's formula store.
 */
using System.Text;

internal sealed class PrimaryFormulaRule : ChainedRuleBase
{
    private ContextHolder4 formulaStore;

    public PrimaryFormulaRule(DecodeContext context, ChainedRuleBase parent)
        : base(context, parent)
    {
        this.endTokens = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480492)) };
        this.startTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480332)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480343)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480353))
        };
        this.SetChildren(new PatternNode[] { new FirstRuleElement(context, this) });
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
        // A fresh store is created before the base reset. The store is null until this method or
        // SetFormulaStore runs, and Accept depends on it.
        this.formulaStore = new ContextHolder4();
        base.ResetState();
    }

    protected override void Advance(int count)
    {
        base.Advance(count);
    }

    public override void Accept(object item)
    {
        FirstRuleElement element = item as FirstRuleElement;
        if (element != null)
        {
            ConditionEntry entry = new ConditionEntry();
            entry.SetText(element.GetText());
            entry.SetKind(ConditionKind.Formula);
            this.GetFormulaStore().GetContext().Add(entry);
        }

        // Every item, whether or not it matched above, is still passed on to the base Accept.
        base.Accept(item);
    }
}
