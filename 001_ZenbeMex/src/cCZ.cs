/*
 * Builds a dCZ from the current element by reading its attributes and then its child elements, and
 * hands the result to context.TK().m. Child elements are chosen by name: one goes to vCZ.v, two
 * others are parsed by fC7.d into V or U, and the rest are skipped.
 */
using ZenbeMex;
using ZenbeMex.Layout;

internal static class cCZ
{
    internal static void d(OCZ context)
    {
        dCZ target = new dCZ();
        // Attributes are applied before any child content is read.
        ReadAttributes(context, target);
        ReadElements(context, target);
        context.TK().m(target, context.o(), true);
    }

    private static void ReadElements(OCZ context, dCZ target)
    {
        bCZ reader = context.YK();
        while (reader.t(YFP.O(-746564535)))
        {
            string name = reader.s();
            if (name == YFP.O(-746089982))
            {
                vCZ.v(context, target);
            }
            else if (name == YFP.O(-746087689))
            {
                target.V(fC7.d(context, name));
            }
            else if (name == YFP.O(-746087710))
            {
                target.U(fC7.d(context, name));
            }
            else
                { reader.TUbiFb(); }
        }
    }

    private static void ReadAttributes(OCZ context, dCZ target)
    {
        bCZ reader = context.YK();
        while (reader.I())
        {
            if (reader.s() == YFP.O(-745893540))
                { target.n(reader.r()); }
            else if (reader.s() == YFP.O(-746087715))
                { context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746087730)); }
        }
    }
}
