/*
 * Receives hyperlink events from its FieldEventSink base and writes them as markup through the
 * shared node visitor. WriteHyperlink opens an element with its attributes and properties, and
 * CloseHyperlink ends it, so the two must come in pairs, with the class tracker pushed and popped
 * around each link. ValidateBookmark reports whether an internal link points to an existing
 * bookmark.
 */
using ZenbeMex;
using System;
internal sealed class FieldWriter : FieldEventSink
{
    private readonly INodeVisitor3 writer;
    private readonly DocumentBase document;
    private readonly CssClassTracker classTracker;
    private readonly bool encodeUrls;
    private readonly bool validateBookmarks;
    internal FieldWriter(DocumentBase document, bool validateBookmarks, bool encodeUrls, INodeVisitor3 writer, CssClassTracker classTracker)
    {
        this.document = document;
        this.validateBookmarks = validateBookmarks;
        this.writer = writer;
        this.classTracker = classTracker;
        this.encodeUrls = encodeUrls;
    }
    protected override void WriteHyperlink(string address, string target, string title, bool addExtraStyle)
    {
        // Popped again in CloseHyperlink; nested links push one level each.
        classTracker.Push();
        writer.GetRoot().StartElement(StringTable.GetString(1247024265));
        if (encodeUrls)
        {
            // Encoding happens before the attribute is written, so the markup carries the encoded
            // address.
            address = UrlHelper.Encode(address);
        }
        writer.GetRoot().WriteAttribute(StringTable.GetString(1247103682), address);
        // A null or empty target or title writes no attribute at all.
        if (StringHelper.HasChars(target))
        {
            writer.GetRoot().WriteAttribute(StringTable.GetString(1247108533), target);
        }
        if (StringHelper.HasChars(title))
        {
            writer.GetRoot().WriteAttribute(StringTable.GetString(1247037779), title);
        }
        // One property is always applied; the second pair is added only when addExtraStyle is set.
        PropertyBag7 properties = new PropertyBag7();
        properties.Add(StringTable.GetString(1247103498));
        if (addExtraStyle)
        {
            properties.Add(StringTable.GetString(1247676401), StringTable.GetString(1247031850));
        }
        writer.GetContext().ApplyProperties(properties);
    }
    protected override void CloseHyperlink()
    {
        writer.GetRoot().EndElement(StringTable.GetString(1247024265));
        classTracker.Pop();
    }
    protected override bool ValidateBookmark(string address, bool isExternal)
    {
        // Only internal addresses that start with the marker are checked, and only when validation
        // is on; every other address counts as valid.
        if (!isExternal && validateBookmarks && address.StartsWith(StringTable.GetString(1247086518), StringComparison.Ordinal))
        {
            // Drops the one-character marker to get the bookmark name that is looked up.
            string bookmarkName = address.Substring(1);
            if (BookmarkLookup.Find(document, bookmarkName) == null)
            {
                return false;
            }
        }
        return true;
    }
    protected override HyperlinkKey BeginScope(HyperlinkKey key)
    {
        return writer.Adopt(key);
    }
}
