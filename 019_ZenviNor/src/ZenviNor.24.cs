/*
 * Builds and caches TextFont2 objects for glyphs. Resolve sends glyphs that are not from a glyph
 * straight to their own source and the rest to GetOrAddEntry. GetOrAddEntry reuses a matching
 * cached entry, or builds a layout through BuildLayout: it fills a ResourceCatalog from the
 * glyph's source, serializes it through a document into memory and reads it back. Cached variants
 * are grouped under a key made from the face name and source id, and an instance-wide counter
 * gives suffixed names when one group holds several variants. Alongside sit disk dump writers, a
 * one-bit bitmap writer, bit-packed structs read from a BinaryReader, two element factories, a
 * Collada scene reader that forwards to the visual scene it instances, and a color type
 * descriptor.
 */
using System;

internal sealed class ElementCache : TextStyleController
{
    /// <summary>
    /// Maps each base key to every cached variant built for it. It holds a list rather than one
    /// entry because glyphs sharing face name and source id can still differ in items, baseline or
    /// flags.
    /// </summary>
    private System.Collections.Generic.IDictionary<string, System.Collections.Generic.List<ElementCache.CacheEntry>> entriesByKey;

    /// <summary>
    /// Shared by all keys in this instance, so suffixes keep rising across groups: the first extra
    /// variant anywhere gets 0 and the next gets 1, even under a different base key. Only NextKey
    /// changes it.
    /// </summary>
    private int suffixCounter;

    /// <summary>
    /// Passed to LookupTables7.LookupIndex when grid records are built; only the second constructor
    /// can set it to true.
    /// </summary>
    private bool useAlternateLookup;

    /// <summary>
    /// Static, so it counts SaveIfEnabled calls across all instances, including calls made while
    /// saving is disabled.
    /// </summary>
    private static int saveCount;

    /// <summary>
    /// Both constructors set it to true and no shown member changes it.
    /// </summary>
    private bool saveEnabled;

    public ElementCache(IDocumentState state) : base(state)
    {
        entriesByKey = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ElementCache.CacheEntry>>();
        suffixCounter = 0;
        useAlternateLookup = false;
        saveEnabled = true;
    }

    /// <summary>
    /// Starts from the same state as the first constructor, then applies the lookup choice; the
    /// earlier assignment of false is overwritten.
    /// </summary>
    public ElementCache(IDocumentState state, bool alternateLookup) : base(state)
    {
        entriesByKey = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ElementCache.CacheEntry>>();
        suffixCounter = 0;
        useAlternateLookup = false;
        saveEnabled = true;
        useAlternateLookup = alternateLookup;
    }

    /// <summary>
    /// Glyphs that are not marked as from a glyph bypass the cache entirely and return what their
    /// own source reads; only the rest are cached.
    /// </summary>
    public TextFont2 Resolve(FontGlyph glyph)
    {
        if (!glyph.IsFromGlyph())
        {
            return glyph.ReadSource();
        }

        return GetOrAddEntry(glyph);
    }

    /// <summary>
    /// Returns the cached font for an equivalent glyph or builds and stores a new one. Equivalence
    /// needs matching items (see HasSameItems), baseline and flags. A hit first goes through
    /// RefreshEntry, which may rebuild it in place. Throws when the glyph has no source.
    /// </summary>
    public TextFont2 GetOrAddEntry(FontGlyph glyph)
    {
        if (glyph.GlyphSource() != null)
        {
            // The key joins the face name, after a character replacement taken from the resource
            // strings, with the source id, so glyphs from different sources never share a group.
            string key = string.Format(ResourceStrings2.GetString(-923324538), (object)glyph.FaceName().Replace(ResourceStrings2.GetString(-923331296), ResourceStrings2.GetString(-922788566)), (object)glyph.GlyphSource().GetId());
            // Kept unsuffixed so the entry records its group even after key gains a suffix below.
            string baseKey = key;

            // Creates the group on first use so the indexer on the next line cannot fail.
            if (!entriesByKey.ContainsKey(key))
            {
                entriesByKey.Add(key, new System.Collections.Generic.List<ElementCache.CacheEntry>());
            }

            System.Collections.Generic.List<ElementCache.CacheEntry> entries = entriesByKey[key];
            ElementCache.CacheEntry found = null;

            foreach (ElementCache.CacheEntry entry in entries)
            {
                // All three tests must pass; the first matching entry wins and the loop stops
                // there.
                if (HasSameItems(glyph, entry.Method) && glyph.Baseline() == entry.Method.Baseline() && glyph.Flags() == entry.Method.Flags())
                {
                    found = entry;
                    RefreshEntry(entry);
                    break;
                }
            }

            if (found != null)
            {
                return found.Result;
            }

            // A non-empty group means an earlier variant already owns the plain key, so the new
            // layout is built under a suffixed name. Example: a second variant of key K is built
            // as K plus the separator plus the current counter value.
            if (entries.Count > 0)
            {
                key = NextKey(key);
            }

            TextLayout5 layout = BuildLayout(key, glyph);
            // The absolute baseline is what TextFont2 receives, so baselines of -12 and 12 give
            // the same value here. The sign still matters for matching, since the lookup compares
            // raw baselines.
            TextFont2 font = new TextFont2(System.Math.Abs(glyph.Baseline()), (FontStyle3)glyph.Flags(), layout);
            // The stored glyph becomes the reference that later lookups compare against and that
            // RefreshEntry rebuilds from.
            entries.Add(new ElementCache.CacheEntry(baseKey, key, glyph, font));
            return font;
        }

        throw new System.Exception(ResourceStrings2.GetString(-922787848));
    }

    /// <summary>
    /// Empty body: a call leaves every cached entry and the suffix counter as they were.
    /// </summary>
    public void Reset()
    {
    }

    /// <summary>
    /// Rebuilds when the cached font's width map holds fewer entries than the source's item count
    /// plus one, for example 5 entries against 5 items. The rebuild uses the entry's possibly
    /// suffixed Key. It copies into the existing Result through CopyFrom rather than storing a new
    /// object, so the entry keeps the same TextFont2 instance.
    /// </summary>
    private void RefreshEntry(ElementCache.CacheEntry entry)
    {
        if (entry.Result.GetFont().GetWidthMap().GetCount() < entry.Method.GlyphSource().GetItems().Count + 1)
        {
            TextLayout5 layout = BuildLayout(entry.Key, entry.Method);
            TextFont2 font = new TextFont2(System.Math.Abs(entry.Method.Baseline()), (FontStyle3)entry.Method.Flags(), layout);
            entry.Result.CopyFrom(font);
        }
    }

    /// <summary>
    /// The source type picks the catalog shape. An IndexedCollection gives a flagged root carrying
    /// the scan order, plus one entry per record. Any other source is treated as IndexedCollection2
    /// and gives a counter root carrying width and height, plus grid records per cell.
    /// </summary>
    private TextLayout5 BuildLayout(string key, FontGlyph glyph)
    {
        ResourceCatalog catalog = new ResourceCatalog();

        if (glyph.GlyphSource() is IndexedCollection)
        {
            IndexedCollection collection = (IndexedCollection)glyph.GlyphSource();
            ImageCodecState codecState = (ImageCodecState)collection.GetSource();
            System.Collections.Generic.IList<EntityBase> items = collection.GetItems();
            byte[] scanOrder = codecState.GetScanOrder();
            catalog.SetRoot(new ResourceCatalog.FlaggedEntry(false, key, glyph.Baseline(), glyph.GlyphSource().GetSource().Padding, glyph.BearingX(), glyph.BearingY(), scanOrder));
            // Maps each handle to the position of the first record seen with it, so later records
            // sharing that handle are registered at that first position.
            System.Collections.Generic.IDictionary<int, int> positions = new System.Collections.Generic.Dictionary<int, int>();

            // With no non-null items the catalog keeps only its root.
            if (collection.GetNonNullCount() > 0)
            {
                foreach (MetafileRecordState record in items)
                {
                    // Null slots in the item list are skipped.
                    if (record == null)
                    {
                        continue;
                    }

                    int position = record.GetPosition();

                    if (positions.ContainsKey(record.GetHandle()))
                    {
                        position = positions[record.GetHandle()];
                    }
                    else
                    {
                        positions.Add(record.GetHandle(), position);
                    }

                    catalog.RegisterRecord(new ResourceCatalog.IndexedRecord(position, record.GetHandle(), record.GetPayload(), (short)record.GetSize()));

                    // Complete records may carry extra payloads keyed by handle. Each is
                    // registered at the owning record's position and size unless its handle
                    // already appeared as a record's own handle earlier in the loop. These handles
                    // are not added to positions, so a later record with the same handle still
                    // keeps its own position.
                    if (record.GetIsComplete() && record.GetPayloads() != null)
                    {
                        foreach (int handle in record.GetPayloads().Keys)
                        {
                            if (!positions.ContainsKey(handle))
                            {
                                catalog.RegisterRecord(new ResourceCatalog.IndexedRecord(position, handle, record.GetPayloads()[handle], (short)record.GetSize()));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Any source that is not an IndexedCollection is cast here, so a source of another
            // type throws InvalidCastException.
            IndexedCollection2 collection = (IndexedCollection2)glyph.GlyphSource();
            EncodedRecordAttribute attribute = (EncodedRecordAttribute)collection.GetSource();
            System.Collections.Generic.IList<EntityBase> cells = collection.GetItems();
            catalog.SetRoot(new ResourceCatalog.CounterEntry(key, glyph.Baseline(), glyph.GlyphSource().GetSource().Padding, glyph.BearingX(), glyph.BearingY(), attribute.GetWidth(), attribute.GetHeight()));
            // Only the first cell at each position is registered; later cells at a repeated
            // position are dropped.
            System.Collections.Generic.IDictionary<int, int> seen = new System.Collections.Generic.Dictionary<int, int>();

            foreach (LayerCell cell in cells)
            {
                int position = cell.GetPosition();

                if (!seen.ContainsKey(position))
                {
                    seen.Add(position, position);
                    // The cell data becomes a short index through LookupTables7 using this
                    // instance's lookup choice; the handler is cast to int and then to short.
                    catalog.RegisterRecord(new ResourceCatalog.GridRecord(position, (short)LookupTables7.LookupIndex(cell.GetCellData(), useAlternateLookup), cell.GetFlags(), cell.GetScaleFactor(), cell.GetOffsetFactor(), cell.GetAdjustment(), cell.GetLevelIndex(), (short)(int)cell.GetHandler(), cell.GetPayload()));
                }
            }
        }

        // A fresh MemoryStream goes to document.Load and its contents are then wrapped and read
        // back, so the catalog round-trips through its serialized bytes before becoming a layout
        // named by the document title.
        IShapeDocument document = CadDocument.LoadFromStream((FontProgram)catalog);
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        document.Load((System.IO.Stream)stream);
        ResourceFileReader reader = new ResourceFileReader((StreamSource3)new MemoryBlock(stream.ToArray()));
        return reader.Load(document.GetTitle());
    }

    /// <summary>
    /// Appends a separator and the counter value taken before incrementing, so the first call
    /// yields suffix 0 and the second yields 1.
    /// </summary>
    private string NextKey(string key)
    {
        int suffix = suffixCounter;
        suffixCounter = suffix + 1;
        return key + ResourceStrings2.GetString(-923315047) + suffix.ToString();
    }

    /// <summary>
    /// Two glyphs count as having the same items when they are the same object or share a source.
    /// Otherwise the item counts must match, and each item of the first needs an item at the same
    /// position in the second with an equal payload length. Payload bytes are not compared, so
    /// payloads that differ only in content still match.
    /// </summary>
    private bool HasSameItems(FontGlyph first, FontGlyph second)
    {
        if (first == second || first.GlyphSource() == second.GlyphSource())
        {
            return true;
        }

        System.Collections.Generic.IList<EntityBase> firstItems = first.GlyphSource().GetItems();
        EntityBase match;
        System.Collections.Generic.IList<EntityBase> secondItems = second.GlyphSource().GetItems();

        if (firstItems.Count != secondItems.Count)
        {
            return false;
        }

        foreach (EntityBase item in firstItems)
        {
            int position = item.GetPosition();
            match = second.GlyphSource().FindItem(position);

            if (match == null || match.GetPayload().Length != item.GetPayload().Length)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// When saving is enabled, passes the document a full path built from resource strings around
    /// its description. The static counter rises on every call either way.
    /// </summary>
    public void SaveIfEnabled(IShapeDocument document)
    {
        if (saveEnabled)
        {
            document.Load(System.IO.Path.GetFullPath(ResourceStrings2.GetString(-922787874) + document.GetDescription() + ResourceStrings2.GetString(-923312038)));
        }

        saveCount++;
    }

    /// <summary>
    /// Dumps the glyph's source into a folder created on demand, one file per face name, and does
    /// nothing when the source is null. An existing file is left untouched, so the first dump for a
    /// face name wins. Each file mixes ASCII text lines with raw payload bytes.
    /// </summary>
    public static void ExportDump(FontGlyph glyph, bool alternateLookup)
    {
        if (glyph.GlyphSource() != null)
        {
            string folder = System.IO.Path.GetFullPath(string.Format(ResourceStrings2.GetString(-922787962), (object)ResourceStrings2.GetString(-922787946), (object)ResourceStrings2.GetString(-922787994), (object)ResourceStrings2.GetString(-922787989)));

            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }

            if (glyph.GlyphSource() is IndexedCollection)
            {
                IndexedCollection collection = (IndexedCollection)glyph.GlyphSource();
                ImageCodecState codecState = (ImageCodecState)collection.GetSource();
                System.Collections.Generic.IList<EntityBase> items = collection.GetItems();
                byte[] scanOrder = codecState.GetScanOrder();
                // The path depends only on the face name and extension, so glyphs with the same
                // face name but different sources share one file and only the first is written.
                string path = folder + glyph.FaceName() + ResourceStrings2.GetString(-922787974);

                if (!System.IO.File.Exists(path))
                {
                    System.IO.Stream stream = System.IO.File.Create(path);

                    try
                    {
                        // Holds nine values, separated by a resource separator string, between a
                        // leading label and a trailing terminator, giving 19 pieces. The values
                        // are padding, baseline, spacing, both bearings, flags, draw advance, bold
                        // width and the scan order length.
                        string[] header = new string[19];
                        header[0] = ResourceStrings2.GetString(-922788020);
                        header[1] = codecState.Padding.ToString();
                        header[2] = ResourceStrings2.GetString(-922788014);
                        header[3] = glyph.Baseline().ToString();
                        header[4] = ResourceStrings2.GetString(-922788014);
                        header[5] = glyph.Spacing().ToString();
                        header[6] = ResourceStrings2.GetString(-922788014);
                        header[7] = glyph.BearingX().ToString();
                        header[8] = ResourceStrings2.GetString(-922788014);
                        header[9] = glyph.BearingY().ToString();
                        header[10] = ResourceStrings2.GetString(-922788014);
                        header[11] = glyph.Flags().ToString();
                        header[12] = ResourceStrings2.GetString(-922788014);
                        header[13] = glyph.DrawAdvance().ToString();
                        header[14] = ResourceStrings2.GetString(-922788014);
                        header[15] = glyph.BoldWidth().ToString();
                        header[16] = ResourceStrings2.GetString(-922788014);
                        // The length tells a reader how many raw scan order bytes follow the
                        // header.
                        header[17] = scanOrder.Length.ToString();
                        header[18] = ResourceStrings2.GetString(-923330056);
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(string.Concat(header));
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Write(scanOrder, 0, scanOrder.Length);

                        // Each record becomes a text line with its position, handle and payload
                        // length, followed directly by that many raw payload bytes.
                        foreach (MetafileRecordState record in items)
                        {
                            string[] line = new string[7];
                            line[0] = ResourceStrings2.GetString(-922788007);
                            line[1] = record.GetPosition().ToString();
                            line[2] = ResourceStrings2.GetString(-922788014);
                            line[3] = record.GetHandle().ToString();
                            line[4] = ResourceStrings2.GetString(-922788014);
                            line[5] = record.GetPayload().Length.ToString();
                            line[6] = ResourceStrings2.GetString(-923330056);
                            bytes = System.Text.Encoding.ASCII.GetBytes(string.Concat(line));
                            stream.Write(bytes, 0, bytes.Length);
                            stream.Write(record.GetPayload(), 0, record.GetPayload().Length);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // Rewraps any failure with the same message and the original exception as
                        // inner exception, and the finally block still closes the file. The partly
                        // written file stays on disk, and the existence check means later calls
                        // will not rewrite it.
                        throw new System.Exception(exception.Message, exception);
                    }
                    finally
                    {
                        stream.Dispose();
                    }
                }
            }
            else
            {
                IndexedCollection2 collection = (IndexedCollection2)glyph.GlyphSource();
                EncodedRecordAttribute attribute = (EncodedRecordAttribute)collection.GetSource();
                System.Collections.Generic.IList<EntityBase> cells = collection.GetItems();
                // Follows the same naming rule as the other branch but uses a different extension.
                string path = folder + glyph.FaceName() + ResourceStrings2.GetString(-922788049);

                if (!System.IO.File.Exists(path))
                {
                    System.IO.Stream stream = System.IO.File.Create(path);

                    try
                    {
                        // Holds ten values in 21 pieces: width, height and padding, then the same
                        // glyph metrics as the other branch. No scan order is written here.
                        string[] header = new string[21];
                        header[0] = ResourceStrings2.GetString(-922788047);
                        header[1] = attribute.GetWidth().ToString();
                        header[2] = ResourceStrings2.GetString(-922788014);
                        header[3] = attribute.GetHeight().ToString();
                        header[4] = ResourceStrings2.GetString(-922788014);
                        header[5] = attribute.Padding.ToString();
                        header[6] = ResourceStrings2.GetString(-922788014);
                        header[7] = glyph.Baseline().ToString();
                        header[8] = ResourceStrings2.GetString(-922788014);
                        header[9] = glyph.Spacing().ToString();
                        header[10] = ResourceStrings2.GetString(-922788014);
                        header[11] = glyph.BearingX().ToString();
                        header[12] = ResourceStrings2.GetString(-922788014);
                        header[13] = glyph.BearingY().ToString();
                        header[14] = ResourceStrings2.GetString(-922788014);
                        header[15] = glyph.Flags().ToString();
                        header[16] = ResourceStrings2.GetString(-922788014);
                        header[17] = glyph.DrawAdvance().ToString();
                        header[18] = ResourceStrings2.GetString(-922788014);
                        header[19] = glyph.BoldWidth().ToString();
                        header[20] = ResourceStrings2.GetString(-923330056);
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(string.Concat(header));
                        stream.Write(bytes, 0, bytes.Length);

                        // Unlike BuildLayout, this writes every cell, including repeated
                        // positions. The lookup uses the alternateLookup argument because the
                        // method is static. Each formatted line ends with the payload length, and
                        // the raw payload bytes follow it.
                        foreach (LayerCell cell in cells)
                        {
                            bytes = System.Text.Encoding.ASCII.GetBytes(string.Format(ResourceStrings2.GetString(-922788089), new object[]{
                                        cell.GetPosition(),
                                        (short)LookupTables7.LookupIndex(cell.GetCellData(), alternateLookup),
                                        cell.GetFlags(),
                                        cell.GetScaleFactor(),
                                        cell.GetOffsetFactor(),
                                        cell.GetAdjustment(),
                                        cell.GetLevelIndex(),
                                        (short)(int)cell.GetHandler(),
                                        cell.GetPayload().Length
                            }));
                            stream.Write(bytes, 0, bytes.Length);
                            stream.Write(cell.GetPayload(), 0, cell.GetPayload().Length);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        throw new System.Exception(exception.Message, exception);
                    }
                    finally
                    {
                        stream.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes a one-bit-per-pixel bitmap file: a 14-byte file header, a 40-byte info header and an
    /// 8-byte two-color palette, then the pixel bytes exactly as given. No row padding or flipping
    /// is applied here.
    /// </summary>
    private void WriteBitmap(byte[] pixels, int width, int height, string name, int index)
    {
        System.IO.FileStream file = new System.IO.FileStream(string.Format(ResourceStrings2.GetString(-922791695), (object)name, (object)index), System.IO.FileMode.Create);

        try
        {
            ExtendedBinaryWriter writer = new ExtendedBinaryWriter(file);
            writer.Write((byte)66);
            writer.Write((byte)77);
            // Gives the total file size; for 100 pixel bytes it is 100 + 8 + 40 + 14 = 162.
            writer.Write(pixels.Length + 8 + 40 + 14);
            writer.Write((short)0);
            writer.Write((short)0);
            // Gives the pixel data offset, 14 + 40 + 8 = 62, just past the palette.
            writer.Write(62);
            writer.Write(40);
            writer.Write(width);
            writer.Write(height);
            // Sets one plane and one bit per pixel, then no compression and the pixel byte count
            // as the image size.
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(0);
            writer.Write(pixels.Length);
            writer.Write(0);
            writer.Write(0);
            // Declares two palette colors used and two important. The palette that follows lists
            // white, then black, each as blue, green, red and a reserved zero byte.
            writer.Write(2);
            writer.Write(2);
            writer.Write((byte)255);
            writer.Write((byte)255);
            writer.Write((byte)255);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write(pixels);
        }
        finally
        {
            ((System.IDisposable)file).Dispose();
        }
    }

    /// <summary>
    /// Shifts each char up by 32, except 'd' (value 100), which maps to 'ÿ' (255) instead of 132.
    /// For example, char 1 becomes '!' and 'A' (65) becomes 'a' (97). The source array is left
    /// unchanged.
    /// </summary>
    internal static char[] OffsetChars(char[] source)
    {
        char[] result = new char[source.Length];

        for (int index = 0; index < source.Length; index++)
        {
            result[index] = (char)(32 + source[index]);

            if (source[index] == 'd')
            {
                result[index] = 'ÿ';
            }
        }

        return result;
    }

    /// <summary>
    /// Integer form of OffsetChars: 5 gives 37, 100 gives 255, and any other value gives value plus
    /// 32.
    /// </summary>
    internal static int AddOffset(int value)
    {
        if (value == 100)
        {
            return 255;
        }

        return 32 + value;
    }

    /// <summary>
    /// One cached variant. BaseKey is its group in entriesByKey and Key is the possibly suffixed
    /// name its layout was built under. Method is the glyph it was built from and is compared
    /// against, and Result is the font handed to callers.
    /// </summary>
    public sealed class CacheEntry
    {
        public string BaseKey;

        public string Key;

        public FontGlyph Method;

        public TextFont2 Result;

        public CacheEntry(string baseKey, string key, FontGlyph method, TextFont2 result)
        {
            BaseKey = baseKey;
            Key = key;
            Method = method;
            Result = result;
        }
    }

}

/// <summary>
/// Packs fields into one 32-bit value: bits 0-23 as three bytes, bits 24-27 as a four-bit field,
/// then single bits 28 to 31. Each setter masks its value to the field, so higher bits are dropped;
/// for example, SetByte3 with 0x1F stores 0xF.
/// </summary>
internal struct PackedFlags38
{
    private uint bits;

    public uint GetLowByte()
    {
        return bits & 255u;
    }

    public void SetLowByte(uint value)
    {
        // The ulong constant is the complement of 255. Cast to uint, it keeps bits 8-31, and the
        // new low byte is ORed in.
        bits = (uint)(bits & 18446744073709551360ul | value & 255u);
    }

    public uint GetByte1()
    {
        return (bits & 65280u) >> 8;
    }

    public void SetByte1(uint value)
    {
        bits = (uint)(bits & 18446744073709486335ul | value << 8 & 65280u);
    }

    public uint GetByte2()
    {
        return (bits & 16711680u) >> 16;
    }

    public void SetByte2(uint value)
    {
        bits = (uint)(bits & 18446744073692839935ul | value << 16 & 16711680u);
    }

    public uint GetByte3()
    {
        return (bits & 251658240u) >> 24;
    }

    public void SetByte3(uint value)
    {
        bits = (uint)(bits & 18446744073457893375ul | value << 24 & 251658240u);
    }

    public uint GetBit28()
    {
        return (bits & 268435456u) >> 28;
    }

    public void SetBit28(uint value)
    {
        bits = (uint)(bits & 18446744073441116159ul | value << 28 & 268435456u);
    }

    public uint GetBit29()
    {
        return (bits & 536870912u) >> 29;
    }

    public void SetBit29(uint value)
    {
        bits = (uint)(bits & 18446744073172680703ul | value << 29 & 536870912u);
    }

    public uint GetBit30()
    {
        return (bits & 1073741824u) >> 30;
    }

    public void SetBit30(uint value)
    {
        bits = (uint)(bits & 18446744072635809791ul | value << 30 & 1073741824u);
    }

    public uint GetBit31()
    {
        // Only bit 31 survives the mask, so the shift right by 31 gives 0 or 1.
        return (uint)(bits & 18446744071562067968ul) >> 31;
    }

    public void SetBit31(uint value)
    {
        bits = (uint)(bits & 2147483647u | value << 31 & 18446744071562067968ul);
    }

    /// <summary>
    /// Replaces all bits with one little-endian UInt32 and returns a copy, since returning this
    /// from a struct yields a value copy.
    /// </summary>
    public PackedFlags38 ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

/// <summary>
/// Bit 0 of flagBits is a one-bit flag and bits 1-31 form a 31-bit field; Value and Weight are
/// plain fields.
/// </summary>
internal struct PackedRecord5
{
    private uint flagBits;

    public uint Value;

    public double Weight;

    public uint GetFlag()
    {
        return flagBits & 1u;
    }

    public void SetFlag(uint value)
    {
        flagBits = (uint)(flagBits & 18446744073709551614ul | value & 1u);
    }

    public uint GetFlagBits()
    {
        return (uint)(flagBits & 18446744073709551614ul) >> 1;
    }

    public void SetFlagBits(uint value)
    {
        // Keeps bit 0 and stores value shifted left one place, so the top bit of value is lost and
        // at most 31 bits survive.
        flagBits = (uint)(flagBits & 1u | value << 1 & 18446744073709551614ul);
    }

    /// <summary>
    /// Reads 16 bytes in order: the flag bits, then Value, then Weight as a double.
    /// </summary>
    public PackedRecord5 ReadFrom(System.IO.BinaryReader reader)
    {
        flagBits = reader.ReadUInt32();
        Value = reader.ReadUInt32();
        Weight = reader.ReadDouble();
        return this;
    }
}

/// <summary>
/// Supplies a new CarriageReturnSymbol each time the base decoder asks for an element.
/// </summary>
internal sealed class DefaultFactory3 : ExtendedByteDecoder
{
    internal override StyledElement CreateElement()
    {
        return new CarriageReturnSymbol();
    }
}

/// <summary>
/// Always asks the base writer for the extra output and creates a new DefaultValueProvider3 per
/// request.
/// </summary>
internal sealed class SpecialFactory : ConditionalWriterBase
{
    protected override bool ShouldWriteExtra()
    {
        return true;
    }

    internal override StyledElement CreateElement()
    {
        return new DefaultValueProvider3();
    }
}

/// <summary>
/// Plain value holder: the accessors read and write the fields directly with no checks, and each
/// field starts at zero.
/// </summary>
internal sealed class NumericSlots
{
    private int firstInt;

    private int secondInt;

    private ulong bigValue;

    private double ratio;

    public int GetFirstInt()
    {
        return firstInt;
    }

    public void SetFirstInt(int value)
    {
        firstInt = value;
    }

    public int GetSecondInt()
    {
        return secondInt;
    }

    public void SetSecondInt(int value)
    {
        secondInt = value;
    }

    public ulong GetBigValue()
    {
        return bigValue;
    }

    public void SetBigValue(ulong value)
    {
        bigValue = value;
    }

    public double GetRatio()
    {
        return ratio;
    }

    public void SetRatio(double value)
    {
        ratio = value;
    }
}

/// <summary>
/// Reads a Collada scene element by following its instanced visual scene and delegating to the
/// handler that the target creates.
/// </summary>
internal sealed class SceneVisitor : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        // A missing link anywhere in the chain, or a container that is not a VisitableNode2, ends
        // the read silently rather than throwing.
        if (holder == null || !(container is VisitableNode2))
        {
            return;
        }

        ZenviNor.FileFormats.Collada.FileParser.Elements.Scene scene = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Scene;

        if (scene == null || scene.InstanceVisualScene == null)
        {
            return;
        }

        ElementHolder target = scene.InstanceVisualScene.GetTargetHolder();

        if (target == null)
        {
            return;
        }

        ColladaReaderBase handler = target.CreateHandler();

        if (handler == null)
        {
            return;
        }

        handler.ReadNode(target, container, builder, collada);
    }

    /// <summary>
    /// Follows the same scene-to-visual-scene chain as ReadNode but without the container check.
    /// Both outputs start as null, and the result is false whenever a link is missing.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 first, out Vector3D2 second)
    {
        first = null;
        second = null;

        if (holder == null)
        {
            return false;
        }

        ZenviNor.FileFormats.Collada.FileParser.Elements.Scene scene = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Scene;

        if (scene == null || scene.InstanceVisualScene == null)
        {
            return false;
        }

        ElementHolder target = scene.InstanceVisualScene.GetTargetHolder();

        if (target == null)
        {
            return false;
        }

        ColladaReaderBase handler = target.CreateHandler();

        if (handler == null)
        {
            return false;
        }

        return handler.TryReadInputs(target, collada, out first, out second);
    }
}

internal sealed partial class ColorNode : TypeDescriptor3
{
    /// <summary>
    /// Each new node starts from components 0, 255 and 0, whatever its kind.
    /// </summary>
    internal ColorNode(int kind) : base(kind)
    {
        SetComponents(0, 255, 0);
    }

    internal override int GetKind()
    {
        return 3;
    }

    /// <summary>
    /// Accepts only requests for kind 3. The value becomes the new node's constructor argument, so
    /// the created node has the default components.
    /// </summary>
    protected override bool TryCreate(int kind, int value, out TypeDescriptor3 result)
    {
        result = null;

        if (kind == GetKind())
        {
            result = new ColorNode(value);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies the three components and the weight into a new node instead of starting from the
    /// constructor defaults.
    /// </summary>
    internal override TypeDescriptor3 Clone()
    {
        return new ColorNode(componentOne, componentTwo, componentThree, weight);
    }
}
