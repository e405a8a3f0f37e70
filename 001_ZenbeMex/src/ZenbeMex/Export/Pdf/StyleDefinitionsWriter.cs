/*
 * Writes the document's style table through the context's writer. It first writes the
 * collection-wide defaults, then each style whose JCb.H value passes MN.t, emitting only the
 * properties that differ from those defaults.
 */
namespace ZenbeMex.Export.Pdf
{
    internal static class StyleDefinitionsWriter
    {
        internal static void Write(SCi context)
        {
            ZCQ writer = context.q();
            pUZ styles = context.l().Styles.C();
            writer.s(YFP.O(-746147291));
            writer.f(YFP.O(-746108172), styles.L());
            writer.E(YFP.O(-746108202), styles.M());
            writer.E(YFP.O(-746108222), styles.K());
            writer.E(YFP.O(-746108230), styles.I());
            writer.E(YFP.O(-746108270), styles.T());
            writer.f(YFP.O(-746108335), styles.r());
            writer.s(YFP.O(-746114382));
            for (int i = 0; i < styles.i(); i++)
            {
                jUZ style = styles.w(i);
                string val = JCb.H(style.O(), string.Empty);
                if (MN.t(val))
                {
                    if (style.e() != styles.K())
                    {
                        writer.E(YFP.O(-746108273), style.e());
                    }
                    if (style.N() != styles.I())
                    {
                        writer.E(YFP.O(-746108316), style.N());
                    }
                    if (style.g() != styles.T())
                    {
                        writer.E(YFP.O(-746108337), style.g());
                    }
                    if (style.I() != styles.r())
                    {
                        writer.f(YFP.O(-746108359), style.I());
                    }
                    if (style.u() != styles.M())
                    {
                        writer.E(YFP.O(-746108187), style.u());
                    }
                    writer.L(val);
                    writer.Y();
                }
            }
            // One I() call for each of the two s() calls above, in reverse order.
            writer.I();
            writer.I();
        }
    }
}
