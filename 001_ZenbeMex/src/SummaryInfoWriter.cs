/*
 * Emits the summary properties as a fixed sequence of named elements through a ReportWriter
 * created from the sheet writer. Values come from the document's built-in properties where the
 * code uses them, and from constants elsewhere.
 */
using ZenbeMex.Properties;

/// <summary>
/// Writes standard document properties as a summary part.
/// </summary>
internal static class SummaryInfoWriter
{
    internal static void WriteSummary(XlsxSheetWriter sheetWriter)
    {
        ReportWriter writer = sheetWriter.CreateWriter(StringTable2.Lookup(-2076421432), StringTable2.Lookup(-2076421392), StringTable2.Lookup(-2077010992));
        writer.WriteEmptyPart();
        BuiltInDocumentProperties props = sheetWriter.GetDocument().BuiltInDocumentProperties;

        writer.WriteElement(StringTable2.Lookup(-2076405247), StringTable2.Lookup(-2076684062));
        // Security is written as its integer value.
        writer.WriteElement(StringTable2.Lookup(-2076405193), (int)props.Security);
        // Several element names reuse the string-table keys that DocumentPropertiesSerializer maps
        // to document summary codes 11, 14, 15, 16, 19 and 22; the four flag-like elements among
        // them all get the same constant.
        writer.WriteElement(StringTable2.Lookup(-2076321308), StringTable2.Lookup(-2076897058));
        // Manager and HyperlinkBase go through WriteOptionalElement, while Company always uses
        // WriteElement.
        writer.WriteOptionalElement(StringTable2.Lookup(-2076991500), props.Manager);
        writer.WriteElement(StringTable2.Lookup(-2076783062), props.Company);
        writer.WriteElement(StringTable2.Lookup(-2076321296), StringTable2.Lookup(-2076897058));
        writer.WriteElement(StringTable2.Lookup(-2076321772), StringTable2.Lookup(-2076897058));
        writer.WriteOptionalElement(StringTable2.Lookup(-2076321719), props.HyperlinkBase);
        writer.WriteElement(StringTable2.Lookup(-2076321788), StringTable2.Lookup(-2076897058));
        writer.WriteElement(StringTable2.Lookup(-2076405230), ValueConverter8.FormatVersion(983040));
        // Called last, after every element has been written.
        writer.WriteEnd();
    }
}
