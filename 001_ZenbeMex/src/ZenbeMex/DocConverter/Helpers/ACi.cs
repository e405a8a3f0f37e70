/*
 * Two writers copy a collection from the converter into its output stream, one entry per item. d
 * writes one entry per tab stop from converter.R(), and v writes one entry per item reached
 * through l().O3().f3. Each writes nothing for an empty collection. Otherwise a single header and
 * its entries sit between stream.g() calls.
 */
using ZenbeMex.DocConverter.Elements;
using ZenbeMex.Tables;

namespace ZenbeMex.DocConverter.Helpers
{
    internal static class ACi
    {
        internal static void d(SCi converter)
        {
            DCQ tabs = converter.R();

            ZCQ stream = converter.q();

            // With no tab stops nothing is written at all, not even the surrounding group.
            if (tabs.t() == 0)
            {
                return;
            }
            
            stream.g();
            stream.s(YFP.O(-746147584));

            // Every tab stop goes through the same T, L, Y, K sequence, with the stop passed to L.
            for (int tabIndex = 0; tabIndex < tabs.t(); ++tabIndex)
            {
                stream.T();
                stream.L(tabs[tabIndex]);
                stream.Y();
                stream.K();

            }
            stream.I();
            stream.g();
        }

        internal static void v(SCi converter)
        {
            zCb info = converter.l().O3().f3;

            ZCQ stream = converter.q();

            // An empty collection leaves the stream untouched, as in d.
            if (info.n() == 0)
            {
                return;
            }

            stream.g();
            stream.A(YFP.O(-746112482));

            for (int i = 0; i < info.n(); ++i)
            {
                // Every item is written under the same key string, paired with the item value.
                stream.f(YFP.O(-746103130), info[i]);

            }
            stream.I();
            stream.g();
        }

    }
}
