/*
 * Acts as a chained rule with a GlyphTable2 child and a SecondaryFormulaRule child. When either
 * child is accepted, the table it yields is stored in the matching field before the value goes to
 * the base class. ResetState replaces both tables with empty holders.
 */
using System.Text;

internal sealed class CompositeTableRule : ChainedRuleBase
{
    private ContextHolder4 primaryTable;
    private ContextHolder4 secondaryTable;

    public CompositeTableRule(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
    {
        this.boow = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481216)) };
        this.boov = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481260)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481272)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481159))
        };
        // The children are set in this order, with the glyph table first and the formula rule
        // second.
        SetChildren(new PatternNode[] { new GlyphTable2(context, this), new SecondaryFormulaRule(context, this) });
    }

    public ContextHolder4 GetPrimaryTable()
    {
        return primaryTable;
    }

    public void SetPrimaryTable(ContextHolder4 value)
    {
        primaryTable = value;
    }

    public ContextHolder4 GetSecondaryTable()
    {
        return secondaryTable;
    }

    public void SetSecondaryTable(ContextHolder4 value)
    {
        secondaryTable = value;
    }

    public override void ResetState()
    {
        // Both tables are replaced before base.ResetState runs, so the tables from an earlier pass
        // are not kept.
        primaryTable = new ContextHolder4();
        secondaryTable = new ContextHolder4();
        base.ResetState();
    }

    protected override void Advance(int count)
    {
        base.Advance(count);
    }

    public override void Accept(object value)
    {
        // The dispatch is by runtime type. Any other value changes neither table and is only
        // passed to base.Accept.
        GlyphTable2 glyphTable = value as GlyphTable2;
        if (glyphTable != null)
        {
            primaryTable = glyphTable.btwu();
        }
        else
        {
            SecondaryFormulaRule formulaRule = value as SecondaryFormulaRule;
            if (formulaRule != null)
            {
                secondaryTable = formulaRule.GetFormulaStore();
            }
        }
        base.Accept(value);
    }
}
