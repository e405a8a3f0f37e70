/*
 * Builds text fonts from glyph sources and caches them in static dictionaries shared by every
 * caller. A lookup normalises the face name and returns the cached font of any earlier entry under
 * that name whose source matches. Otherwise it registers a new entry, perhaps under a numbered
 * name. The new font comes from a resource catalog filled from the source's items, loaded as a
 * document, given a header, saved to memory and read back as a text layout.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceCache2
{
    /// <summary>
    /// Fonts are stored by resolved name. entriesByName keeps, for each normalised face name, every
    /// source seen so far with the name it was stored under.
    /// </summary>
    private static Dictionary<String, TextFont2> cache = new Dictionary<String, TextFont2>();
    private static Dictionary<String, List<CacheEntry>> entriesByName = new Dictionary<String, List<CacheEntry>>();
    private static int nameCounter = 0;
    private static bool initialized = false;
    internal static TextFont2 GetOrCreateEntry(FontGlyph glyph, bool extended)
    {
        string key;

        // A glyph without a source yields null and leaves both dictionaries untouched.
        if (glyph.GlyphSource() != null)
        {
            // Backslashes become forward slashes, so Face\Bold and Face/Bold share one entry list.
            key = glyph.FaceName().Replace("\\", "/");

            if (!entriesByName.ContainsKey(key))
                entriesByName.Add(key, new List<CacheEntry>());

            String originalKey = key;
            List<CacheEntry> entries = entriesByName[key];

            foreach (CacheEntry entry in entries)
            {
                // The first entry whose source matches wins, and its font is fetched by the name
                // that entry was stored under.
                if (!HasSameSource(glyph, entry.source))
                    continue;

                string resolvedKey = entry.resolvedName;

                return cache[resolvedKey];
            }
            // Only the first distinct source under a name keeps the plain name; later sources get
            // a numbered suffix.
            if (entries.Count > 0)
                key = MakeUniqueName(key);

            entries.Add(new CacheEntry(originalKey, key, glyph));

            ResourceCatalog catalog = new ResourceCatalog();

            // An IndexedCollection gives a flagged root carrying the codec's scan order, plus one
            // indexed record per item. Any other source is cast to IndexedCollection2 and gives a
            // counter root with the attribute's width and height, plus one grid record per cell.
            // Each cell's data is mapped through a lookup that depends on the extended flag.
            if (glyph.GlyphSource() is IndexedCollection)
            {
                IndexedCollection collection = (IndexedCollection)glyph.GlyphSource();
                ImageCodecState codecState = (ImageCodecState)collection.GetSource();
                IList<EntityBase> items = collection.GetItems();
                byte[] scanOrder = codecState.GetScanOrder();
                catalog.SetRoot(new ResourceCatalog.FlaggedEntry(false, key, glyph.Size(), glyph.GlyphSource().GetSource().GetPadding(), glyph.BearingX(), glyph.BearingY(), scanOrder));

                Dictionary<int, int> positions = new Dictionary<int, int>();
                foreach (MetafileRecordState item in items)
                {
                    if (!positions.ContainsKey(item.GetHandle()))
                        positions.Add(item.GetHandle(), item.GetPosition());
                    catalog.RegisterRecord(new ResourceCatalog.IndexedRecord(item.GetPosition(), item.GetHandle(), item.GetPayload(), (short)item.GetSize()));
                }
            }
            else
            {
                IndexedCollection2 collection = (IndexedCollection2)glyph.GlyphSource();
                EncodedRecordAttribute attribute = (EncodedRecordAttribute)collection.GetSource();
                IList<EntityBase> cells = collection.GetItems();

                catalog.SetRoot(new ResourceCatalog.CounterEntry(key, glyph.Size(), glyph.GlyphSource().GetSource().GetPadding(), glyph.BearingX(), glyph.BearingY(), attribute.GetWidth(), attribute.GetHeight()));
                Dictionary<int, int> positions = new Dictionary<int, int>();
                foreach (LayerCell cell in cells)
                {
                    if (!positions.ContainsKey(cell.GetPosition()))
                        positions.Add(cell.GetPosition(), cell.GetPosition());
                    catalog.RegisterRecord(new ResourceCatalog.GridRecord(cell.GetPosition(), (short)LookupTables7.LookupIndex(cell.GetCellData(), extended), cell.GetFlags(), cell.GetScaleFactor(), cell.GetOffsetFactor(), cell.GetSkewFactor(), cell.GetLevelIndex(), (short)cell.GetHandler(), cell.GetPayload()));
                }
            }

            IShapeDocument document = CadDocument.LoadFromStream(catalog);
            WriteHeader(document);

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            document.Load(stream);

            ResourceFileReader reader = new ResourceFileReader(new MemoryBlock(stream.ToArray()));
            TextLayout5 layout = reader.Load(document.GetTitle());

            TextFont2 font = new TextFont2(glyph.Size(), (FontStyle3)glyph.Flags(), layout);

            cache.Add(key, font);

            return font;
        }
        return null;
    }
    public static void WriteHeader(IShapeDocument document)
    {
        document.Load("%PDF-" + document.GetDescription() + " 0 R>>");
    }
    private static String MakeUniqueName(String name)
    {
        // One counter serves all names and is never reset. The first clash under Face/Bold gives
        // Face/Bold_0, and the next clash under any name gets suffix 1.
        int current = nameCounter;
        nameCounter = current + 1;
        return name + "_" + current.ToString();
    }
    private static bool HasSameSource(FontGlyph first, FontGlyph second)
    {
        // Sources match when both glyphs are the same object or share a source object. They also
        // match when both sources have the same item count and every first item has a second item
        // at the same position with an equally long payload; the payload bytes are not compared.
        if (first == second || first.GlyphSource() == second.GlyphSource())
            return true;

        IList<EntityBase> firstItems = first.GlyphSource().GetItems();
        IList<EntityBase> secondItems = second.GlyphSource().GetItems();

        if (firstItems.Count != secondItems.Count)
            return false;

        foreach (EntityBase item in firstItems)
        {
            EntityBase match = null;
            int position = item.GetPosition();
            match = second.GlyphSource().FindItem(position);

            if (match == null)
                return false;

            if (match.GetPayload().Length != item.GetPayload().Length)
                return false;
        }
        return true;
    }

    #region Properties
    /// <summary>
    /// Returns the shared static dictionary itself, so changes made through it affect every later
    /// lookup.
    /// </summary>
    public Dictionary<String, TextFont2> GetCache()
    {
        return cache;
    }
    #endregion
    #region Nested Types
    internal sealed class CacheEntry
    {
        internal String originalName;
        internal String resolvedName;
        internal FontGlyph source;
        internal CacheEntry(String originalName, String resolvedName, FontGlyph source)
        {
            this.originalName = originalName;
            this.resolvedName = resolvedName;
            this.source = source;
        }
    }
    #endregion
}
