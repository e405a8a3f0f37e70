/*
 * Writes a document's divisions through the kUR writer as nested elements, and separately writes
 * an ACb source's values. WriteDivs hands the flat div list to WriteChildDivs with parent id 0.
 * That method picks the divs whose g() matches the parent id, and WriteDiv writes each one's id,
 * an optional flag, four format values and four nested entries. When T() is true, WriteDiv
 * recurses with the div's own u() as the parent id. Each jpiFv call is matched by jpiFO or jpiFc
 * in the same method, so the output nesting follows the call nesting.
 */
using ZenbeMex;
using ZenbeMex.Saving;

namespace ZenbeMex.Groups
{
    internal static class DivsWriter
    {
        internal static void WriteValues(ACb source, kUR writer, SaveFormat format)
        {
            // Only this prefix differs between Docx and other formats; it is substituted into
            // every element name below.
            string prefix = format == SaveFormat.Docx ? YFP.O(-745835794) : YFP.O(-746060240);
            writer.jpiFv(string.Format(YFP.O(-746582227), prefix));

            writer.B(string.Format(YFP.O(-746582243), prefix), IUb.B(source.i3));

            // The f3 entries come after i3, in index order, each under the same formatted name.
            for(int i = 0; i < source.f3.n(); i++)
            {
                writer.B(string.Format(YFP.O(-746582264), prefix), IUb.B(source.f3[i]));
            }

            writer.jpiFO();
        }

        internal static void WriteDivs(Document document, kUR writer)
        {
            // With no divs, nothing is written, not even the outer element.
            if (document.d3().e() == 0)
            {
                return;
            }

            writer.jpiFv(YFP.O(-746582785));
            WriteChildDivs(writer, document.d3(), 0);
            writer.jpiFc(YFP.O(-746582785));
        }

        private static void WriteChildDivs(kUR writer, vUZ divs, int parentId)
        {
            for (int i = 0; i < divs.e(); i++)
            {
                dUZ div = divs.u(i);
                // Every call scans the whole list, so a div whose g() matches no written div's u()
                // is never output.
                if (div.g() == parentId)
                {
                    WriteDiv(writer, divs, div);
                }
            }
        }

        private static void WriteDiv(kUR writer, vUZ divs, dUZ div)
        {
            writer.jpiFv(YFP.O(-746582804));
            writer.Y(YFP.O(-746452430), div.u());

            // For cUZ.iY no flag is written; otherwise GY selects one name and every other value
            // selects the second.
            if (div.M() != cUZ.iY)
            {
                writer.kURiFI(div.M() == cUZ.GY ? YFP.O(-746582848) : YFP.O(-746582832), true);
            }

            SUb format = div.N();
            writer.c(YFP.O(-746582861), format.B(1592));
            writer.c(YFP.O(-746582877), format.B(1593));
            writer.c(YFP.O(-746582884), format.B(1594));
            writer.c(YFP.O(-746582909), format.B(1595));

            writer.jpiFv(YFP.O(-746582915));
            writer.S(YFP.O(-746523168), format.gK());
            writer.S(YFP.O(-746523180), format.eK());
            writer.S(YFP.O(-746523175), format.NK());
            writer.S(YFP.O(-746523192), format.YK());
            writer.jpiFO();

            if (div.T())
            {
                writer.jpiFv(YFP.O(-746582932));
                WriteChildDivs(writer, divs, div.u());
                writer.jpiFc(YFP.O(-746582932));
            }

            writer.jpiFO();
        }
    }
}
