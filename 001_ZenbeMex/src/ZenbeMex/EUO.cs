/*
 * Reads named child elements through a reader obtained from context and stores recognised values
 * on the document's ACb properties. Some names instead create a frameset, call gCk.v, or walk
 * nested elements. Names that are not recognised go to reader.TUbiFb(). context.oUCiFC() runs
 * after the loop, but only when a reader was returned.
 */
using ZenbeMex.Framesets;

namespace ZenbeMex;

internal static class EUO
{
    internal static void d(oUC context)
    {
        KUb reader = context.oUCiFD(context.y().K());
        // The early return also skips the oUCiFC call at the end.
        if (reader == null)
        {
            return;
        }

        ZenbeMex.DocumentBase wordDocument = context.hUCiFd();
        ACb presentationProperties = wordDocument.O3();
        // Each pass dispatches on the name from reader.s(). The names are compared with ==, which
        // is ordinal and case-sensitive.
        while (reader.t(YFP.O(-746453119)))
        {
            string name = reader.s();
            if (name == YFP.O(-746453420))
            {
                presentationProperties.g3 = reader.I();
            }
            else if (name == YFP.O(-746453481))
            {
                presentationProperties.e3 = reader.I();
            }
            else if (name == YFP.O(-746452999))
            {
                presentationProperties.N3 = reader.I();
            }
            else if (name == YFP.O(-746453403))
            {
                presentationProperties.b3 = reader.U();
            }
            else if (name == YFP.O(-746453465))
            {
                presentationProperties.u3 = reader.I();
            }
            else if (name == YFP.O(-746453027))
            {
                presentationProperties.Y3 = reader.I();
            }
            else if (name == YFP.O(-746453071))
            {
                presentationProperties.M3 = reader.I();
            }
            else if (name == YFP.O(-746453386))
            {
                ZenbeMex.Framesets.Frameset frameset = new ZenbeMex.Framesets.Frameset();
                frameset.q((hU7)2);
                ((ZenbeMex.Document)wordDocument).C3(frameset);
                OCk.v(context, frameset, true);
            }
            else if (name == YFP.O(-746453426))
            {
                presentationProperties.m3 = reader.I();
                // This nested loop visits inner elements, and only the matching name sets O3,
                // after context.FK().n() has been called. m3 is read before this loop starts.
                while (((TUb)reader).I())
                {
                    if (reader.s() == YFP.O(-745917637))
                    {
                        context.FK().n();
                        presentationProperties.O3 = tUb.y(((TUb)reader).r());
                    }
                }
            }
            else if (name == YFP.O(-746453492))
            {
                // K3 stores the result of JCb.l applied to the raw value, not the value itself.
                presentationProperties.K3 = JCb.l(reader.U());
            }
            else if (name == YFP.O(-746453413))
            {
                gCk.v(context);
            }
            else if (name == YFP.O(-746453099))
            {
                presentationProperties.T3 = reader.X();
            }
            else
            {
                reader.TUbiFb();
            }
        }

        context.oUCiFC();
    }
}
