/*
 * Reads font files from embedded resources to list their faces, measure glyph bounds, copy tables
 * out, and merge several files into one. The instance methods share the reader field plus the
 * header, nameTable and metrics fields that CreateFace and the Read helpers fill, so every entry
 * point first builds a new PackageReader over the opened stream and positions it on a face's table
 * directory before any SeekToTable call. LoadFaces branches into collection, variable or
 * single-face listing, and MapGlyphs uses SeekToFace to return to the face a match records. The
 * static merge path reads each file with its own reader and rebuilds a fixed set of tables from
 * the combined data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

#pragma warning disable 1591

internal sealed class FontFaceLoader
{
    private PackageReader reader;
    private PackageHeader header;
    private NameTable nameTable;
    private OsMetrics metrics;

    public FontFaceLoader()
    {
    }

    /// <summary>
    /// Positions the reader on the face a match's context names. A locked context is taken to be an
    /// IndexedName pointing into a collection and is found by its stored index or else by name; any
    /// other context means a single face whose table directory starts at offset 0. Each failure
    /// throws InvalidOperationException.
    /// </summary>
    private void SeekToFace(ContextBase2 context)
    {
        if (context.IsLocked())
        {
            // The cast throws InvalidCastException if a locked context is not an IndexedName.
            IndexedName name = (IndexedName)context;
            CollectionHeader collection = new CollectionHeader(reader.GetReader());
            if (!collection.IsCollection())
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076914952));
            }

            int index = name.HasIndex() ? name.GetIndex() : FindFaceIndex(collection, name.GetName());
            if (!TryReadFace((long)collection.GetOffsets()[index]))
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076914952));
            }
            return;
        }

        if (!TryReadFace(0L))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076914407));
        }
    }

    /// <summary>
    /// Returns the first face whose name table lists the name; as a side effect nameTable is left
    /// holding the last face examined.
    /// </summary>
    private int FindFaceIndex(CollectionHeader collection, string name)
    {
        for (int i = 0; i < collection.GetFaceCount(); i++)
        {
            collection.SelectFace(i);
            if (HasName(name))
            {
                return i;
            }
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2076914952));
    }

    private bool HasName(string name)
    {
        // The directory must be read for the selected face before its name table can be located.
        reader.ReadTableDirectory();
        reader.SeekToTable(StringTable2.Lookup(-2076914704));
        nameTable = NameTable.Load(reader.GetReader());
        foreach (string candidate in nameTable.GetNames())
        {
            if (StringHelper.AreEqual(name, candidate))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reports whether a readable table directory starts at offset and lists either both tables
    /// that MapGlyphs later hands to OffsetTable or the table CreateFace treats as the layout flag;
    /// a face with neither is rejected.
    /// </summary>
    private bool TryReadFace(long offset)
    {
        reader.GetStream().Position = offset;
        if (!reader.TryReadTableDirectory())
        {
            return false;
        }
        if (reader.GetTables().ContainsKey(StringTable2.Lookup(-2076911061)) && reader.GetTables().ContainsKey(StringTable2.Lookup(-2076911042)))
        {
            return true;
        }
        if (reader.GetTables().ContainsKey(StringTable2.Lookup(-2076914693)))
        {
            return true;
        }
        return false;
    }

    public void LoadFaces(IList<TextRunStyle> faces, IEmbeddedResource resource, int index)
    {
        // Every failure, including a malformed file, is swallowed by the empty catch, so faces
        // added before the failure remain and the caller sees no error.
        try
        {
            using (Stream stream = resource.OpenStream())
            {
                reader = new PackageReader(stream);
                CollectionHeader collection = new CollectionHeader(reader.GetReader());
                if (collection.IsCollection())
                {
                    LoadCollectionFaces(collection, faces, resource, index);
                }
                else if (TryReadFace(0L))
                {
                    // A face carrying the table LoadSelector reads variation data from is listed
                    // with its named instances as well.
                    if (HasTable(StringTable2.Lookup(-2076915188)))
                    {
                        LoadVariableFaces(faces, resource, index);
                    }
                    else
                    {
                        // index is passed through unchanged to every face created from this
                        // resource.
                        faces.Add(CreateFace(new ContextBase2(resource), index));
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Adds the base face first, then one face per named instance. Two passes are needed: the first
    /// settles, for each FontStyle value, which instance is closest to it, and only with that map
    /// complete can the second pass mark each instance's flags. Without a selector only the base
    /// face is added.
    /// </summary>
    private void LoadVariableFaces(IList<TextRunStyle> faces, IEmbeddedResource resource, int index)
    {
        TextRunStyle face = CreateFace(new ContextBase2(resource), index);
        faces.Add(face);
        IndexedList<INamedItem> bestByStyle;
        FontStyle style;
        ItemSelector selector = LoadSelector();
        if (selector == null)
        {
            return;
        }

        bestByStyle = new IndexedList<INamedItem>();
        foreach (INamedItem instance in selector.GetSecondaryItems())
        {
            style = FaceNameHelper.Combine(face.GetFontStyle(), instance);
            // The first instance mapped to a style is taken as is; each later one with the same
            // style replaces it only if SelectCloser prefers it.
            if (!bestByStyle.ContainsKey((int)style))
            {
                bestByStyle[(int)style] = instance;
            }
            else
            {
                bestByStyle[(int)style] = SelectCloser(style, bestByStyle[(int)style], instance);
            }
        }
        foreach (INamedItem instance in selector.GetSecondaryItems())
        {
            // Instance faces reuse the base face's layout flag, identifier, index and the four
            // metric values, and point back to the resource by instance name.
            faces.Add(new TextRunStyle(new NamedNode3(resource, instance.GetName()), FaceNameHelper.Combine(face.GetSecondaryText(), instance.GetName()), face.GetSecondaryText(), CombineNames(face, instance), face.GetSecondaryNames(), FaceNameHelper.Combine(face.GetFontStyle(), instance), face.GetEnabled(), index, face.GetIdentifier(), face.GetParagraphFormat(), face.GetTabStops(), face.GetBorders(), face.GetShading(), GetFlags(instance, bestByStyle)));
        }
    }

    /// <summary>
    /// Matches by reference against the chosen instance for each System.Drawing.FontStyle key, 0
    /// Regular, 1 Bold, 2 Italic and 3 Bold|Italic; the constructor takes them in regular, bold,
    /// italic, bold-italic order.
    /// </summary>
    private static FlankingFlags GetFlags(INamedItem item, IndexedList<INamedItem> bestByStyle)
    {
        bool regular = (object)bestByStyle[0] == (object)item;
        bool italic = (object)bestByStyle[2] == (object)item;
        bool bold = (object)bestByStyle[1] == (object)item;
        bool boldItalic = (object)bestByStyle[3] == (object)item;
        return new FlankingFlags(regular, bold, italic, boldItalic);
    }

    /// <summary>
    /// Chooses between two instances in three steps, each decisive only on a strict difference:
    /// distance on the weight axis to 700 for bold styles or 400 otherwise, then distance on the
    /// italic axis to 1 or 0, then the summed per-axis distance from the default instance. For Bold
    /// with weights 650 and 800, distances 50 and 100 pick the first; with 600 and 800 both are
    /// 100, so the italic axis decides.
    /// </summary>
    private static INamedItem SelectCloser(FontStyle style, INamedItem first, INamedItem second)
    {
        double firstDistance, secondDistance;
        int axis;
        ItemSelector selector = first.GetSelector();
        firstDistance = 0.0;
        secondDistance = 0.0;
        int weightIndex = selector.FindPrimaryIndex();
        if (weightIndex >= 0)
        {
            double targetWeight = (style & FontStyle.Bold) != 0 ? 700 : 400;
            firstDistance = Math.Abs(first.GetCoordinates()[weightIndex].GetValue() - targetWeight);
            secondDistance = Math.Abs(second.GetCoordinates()[weightIndex].GetValue() - targetWeight);
            if (firstDistance < secondDistance)
            {
                return first;
            }
            if (secondDistance < firstDistance)
            {
                return second;
            }
        }

        int italicIndex = selector.FindTertiaryIndex();
        if (italicIndex >= 0)
        {
            double targetItalic = (style & FontStyle.Italic) != 0 ? 1 : 0;
            firstDistance = Math.Abs(first.GetCoordinates()[italicIndex].GetValue() - targetItalic);
            secondDistance = Math.Abs(second.GetCoordinates()[italicIndex].GetValue() - targetItalic);
            if (firstDistance < secondDistance)
            {
                return first;
            }
            if (secondDistance < firstDistance)
            {
                return second;
            }
        }

        INamedItem defaultItem = selector.GetSelectedItem();
        // The sums continue from the last distances computed above; those are equal after a tie,
        // or zero when neither axis exists, so they do not change the comparison.
        for (axis = 0; axis < selector.GetPrimaryItems().Count; axis++)
        {
            firstDistance += Math.Abs(defaultItem.GetAxisSet().GetItems()[axis].GetValue() - first.GetAxisSet().GetItems()[axis].GetValue());
            secondDistance += Math.Abs(defaultItem.GetAxisSet().GetItems()[axis].GetValue() - second.GetAxisSet().GetItems()[axis].GetValue());
        }

        // Ties, and NaN distances, return second.
        if (!(firstDistance < secondDistance))
        {
            return second;
        }
        return first;
    }

    /// <summary>
    /// Pairs every secondary name of the base face with the instance name, keeping the base face's
    /// order.
    /// </summary>
    private static List<string> CombineNames(TextRunStyle face, INamedItem instance)
    {
        List<string> names = new List<string>(face.GetSecondaryNames().Count);
        foreach (string name in face.GetSecondaryNames())
        {
            names.Add(FaceNameHelper.Combine(name, instance.GetName()));
        }

        return names;
    }

    /// <summary>
    /// Reads the header, name table and metrics of the face the reader is positioned on,
    /// overwriting the shared fields, and builds its TextRunStyle with no flanking flags.
    /// </summary>
    private TextRunStyle CreateFace(ContextBase2 source, int index)
    {
        header = ReadHeader();
        ReadNameTable();
        metrics = ReadMetrics();
        ItemMap<string> names, alternateNames;
        bool hasLayout = reader.GetTables().ContainsKey(StringTable2.Lookup(-2076914693));
        FontStyle style = FontHelper.Resolve(metrics, header, nameTable.GetFullName());
        string faceName = nameTable.GetFaceName();
        string fullName = nameTable.GetFullName();
        // Each name maps to itself, so the key set holds every distinct name once even when the
        // name table repeats one.
        names = new ItemMap<string>(false);
        foreach (string name in nameTable.GetNames())
        {
            names[name] = name;
        }

        alternateNames = new ItemMap<string>(false);
        foreach (string name in nameTable.GetAlternateNames())
        {
            alternateNames[name] = name;
        }

        return new TextRunStyle(source, faceName, fullName, names.Keys, alternateNames.Keys, style, hasLayout, index, nameTable.GetId(), metrics.ValueA, metrics.ValueB, metrics.ValueC, metrics.ValueD, null);
    }

    /// <summary>
    /// For each face the directory and name table are read first so the IndexedName records both
    /// the face position i and its face name, which SeekToFace later uses to return to it.
    /// </summary>
    private void LoadCollectionFaces(CollectionHeader collection, IList<TextRunStyle> faces, IEmbeddedResource resource, int index)
    {
        for (int i = 0; i < collection.GetFaceCount(); i++)
        {
            collection.SelectFace(i);
            reader.ReadTableDirectory();
            ReadNameTable();
            faces.Add(CreateFace(new IndexedName(resource, i, nameTable.GetFaceName()), index));
        }
    }

    /// <summary>
    /// Copies every table of the matched face, unchanged, into a new package written to output; the
    /// output stream stays open.
    /// </summary>
    internal static void WriteFontFile(FontMatch match, Stream output)
    {
        using (Stream stream = match.GetResource().OpenStream())
        {
            ArchiveBuilder builder = ArchiveBuilder.Open(stream, match.GetContext());
            builder.Read();
            BinaryEntryWriter writer = new BinaryEntryWriter(builder.GetPackage().GetDirectory().GetTableCount());
            foreach (string name in builder.GetPackage().GetTables().Keys)
            {
                writer.AddEntry(name, builder.GetPackage().ReadTableBytes(name));
            }

            writer.Load(output);
        }
    }

    internal static IndexedList<PathData> ReadGlyphMap(FontMatch match, IntList glyphs)
    {
        using (Stream stream = match.GetResource().OpenStream())
        {
            ArchiveBuilder builder = ArchiveBuilder.Open(stream, match.GetContext());
            builder.Read();
            // The outline reader is used when present; otherwise paths come from the glyph reader.
            return builder.GetOutlineReader() != null ? builder.GetOutlineReader().ReadPaths(glyphs) : builder.GetGlyphReader().ReadPaths(glyphs);
        }
    }

    /// <summary>
    /// Returns bounds and metrics keyed by glyph id, or null for a virtual match. Ids the match's
    /// glyph table does not know are skipped, so the map can hold fewer entries than glyphs; a
    /// repeated id writes the same key again.
    /// </summary>
    internal IndexedList<GlyphMetrics3> MapGlyphs(FontMatch match, IntList glyphs)
    {
        if (match == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076914398));
        }
        if (glyphs == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076914337));
        }
        if (match.IsVirtual())
        {
            return null;
        }

        using (Stream stream = match.GetResource().OpenStream())
        {
            reader = new PackageReader(stream);
            SeekToFace(match.GetContext());
            PackageHeader fontHeader = ReadHeader();
            // OffsetTable is given the entries ReadOffsetTable calls locations and glyph data,
            // plus the header's long-format flag.
            OffsetTable offsets = new OffsetTable(reader.GetReader(), GetTable(StringTable2.Lookup(-2076911042)), GetTable(StringTable2.Lookup(-2076911061)), fontHeader.IsLongFormat());
            IndexedList<GlyphMetrics3> map = new IndexedList<GlyphMetrics3>(glyphs.GetCount());
            for (int i = 0; i < glyphs.GetCount(); i++)
            {
                int glyphId = glyphs[i];
                GlyphEntry glyph = match.GetGlyphTable().FindGlyph(glyphId);
                if (glyph != null)
                {
                    Rectangle bounds = offsets.ReadRectangle(glyphId);
                    map[glyphId] = new GlyphMetrics3(fontHeader.UnitsPerEm, glyph.GetWidth(), glyph.GetHeight(), bounds.Left, bounds.Right, bounds.Top, bounds.Bottom);
                }
            }

            return map;
        }
    }

    /// <summary>
    /// ReadHeader, ReadNameTable and ReadMetrics each seek through the directory already read into
    /// reader, so the face must be selected first.
    /// </summary>
    private PackageHeader ReadHeader()
    {
        reader.SeekToTable(StringTable2.Lookup(-2076910653));
        return PackageHeader.Load(reader.GetReader());
    }

    private void ReadNameTable()
    {
        reader.SeekToTable(StringTable2.Lookup(-2076914704));
        nameTable = NameTable.Load(reader.GetReader());
    }

    private OsMetrics ReadMetrics()
    {
        reader.SeekToTable(StringTable2.Lookup(-2076911824));
        return new OsMetrics(reader.GetReader());
    }

    private LayoutTable ReadLayoutTable()
    {
        reader.SeekToTable(StringTable2.Lookup(-2076914693));
        return LayoutTable.Load(reader.GetReader());
    }

    private bool HasTable(string name)
    {
        return reader.GetTables().ContainsKey(name);
    }

    /// <summary>
    /// Returns null when the face has no variation table; the axis table is optional and passed as
    /// null if absent. The name table is reloaded because the selector takes instance names from
    /// it.
    /// </summary>
    private ItemSelector LoadSelector()
    {
        if (!HasTable(StringTable2.Lookup(-2076915188)))
        {
            return null;
        }
        reader.SeekToTable(StringTable2.Lookup(-2076915188));
        VariationTable variations = VariationTable.Load(reader.GetReader());
        AxisTable axes = null;
        if (HasTable(StringTable2.Lookup(-2076915143)))
        {
            reader.SeekToTable(StringTable2.Lookup(-2076915143));
            axes = AxisTable.Load(reader.GetReader());
        }
        ReadNameTable();
        return variations.CreateSelector(nameTable, axes);
    }

    /// <summary>
    /// A null entry becomes an InvalidOperationException whose message includes the table name.
    /// </summary>
    private PackageEntry GetTable(string name)
    {
        PackageEntry entry = reader.GetTables()[name];
        if (entry == null)
        {
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076911643), name));
        }
        return entry;
    }

    /// <summary>
    /// Merges several font files into one. Null or empty input gives null and a single match is
    /// returned unchanged. The first file is the base: tables outside mergedTables are copied from
    /// it verbatim, while the eight listed tables are rebuilt from data gathered across all files,
    /// then packed into a new in-memory entry resolved into a FontMatch.
    /// </summary>
    public static FontMatch MergeFontFiles(IList<FontMatch> matches)
    {
        if (matches == null || matches.Count == 0)
        {
            return null;
        }
        if (matches.Count == 1)
        {
            return matches[0];
        }

        IBinaryArchive archive = new BinaryEntryWriter();
        List<HorizontalMetric> horizontalMetrics;
        FontTableHeader limits;
        TableFormat charMap;
        IndexedList<byte[]> glyphs;
        PackageHeader fontHeader;
        FontLimits horizontalHeader;
        OsMetrics osMetrics;
        byte[] charMapBytes;
        short[] sideBearings;
        string[] mergedTables = new string[]
        {
            StringTable2.Lookup(-2076910653),
            StringTable2.Lookup(-2076911824),
            StringTable2.Lookup(-2076910603),
            StringTable2.Lookup(-2076910600),
            StringTable2.Lookup(-2076914707),
            StringTable2.Lookup(-2076910622),
            StringTable2.Lookup(-2076911061),
            StringTable2.Lookup(-2076911042),
        };
        // True while the raw charMapBytes still match charMap; set false once keys are added, so
        // charMap is re-encoded with ToBytes instead.
        bool useOriginalCharMap = true;

        using (Stream firstStream = matches[0].GetResource().OpenStream())
        {
            PackageReader firstReader = new PackageReader(firstStream);
            firstReader.ReadTableDirectory();
            archive.SetLength(firstReader.GetDirectory().GetTableCount());
            firstReader.SeekToTable(StringTable2.Lookup(-2076910600));
            limits = new FontTableHeader(firstReader.GetReader());
            firstReader.SeekToTable(StringTable2.Lookup(-2076910653));
            fontHeader = PackageHeader.Load(firstReader.GetReader());
            firstReader.SeekToTable(StringTable2.Lookup(-2076911824));
            osMetrics = new OsMetrics(firstReader.GetReader());
            firstReader.SeekToTable(StringTable2.Lookup(-2076910603));
            horizontalHeader = new FontLimits(firstReader.GetReader());
            charMapBytes = firstReader.ReadTableBytes(StringTable2.Lookup(-2076914707));
            firstReader.SeekToTable(StringTable2.Lookup(-2076914707));
            charMap = TableFormat.Read(firstReader.GetReader());
            firstReader.SeekToTable(StringTable2.Lookup(-2076910622));
            // The first file's metric count and glyph count size the metrics read here.
            GlyphMetrics2 firstMetrics = GlyphMetrics2.Load(firstReader.GetReader(), (int)horizontalHeader.MetricCount, (int)limits.GlyphCount);
            horizontalMetrics = new List<HorizontalMetric>(firstMetrics.GetMetrics());
            sideBearings = firstMetrics.GetSideBearings();
            glyphs = new IndexedList<byte[]>((int)limits.GlyphCount);
            CollectGlyphs(firstReader, glyphs);
            foreach (PackageEntry entry in firstReader.GetTables().Values)
            {
                if (!Contains(mergedTables, entry.Name))
                {
                    archive.AddEntry(entry.Name, firstReader.ReadTableBytes(entry.Name));
                }
            }
        }

        for (int fileIndex = 1; fileIndex < matches.Count; fileIndex++)
        {
            using (Stream nextStream = matches[fileIndex].GetResource().OpenStream())
            {
                PackageReader nextReader = new PackageReader(nextStream);
                nextReader.ReadTableDirectory();
                MergeMetrics(osMetrics, nextReader);
                // MergeLimits takes the larger of each maximum but leaves GlyphCount alone, so the
                // merged font keeps the first file's glyph count and glyph slots beyond it are
                // collected but not written.
                MergeLimits(limits, nextReader);
                CollectGlyphs(nextReader, glyphs);
                nextReader.SeekToTable(StringTable2.Lookup(-2076914707));
                TableFormat otherCharMap = TableFormat.Read(nextReader.GetReader());
                // The map with more entries becomes the base and its raw bytes are adopted: with
                // 100 base entries and 150 here, the two swap, then the old map's missing keys are
                // added and, if any were, the bytes are rebuilt.
                if (otherCharMap.indexMap.GetCount() > charMap.indexMap.GetCount())
                {
                    charMapBytes = nextReader.ReadTableBytes(StringTable2.Lookup(-2076914707));
                    TableFormat swap = charMap;
                    charMap = otherCharMap;
                    otherCharMap = swap;
                    useOriginalCharMap = true;
                }
                if (MergeCharMaps(otherCharMap, charMap))
                {
                    useOriginalCharMap = false;
                }
                nextReader.SeekToTable(StringTable2.Lookup(-2076910603));
                FontLimits otherHorizontalHeader = new FontLimits(nextReader.GetReader());
                nextReader.SeekToTable(StringTable2.Lookup(-2076910622));
                GlyphMetrics2 otherMetrics = GlyphMetrics2.Load(nextReader.GetReader(), (int)otherHorizontalHeader.MetricCount, (int)limits.GlyphCount);
                // A file with more metric records extends the list and supplies the side-bearing
                // array: with 50 held and 80 here, records 50 to 79 are appended.
                if (otherHorizontalHeader.MetricCount > horizontalMetrics.Count)
                {
                    for (int metricIndex = horizontalMetrics.Count; metricIndex < otherHorizontalHeader.MetricCount; metricIndex++)
                    {
                        horizontalMetrics.Add(otherMetrics.GetMetrics()[metricIndex]);
                    }
                    sideBearings = otherMetrics.GetSideBearings();
                }
                // Every record of this file then overwrites the held one unless its advance and
                // side bearing are both zero, so later files win where they have data.
                for (int i = 0; i < otherMetrics.GetMetrics().Length; i++)
                {
                    horizontalMetrics[i] = Merge(horizontalMetrics[i], otherMetrics.GetMetrics()[i]);
                }
            }
        }

        GlyphTableBuilder glyphBuilder = new GlyphTableBuilder(fontHeader.IsLongFormat());
        // Glyph ids with no data get an empty entry so later glyphs keep their indices.
        for (int glyphIndex = 0; glyphIndex < limits.GlyphCount; glyphIndex++)
        {
            if (!glyphs.ContainsKey(glyphIndex))
            {
                glyphBuilder.AddEmptyGlyph();
            }
            else
            {
                glyphBuilder.AddGlyph(glyphs[glyphIndex]);
            }
        }
        // Complete runs before the location format is updated and the locations written, and the
        // header's long-format flag is then copied from that format so both agree.
        glyphBuilder.Complete();
        glyphBuilder.GetLocationFormat().Update();
        glyphBuilder.WriteLocations();
        fontHeader.SetLongFormat(glyphBuilder.GetLocationFormat().IsLong());
        // The cast truncates counts above 65535.
        horizontalHeader.MetricCount = (ushort)horizontalMetrics.Count;

        GlyphMetrics2 mergedMetrics = new GlyphMetrics2(horizontalMetrics.ToArray(), sideBearings);
        archive.AddEntry(StringTable2.Lookup(-2076910653), fontHeader.ToBytes());
        archive.AddEntry(StringTable2.Lookup(-2076911824), osMetrics.ToBytes());
        archive.AddEntry(StringTable2.Lookup(-2076910600), limits.ToBytes());
        archive.AddEntry(StringTable2.Lookup(-2076911061), glyphBuilder.GetGlyphData().ToArray());
        archive.AddEntry(StringTable2.Lookup(-2076911042), glyphBuilder.GetLocationData().ToArray());
        archive.AddEntry(StringTable2.Lookup(-2076910603), horizontalHeader.ToBytes());
        archive.AddEntry(StringTable2.Lookup(-2076914707), useOriginalCharMap ? charMapBytes : charMap.ToBytes());
        archive.AddEntry(StringTable2.Lookup(-2076910622), mergedMetrics.ToBytes());
        byte[] data = archive.GetData();
        // The embedded flag is taken from the first match only.
        bool embedded = matches[0].IsEmbedded();
        return FontHelper.Resolve(new ContextBase2(new FontDataEntry(data, (string)null, embedded)));
    }

    /// <summary>
    /// Adds source keys the target lacks and returns whether it added any; keys already in target
    /// keep their values.
    /// </summary>
    private static bool MergeCharMaps(TableFormat source, TableFormat target)
    {
        bool changed = false;
        for (int i = 0; i < source.indexMap.GetCount(); i++)
        {
            int key = source.indexMap.GetKeyAt(i);
            int value = source.indexMap.GetValueAt(i);
            if (!target.indexMap.ContainsKey(key))
            {
                target.indexMap[key] = value;
                changed = true;
            }
        }
        return changed;
    }

    /// <summary>
    /// Fills only empty slots from entries with data, so the first file holding a glyph wins: if
    /// file A has glyph 5 empty and file B gives it 40 bytes, B's bytes are kept.
    /// </summary>
    private static void CollectGlyphs(PackageReader source, IndexedList<byte[]> glyphs)
    {
        OffsetTable offsets = ReadOffsetTable(source);
        for (int i = 0; i < offsets.EntryCount(); i++)
        {
            if (offsets.EntryLength(i) > 0 && !glyphs.ContainsKey(i))
            {
                glyphs[i] = offsets.ReadEntry(i);
            }
        }
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison.
    /// </summary>
    private static bool Contains(string[] names, string name)
    {
        foreach (string candidate in names)
        {
            if (name.Equals(candidate, StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only MergedRange is combined; every other field keeps the first file's value.
    /// </summary>
    private static void MergeMetrics(OsMetrics target, PackageReader source)
    {
        source.SeekToTable(StringTable2.Lookup(-2076911824));
        OsMetrics other = new OsMetrics(source.GetReader());
        target.MergedRange = Merge(target.MergedRange, other.MergedRange);
    }

    private static void MergeLimits(FontTableHeader target, PackageReader source)
    {
        source.SeekToTable(StringTable2.Lookup(-2076910600));
        FontTableHeader other = new FontTableHeader(source.GetReader());
        target.MaxContours = Merge(target.MaxContours, other.MaxContours);
        target.MaxPoints = Merge(target.MaxPoints, other.MaxPoints);
        target.MaxStorage = Merge(target.MaxStorage, other.MaxStorage);
        target.MaxZones = Merge(target.MaxZones, other.MaxZones);
        target.MaxComponentDepth = Merge(target.MaxComponentDepth, other.MaxComponentDepth);
        target.MaxComponentElements = Merge(target.MaxComponentElements, other.MaxComponentElements);
        target.MaxCompositeContours = Merge(target.MaxCompositeContours, other.MaxCompositeContours);
        target.MaxCompositePoints = Merge(target.MaxCompositePoints, other.MaxCompositePoints);
        target.MaxFunctionDefs = Merge(target.MaxFunctionDefs, other.MaxFunctionDefs);
        target.MaxInstructionDefs = Merge(target.MaxInstructionDefs, other.MaxInstructionDefs);
        target.MaxStackElements = Merge(target.MaxStackElements, other.MaxStackElements);
        target.MaxTwilightPoints = Merge(target.MaxTwilightPoints, other.MaxTwilightPoints);
        target.MaxSizeOfInstructions = Merge(target.MaxSizeOfInstructions, other.MaxSizeOfInstructions);
    }

    /// <summary>
    /// Compares as int and returns the larger: Merge(300, 65000) gives 65000.
    /// </summary>
    private static ushort Merge(ushort a, ushort b)
    {
        return (ushort)Math.Max((int)a, (int)b);
    }

    private static HorizontalMetric Merge(HorizontalMetric current, HorizontalMetric candidate)
    {
        if (candidate.GetAdvance() != 0 || candidate.GetSideBearing() != 0)
        {
            return candidate;
        }
        return current;
    }

    /// <summary>
    /// The header's long-format flag is read first because OffsetTable needs it; the entries come
    /// straight from the table map without GetTable's null check.
    /// </summary>
    private static OffsetTable ReadOffsetTable(PackageReader source)
    {
        source.SeekToTable(StringTable2.Lookup(-2076910653));
        PackageHeader fontHeader = PackageHeader.Load(source.GetReader());
        PackageEntry locations = source.GetTables()[StringTable2.Lookup(-2076911042)];
        PackageEntry glyphData = source.GetTables()[StringTable2.Lookup(-2076911061)];
        return new OffsetTable(source.GetReader(), locations, glyphData, fontHeader.IsLongFormat());
    }
}

#pragma warning restore 1591
