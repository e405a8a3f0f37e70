/*
 * Reads an XML table of contents from a shared XmlReader into a flat list of TocItem entries in
 * document order. A nested list element below the start depth hands the reader to a recursive
 * parser whose entries sit one level deeper than the last entry and are appended right after it.
 * For each node, Run checks for nesting, captures title text, emits an entry on a link element and
 * records the element name, in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;

internal sealed class TocParser
{
    private readonly XmlReader reader;

    private readonly IList<string> pages;

    private readonly string basePath;

    private readonly List<TocItem> items;

    private readonly int startDepth;

    private readonly int itemDepth;

    private string titleText;

    private string elementName;

    private TocParser(XmlReader reader, IList<string> pages, string basePath, TocItem parent)
    {
        this.reader = reader;
        this.pages = pages;
        this.basePath = basePath;
        items = new List<TocItem>();
        titleText = null;
        elementName = null;
        // The loop ends once the reader moves above this depth, leaving the subtree it began in,
        // or the input runs out.
        startDepth = reader.Depth;
        itemDepth = parent == null ? 0 : parent.Depth + 1;
    }

    public static List<TocItem> Parse(XmlReader reader, IList<string> pages, string basePath)
        => Parse(reader, pages, basePath, null);

    private static List<TocItem> Parse(XmlReader reader, IList<string> pages, string basePath, TocItem parent)
    {
        var parser = new TocParser(reader, pages, basePath, parent);
        parser.Run();
        return parser.items;
    }

    private static string StripAnchor(string link)
    {
        if (string.IsNullOrEmpty(link)) return string.Empty;
        var anchorIndex = link.IndexOf('#');
        // A leading '#' at index 0 leaves the link whole, while 'a.html#s' becomes 'a.html'.
        if (anchorIndex <= 0) return link;
        return link.Substring(0, anchorIndex);
    }

    /// <summary>Gets the last entry from the list.</summary>
    /// <returns>Last entry. If not found null.</returns>
    private TocItem GetLastItem()
    {
        if (items.Count > 0) return items[items.Count - 1];
        return null;
    }

    private void Run()
    {
        do
        {
            // Nesting runs first so the later steps see the node on which the inner parser
            // stopped.
            ReadEntries();
            CaptureTitleText();
            AddEntry();
            TrackElementName();
        }
        while (reader.Read() && reader.Depth >= startDepth);
    }

    public void ReadEntries()
    {
        if (reader.NodeType == XmlNodeType.Element && reader.Name == ResourceStrings.GetString(844075532) && reader.Depth > startDepth)
        {
            // Children take their depth from the last entry, so a nested list before any entry is
            // rejected.
            if (items.Count == 0) throw new GalnoRasParserException(ResourceStrings.GetString(844075387));
            items.AddRange(Parse(reader, pages, basePath, GetLastItem()));
        }
    }

    public void CaptureTitleText()
    {
        if (elementName == ResourceStrings.GetString(844075282) && reader.NodeType == XmlNodeType.Text) titleText = reader.Value;
    }

    public void AddEntry()
    {
        if (reader.NodeType == XmlNodeType.Element && reader.Name == ResourceStrings.GetString(844075271))
        {
            var link = reader.GetAttribute(ResourceStrings.GetString(844075317));
            // An unmatched path gives -1, which is stored as a null page index.
            var pageIndex = pages.IndexOf(Path.Combine(basePath, StripAnchor(link)));
            items.Add(new TocItem(itemDepth, titleText, pageIndex == -1 ? (int?)null : pageIndex));
            titleText = null;
        }
    }

    public void TrackElementName()
    {
        if (reader.NodeType == XmlNodeType.Element) elementName = reader.Name;
    }
}
