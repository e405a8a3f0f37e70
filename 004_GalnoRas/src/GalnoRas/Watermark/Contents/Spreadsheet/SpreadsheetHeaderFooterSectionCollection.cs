/*
 * Builds a read-only list with one section for each section type from Left through Right, all tied
 * to the same header/footer. Callers can fetch a section by its position or by its section type.
 * The type indexer only turns the type into an integer position, so it depends on the insertion
 * order used in the constructor.
 */
using System.Runtime.InteropServices;

using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    [ComVisible(false)]
    public class SpreadsheetHeaderFooterSectionCollection : ReadOnlyListBase<SpreadsheetHeaderFooterSection>
    {
        internal SpreadsheetHeaderFooterSectionCollection(SpreadsheetHeaderFooter headerFooterArg)
        {
            for (var sectionType = SpreadsheetHeaderFooterSectionType.Left;
                 sectionType <= SpreadsheetHeaderFooterSectionType.Right;
                 sectionType++)
            {
                // Each section is inserted at its type's integer value, which keeps list position
                // and type value equal for the indexer below.
                GetItems().Insert((int)sectionType, new SpreadsheetHeaderFooterSection(headerFooterArg, sectionType));
            }
        }

        public SpreadsheetHeaderFooterSection this[SpreadsheetHeaderFooterSectionType headerFooterSectionType]
        {
            get { return this[(int)headerFooterSectionType]; }
        }
    }
}
