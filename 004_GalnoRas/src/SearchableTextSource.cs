/*
 * Exposes a parsed document as plain text for the Text, Search and Highlight features.
 */
using System.IO;
using GalnoRas.Parser.Options;

internal sealed class SearchableTextSource : DocumentParserBase
{
    public override bool SupportsFeature(string type)
    {
        if (type == "Text" || type == "Search" || type == "Highlight")
        {
            return true;
        }
        return false;
    }

    public override TextReader GetText(int? nMarkpieceIndex, TextOptions options)
    {
        // Text is given only for the whole document; any index value returns null.
        if (nMarkpieceIndex == null)
        {
            return new XmlToTextReader(GetDocument().GetXmlReader(), false);
        }
        return null;
    }
}
