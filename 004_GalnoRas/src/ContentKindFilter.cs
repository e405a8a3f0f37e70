/*
 * Reports support for the Text, Search, Highlight and Structure features. It reads the document's
 * stream as whole-document text or as a structure reader.
 */
using System.IO;
using GalnoRas.Parser.Options;

internal sealed class ContentKindFilter : DocumentParserBase
{
    public override bool SupportsFeature(string feature)
    {
        if (feature == "Text")
            return true;
        if (feature == "Search")
            return true;
        if (feature == "Highlight")
            return true;
        return feature == "Structure";
    }

    public override TextReader GetText(int? pageIndex, TextOptions options)
    {
        if (!pageIndex.HasValue)
            return StreamBuffer.ReadAsText(this.GetDocument().GetStream());
        // A specific page index gets null here, not that page's text. Only a null index reads the
        // stream as text.
        return (TextReader)null;
    }

    protected override IChangeSession CreateStructureReader()
    {
        ElementReader reader = new ElementReader(this.GetDocument().GetStream());
        return reader;
    }
}
