/*
 * Represents one named document entry with an optional path and a set of formatting, layout,
 * bookmark and metadata objects. Clone copies the entry together with its sub-objects, and
 * GetOrCreate finds or adds entries by key in a shared dictionary. FromBytes builds an entry whose
 * only content is metadata read from raw bytes. ResolveOutputPath rewrites the stored path between
 * its primary and alternate namespace forms when asked.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class DocumentEntry
{
    internal DocumentEntry(string name, string path)
    {
        this.name = name;
        this.path = path;
    }

    internal DocumentEntry Clone()
    {
        // MemberwiseClone copies every field by reference, so each non-null sub-object below is
        // replaced with its own copy; layout and the cache list are not replaced and stay shared
        // with the original.
        DocumentEntry data = (DocumentEntry)MemberwiseClone();
        if (bookmarks != null)
            data.bookmarks = bookmarks.Clone();
        if (style != null)
            data.Style = style.Copy();
        if (numbering != null)
            data.numbering = numbering.Clone();
        if (pageSetup != null)
            data.pageSetup = pageSetup.Clone();
        if (shading != null)
            data.shading = shading.Clone();
        if (options != null)
            data.options = options.Clone();
        if (metadata != null)
            data.metadata = metadata.Clone();
        return data;
    }

    internal static DocumentEntry GetOrCreate(StringKeyedDictionary<DocumentEntry> entriesDictionary, string key)
    {
        // A null result from the indexer counts as a missing key; the new entry takes the key as
        // its name, has no path, and is stored so later calls return the same instance.
        DocumentEntry tag = entriesDictionary[key];
        if (tag == null)
        {
            tag = new DocumentEntry(key, null);
            entriesDictionary[key] = tag;
        }
        return tag;
    }

    internal static DocumentEntry FromBytes(byte[] data, DocumentBase document)
    {
        // The node is bound to the document before the bytes are added; the entry gets a fixed
        // name from the string table and no path.
        ObjectNode metadata = new ObjectNode();
        metadata.SetDocument(document);
        metadata.Add(data);

        DocumentEntry result = new DocumentEntry(StringTable.Get(1247153422), null);
        result.Metadata = metadata;
        return result;
    }

    internal string ResolveOutputPath(ExportMode3 mode)
    {
        BoolParser parser = new BoolParser(path, (IDictionary<string, string>)null);
        bool useAlternate = mode == ExportMode3.Alternate;
        // Each flag is true when converting the parsed text to that form would change it.
        bool isNotPrimary = parser.GetText() != NamespaceRegistry.ToPrimaryName(parser.GetText());
        bool isNotAlternate = parser.GetText() != NamespaceRegistry.ToAlternateName(parser.GetText());

        // The path is kept only when the text is already in exactly the requested form: for the
        // alternate mode it must differ from its primary form but equal its alternate form, and
        // the reverse for primary; text that both conversions leave alone, or that both change, is
        // transformed.
        if (isNotPrimary != isNotAlternate && isNotPrimary == useAlternate)
            return path;
        else
        {
            ITextTransform transform = new NamespaceNameTransform(useAlternate);
            return parser.Transform(transform, (ScopedDictionary)null);
        }
    }

    internal string Path
    {
        get { return path; }
        set { path = value; }
    }

    internal string Name
    {
        get { return name; }
        set { name = value; }
    }

    internal FillFormat2 Style
    {
        get { return style; }
        set { style = value; }
    }

    internal ChartFrame Layout
    {
        get { return layout; }
        set { layout = value; }
    }

    internal ShapeLineFormat Numbering
    {
        get { return numbering; }
        set { numbering = value; }
    }

    internal BookmarkTable Bookmarks
    {
        get { return bookmarks; }
        set { bookmarks = value; }
    }

    internal bool IsDirty
    {
        get { return isDirty; }
        set { isDirty = value; }
    }

    internal PageSetupData PageSetup
    {
        get { return pageSetup; }
        set { pageSetup = value; }
    }

    internal ShadingData Shading
    {
        get { return shading; }
        set { shading = value; }
    }

    internal ChartSeriesHolder Options
    {
        get
        {
            // Created on first access, so this getter never returns null, unlike the other
            // sub-object properties.
            if (options == null)
                options = new ChartSeriesHolder();
            return options;
        }
    }

    internal Guid Id
    {
        get { return id; }
        set { id = value; }
    }

    internal string Label
    {
        get { return label; }
        set { label = value; }
    }

    internal ObjectNode Metadata
    {
        get { return metadata; }
        set { metadata = value; }
    }

    internal SortedStringList<byte[]> Cache
    {
        get { return cache; }
    }

    internal bool IsFlagged
    {
        get { return isFlagged; }
        set { isFlagged = value; }
    }

    private string name;
    private string path;
    private FillFormat2 style;
    private ChartFrame layout;
    private bool isDirty;
    private ShapeLineFormat numbering;
    private BookmarkTable bookmarks;
    private PageSetupData pageSetup;
    private ShadingData shading;
    private ChartSeriesHolder options;
    private string label;
    private ObjectNode metadata;
    private bool isFlagged;
    private Guid id = Guid.Empty;
    private readonly SortedStringList<byte[]> cache = new SortedStringList<byte[]>();
}
