/*
 * Lays out a math function as two internal items, a name and an argument, and routes each added
 * child to one of them by its math object type. LayoutChildren positions the name relative to the
 * argument, runs the base child layout, then calls LayoutAdjuster again when dgzp holds and the
 * argument's fkey exceeds dgzs. UpdateLayout then widens the name's bounds by a gap.
 */
using System.Drawing;

internal sealed class FunctionLayout : LayoutItem2
{
    private readonly LayoutItem2 functionName;
    private readonly LayoutItem2 argument;

    internal FunctionLayout(MathContext d, ZenbeMex.Math.OfficeMath e) : base(d, e)
    {
        functionName = new LayoutItem2(d, e);
        argument = new LayoutItem2(d, e);
        base.AddChild(functionName);
        base.AddChild(argument);
    }

    internal override void UpdateLayout()
    {
        base.UpdateLayout();
        bool d = SymbolCatalog.ctvl(argument);
        // The gap is 8.5% of afhn, or zero when SymbolCatalog.ctvl holds for the argument; with
        // afhn 10 the name width becomes dgzf plus 0.85.
        float e = dgyl().afhn() * (d ? 0.000000f : 0.085000f);
        float x = functionName.dgzf() + e;
        System.Drawing.RectangleF y = functionName.dgzr();
        functionName.dgxs(new System.Drawing.RectangleF(y.X, y.Y, x, y.Height));
    }

    internal override void AddChild(LayoutItem2 d)
    {
        switch (d.dgyo().fgyi().agdw())
        {
            case ZenbeMex.Math.MathObjectType.Argument:
            argument.AddChild(d);
            return;
            case ZenbeMex.Math.MathObjectType.FunctionName:
            functionName.AddChild(d);
            return;
            default:
            throw new System.ArgumentException(StringTable2.Lookup(-2076762085));
        }
    }

    protected override void LayoutChildren()
    {
        ArrangeFunctionName();
        base.LayoutChildren();
        if (dgzp() && argument.fkey > dgzs())
        {
            LayoutAdjuster.abjn(this);
        }
    }

    private void ArrangeFunctionName()
    {
        argument.dgxs();
        if (!dgzp())
        {
            return;
        }
        float d = dgyp().cfwj();
        bool y = argument.fkey > dgzs();
        // Example: with cfwj 10, cfvy 4, dgzg 0 and an argument not taller than dgzs, the offsets
        // are 10 and (10 - 4) / 2 = 3. A taller argument gives dgzs + 4 and 0.
        float e = y ? dgzs() + dgyp().cfvy() : dgzg() == 0 ? d : 0.000000f;
        float x = !y && dgzg() == 0 ? (d - dgyp().cfvy()) / 2.000000f : 0.000000f;
        LayoutAdjuster.abjn(functionName, e, x);
    }

    protected override void NotifyEnter()
    {
        LayoutAdjuster.abjp(this);
    }

    protected override void NotifyLeave()
    {
        LayoutAdjuster.abjq(this);
    }
}
