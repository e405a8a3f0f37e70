/*
 * Builds a merged TrueType-style font from glyphs taken from two source fonts, blends a source
 * raster region over background pixels, maps box, chunk and tag codes of a boxed image header to
 * byte parsers, and unpacks raw samples into 64-bit values or opaque ARGB ints. In the merger,
 * each BuildMap overload first removes id clashes between the two requests. It then gathers glyphs
 * into one id-sorted dictionary, which BuildFont replays into a fresh font. The region loader
 * hands each background chunk to a nested blender, which receives source pixels, blends them and
 * writes the result to the target image. The header parsers share one ReadContext whose state bits
 * gate their order, and the header and resolution parsers walk nested length-prefixed sub-boxes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Merges two fonts into one: the primary font supplies the base tables and name of the result, and
/// both fonts supply glyphs. Ids are compared against character-map codes, and a clashing id is
/// resolved by picking another code that the source font's maps send to the same glyph index.
/// </summary>
internal sealed class ModuleMerger : IGlyphMapBuilder
{
    private FontFile primaryFont;

    private FontFile secondaryFont;

    public ModuleMerger(FontFile primary, FontFile secondary)
    {
        this.primaryFont = primary;
        this.secondaryFont = secondary;
    }

    /// <summary>
    /// Looks up each key's id in its font's glyph table; a key whose id was already claimed by an
    /// earlier key in either list gets an alternate id instead of failing. Primary keys go first,
    /// so on a clash they keep their ids and the secondary key is moved. Throws when the primary
    /// font has no tables or no character maps.
    /// </summary>
    public FontFile BuildMap(EquatableKey[] primaryKeys, EquatableKey[] secondaryKeys, string name)
    {
        if (this.primaryFont.GetTables() == null || this.primaryFont.GetTables().GetCharacterMaps() == null) {
            throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595143), (object)this.primaryFont.GetText()));
        }
        // Sorted by id, so BuildFont adds glyphs in ascending id order whatever the input order.
        System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs = new System.Collections.Generic.SortedDictionary<uint, Canvas>();
        for (int i = 0; i < primaryKeys.Length; i++) {
            this.AddGlyphByKey(this.primaryFont, primaryKeys[i], glyphs);
        }
        for (int j = 0; j < secondaryKeys.Length; j++) {
            this.AddGlyphByKey(this.secondaryFont, secondaryKeys[j], glyphs);
        }
        return this.BuildFont(this.primaryFont, this.secondaryFont, glyphs, name);
    }

    /// <summary>
    /// Resolves ids present in both arrays before any glyph is fetched, rewriting the caller's
    /// arrays in place. For each shared id it first tries to move the primary copy; only when the
    /// primary font has no free alternate is the secondary copy moved, and if neither can move the
    /// merge fails.
    /// </summary>
    public FontFile BuildMap(uint[] primaryIds, uint[] secondaryIds, string name)
    {
        // Repeats in primaryIds repeat here: primary [5, 7, 5] with secondary [5] gives [5, 5],
        // and when the primary side is moved each pass rewrites the next remaining 5, because
        // IndexOf finds the first one not yet replaced.
        uint[] commonIds = this.GetCommonIds(primaryIds, secondaryIds);
        if (commonIds.Length != 0) {
            int i = 0;
            while (i < commonIds.Length) {
                uint id = commonIds[i];
                // A result of -1 means no free alternate; any other value is a code of the same
                // font, mapping to the same glyph, that appears in neither array.
                int newId = this.FindFreeId(id, this.primaryFont, primaryIds, secondaryIds);
                if (newId == -1) {
                    newId = this.FindFreeId(id, this.secondaryFont, primaryIds, secondaryIds);
                    if (newId == -1) {
                        throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595181), (object)id));
                    }
                    // IndexOf replaces only the first occurrence, so each loop pass removes one
                    // clash.
                    int secondaryIndex = Array.IndexOf<uint>(secondaryIds, id);
                    if (secondaryIndex == -1) {
                        throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595181), (object)id));
                    }
                    secondaryIds[secondaryIndex] = (uint)newId;
                }
                else {
                    int primaryIndex = Array.IndexOf<uint>(primaryIds, id);
                    if (primaryIndex == -1) {
                        throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595181), (object)id));
                    }
                    primaryIds[primaryIndex] = (uint)newId;
                }
                i++;
            }
        }
        // AddGlyphById throws on any id already added, so an id still present in both arrays, or
        // repeated within one, fails here.
        SortedDictionary<uint, Canvas> glyphs = new SortedDictionary<uint, Canvas>();
        for (int j = 0; j < primaryIds.Length; j++) {
            this.AddGlyphById(this.primaryFont, primaryIds[j], glyphs);
        }
        for (int k = 0; k < secondaryIds.Length; k++) {
            this.AddGlyphById(this.secondaryFont, secondaryIds[k], glyphs);
        }
        return this.BuildFont(this.primaryFont, this.secondaryFont, glyphs, name);
    }

    /// <summary>
    /// Same clash resolution as the array overload, but on id-to-key maps; the moved entry keeps
    /// its key under the new id. FindFreeId checks the live Keys collections, so ids assigned for
    /// earlier clashes are excluded from later picks. Glyphs are then fetched through each map's
    /// key rather than looked up by id.
    /// </summary>
    public FontFile BuildMap(System.Collections.Generic.IDictionary<uint, EquatableKey> primaryMap, System.Collections.Generic.IDictionary<uint, EquatableKey> secondaryMap, string name)
    {
        uint[] commonIds = this.GetCommonIds(primaryMap, secondaryMap);
        if (commonIds.Length != 0) {
            // Iterates a separate array, so removing and re-adding map entries inside the loop
            // does not disturb the enumeration.
            foreach (uint id in ((IEnumerable<uint>)commonIds)) {
                // The key comes from this font's map, so alternates are sought for the glyph that
                // entry names.
                int newId = this.FindFreeId(primaryMap[id], this.primaryFont, primaryMap.Keys, secondaryMap.Keys);
                if (newId == -1) {
                    newId = this.FindFreeId(secondaryMap[id], this.secondaryFont, primaryMap.Keys, secondaryMap.Keys);
                    if (newId == -1) {
                        throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595181), (object)id));
                    }
                    EquatableKey secondaryKey = secondaryMap[id];
                    secondaryMap.Remove(id);
                    secondaryMap.Add((uint)newId, secondaryKey);
                }
                else {
                    EquatableKey primaryKey = primaryMap[id];
                    primaryMap.Remove(id);
                    primaryMap.Add((uint)newId, primaryKey);
                }
            }
        }
        System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs = new System.Collections.Generic.SortedDictionary<uint, Canvas>();
        foreach (uint primaryId in primaryMap.Keys) {
            this.AddGlyph(this.primaryFont, primaryMap[primaryId], primaryId, glyphs);
        }
        foreach (uint secondaryId in secondaryMap.Keys) {
            this.AddGlyph(this.secondaryFont, secondaryMap[secondaryId], secondaryId, glyphs);
        }
        return this.BuildFont(this.primaryFont, this.secondaryFont, glyphs, name);
    }

    /// <summary>
    /// Uses the glyph table's id for the key; if an earlier key already claimed that id, an
    /// alternate id is chosen instead.
    /// </summary>
    private void AddGlyphByKey(FontFile font, EquatableKey key, System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs)
    {
        IGlyphTable glyphTable = ((LayerBase)font).GetGlyphTable();
        uint id = glyphTable.GetOffset(key);
        if (!glyphs.ContainsKey(id)) {
            this.AddGlyph(font, key, id, glyphs);
            return;
        }
        this.AddGlyphWithNewId(font, id, key, glyphs);
    }

    /// <summary>
    /// Unlike the key-based path, a taken id fails rather than being remapped; the key found for
    /// the id must also resolve to a glyph in the font.
    /// </summary>
    private void AddGlyphById(FontFile font, uint id, System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs)
    {
        if (glyphs.ContainsKey(id)) {
            throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595181), (object)id));
        }
        EquatableKey key = ((LayerBase)font).GetGlyphTable().GetEntryById(id);
        Canvas glyph = font.FindEntry(key);
        if (glyph == null) {
            throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595239), (object)key));
        }
        glyphs.Add(id, glyph);
    }

    /// <summary>
    /// Final step for every path: resolves the key to a glyph and stores it under the given id.
    /// Callers check the id first, because Add on the sorted dictionary throws on a duplicate key.
    /// </summary>
    private void AddGlyph(FontFile font, EquatableKey key, uint id, System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs)
    {
        Canvas glyph = font.FindEntry(key);
        if (glyph == null) {
            throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595239), (object)key));
        }
        glyphs.Add(id, glyph);
    }

    /// <summary>
    /// Picks the first alternate code, in the order FindAlternateIds returns them, that is still
    /// free in glyphs. The clashing id itself is dropped from the candidates; with none left it
    /// throws one error, and with every candidate taken it throws another.
    /// </summary>
    private void AddGlyphWithNewId(FontFile font, uint id, EquatableKey key, System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs)
    {
        System.Collections.Generic.List<uint> candidates = this.FindAlternateIds(font, key);
        int index = candidates.IndexOf(id);
        if (index != -1) {
            candidates.RemoveAt(index);
        }
        if (candidates.Count == 0) {
            throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109595022), (object)key, (object)id));
        }
        foreach (uint candidate in candidates) {
            if (!glyphs.ContainsKey(candidate)) {
                this.AddGlyph(font, key, candidate, glyphs);
                return;
            }
        }
        throw new ImageFormatException2(string.Format(StringTable.DecodeString(2109594938), (object)key));
    }

    /// <summary>
    /// Collects every code whose glyph index equals the key's raw value, each code once. Only
    /// OffsetValue keys qualify; any other key, or a font without tables or maps, gives an empty
    /// list. When a primary map exists only that map is searched; otherwise every map under every
    /// platform and encoding pair is scanned. Example: if codes 65 and 97 both map to glyph index
    /// 36 and the key's raw value is 36, the result holds 65 and 97.
    /// </summary>
    private System.Collections.Generic.List<uint> FindAlternateIds(FontFile font, EquatableKey key)
    {
        System.Collections.Generic.List<uint> ids = new System.Collections.Generic.List<uint>();
        if (!(key is OffsetValue)) {
            return ids;
        }
        if (font.GetTables() == null || font.GetTables().GetCharacterMaps() == null) {
            return ids;
        }
        ResourceBlockStore store = font.GetTables().GetCharacterMaps();
        CharacterMap primaryMap = store.GetPrimaryEntry();
        if (primaryMap != null) {
            this.CollectMatchingCodes(key as OffsetValue, primaryMap, ids);
            return ids;
        }
        ResourceBlockStore.ResourceKey[] resourceKeys = store.GetAllEntries();
        foreach (ResourceBlockStore.ResourceKey resourceKey in resourceKeys) {
            CharacterMap[] maps = store.GetEntries(resourceKey.GetPlatformId(), resourceKey.GetEncodingId());
            if (maps.Length != 0) {
                foreach (CharacterMap map in maps) {
                    this.CollectMatchingCodes(key as OffsetValue, map, ids);
                }
            }
        }
        return ids;
    }

    /// <summary>
    /// Appends codes in the order GetCodes returns them and skips codes already in the list, which
    /// matters when several maps are scanned into one list.
    /// </summary>
    private void CollectMatchingCodes(OffsetValue value, CharacterMap map, System.Collections.Generic.List<uint> ids)
    {
        uint[] codes = map.GetCodes();
        foreach (uint code in codes) {
            if (value.GetRawValue() == map.GetGlyphIndex(code) && !ids.Contains(code)) {
                ids.Add(code);
            }
        }
    }

    /// <summary>
    /// Fallback pair, platform 3 and encoding 1, used when neither source font has a primary map.
    /// </summary>
    private void EnsureDefaultCharacterMap(FontFile font)
    {
        this.EnsureCharacterMap(font, 3, 1);
    }

    /// <summary>
    /// Adds a map (passing 4 as the third argument) only when none exists for the pair, so repeated
    /// calls never create a second map for the same pair.
    /// </summary>
    private void EnsureCharacterMap(FontFile font, ushort platformId, ushort encodingId)
    {
        CharacterMap[] maps = font.GetTables().GetCharacterMaps().GetEntries(platformId, encodingId);
        if (maps.Length == 0) {
            font.GetTables().GetCharacterMaps().AddEntry((int)platformId, (int)encodingId, 4);
        }
    }

    /// <summary>
    /// Takes the platform and encoding pair of the primary font's primary map, else of the
    /// secondary font's, else the default pair. It makes sure the target has a map for that pair
    /// and returns the first target map for it. The secondary font is consulted only when it has
    /// tables and character maps; otherwise the default is used directly.
    /// </summary>
    private CharacterMap PrepareCharacterMap(FontFile primary, FontFile secondary, FontFile target)
    {
        ResourceBlockStore store = primary.GetTables().GetCharacterMaps();
        CharacterMap sourceMap = store.GetPrimaryEntry();
        if (sourceMap != null) {
            this.EnsureCharacterMap(target, sourceMap.GetPlatformId(), sourceMap.GetEncodingId());
        }
        else if (secondary.GetTables() != null && secondary.GetTables().GetCharacterMaps() != null) {
            sourceMap = secondary.GetTables().GetCharacterMaps().GetPrimaryEntry();
            if (sourceMap != null) {
                this.EnsureCharacterMap(target, sourceMap.GetPlatformId(), sourceMap.GetEncodingId());
            }
            else {
                this.EnsureDefaultCharacterMap(target);
            }
        }
        else {
            this.EnsureDefaultCharacterMap(target);
        }
        CharacterMap result;
        if (sourceMap != null) {
            // EnsureCharacterMap has just guaranteed at least one entry for this pair, so index 0
            // exists.
            CharacterMap[] maps = target.GetTables().GetCharacterMaps().GetEntries(sourceMap.GetPlatformId(), sourceMap.GetEncodingId());
            result = maps[0];
        }
        else {
            CharacterMap[] defaultMaps = target.GetTables().GetCharacterMaps().GetEntries(3, 1);
            result = defaultMaps[0];
        }
        return result;
    }

    /// <summary>
    /// Creates the output font from the primary font and the given name, ensures it has a character
    /// map, then appends each glyph in ascending id order. SetOffset records the caller's id
    /// against the glyph index returned by AddGlyph, so every added glyph is stored under the id
    /// that was resolved for it.
    /// </summary>
    private FontFile BuildFont(FontFile primary, FontFile secondary, System.Collections.Generic.SortedDictionary<uint, Canvas> glyphs, string name)
    {
        ModuleMerger.MergeSession session = new ModuleMerger.MergeSession(primary, name);
        FontFile result = session.GetResult();
        this.PrepareCharacterMap(primary, secondary, result);
        using (System.Collections.Generic.SortedDictionary<uint, Canvas>.KeyCollection.Enumerator enumerator = glyphs.Keys.GetEnumerator())
        {
            while (enumerator.MoveNext()) {
                uint id = enumerator.Current;
                ushort glyphIndex = result.AddGlyph(glyphs[id]);
                ((LayerBase)result).GetGlyphTable().SetOffset((uint)glyphIndex, id);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first alternate code for the glyph behind id that is in neither array. It
    /// returns -1 when the id has no key in the font, the key has no alternates, or every alternate
    /// is already used. Example: if 65 and 97 both map to the key's glyph, 65 is skipped because it
    /// is in the arrays, and 97 is returned if no array holds it.
    /// </summary>
    private int FindFreeId(uint id, FontFile font, uint[] primaryIds, uint[] secondaryIds)
    {
        EquatableKey key = ((LayerBase)font).GetGlyphTable().GetEntryById(id);
        if (!EqualityHelper.IsNullOrDefault(key)) {
            System.Collections.Generic.List<uint> candidates = this.FindAlternateIds(font, key);
            if (candidates.Count == 0) {
                return -1;
            }
            foreach (uint candidate in candidates) {
                int primaryIndex = Array.IndexOf<uint>(primaryIds, candidate);
                int secondaryIndex = Array.IndexOf<uint>(secondaryIds, candidate);
                if (primaryIndex == -1 && secondaryIndex == -1) {
                    return (int)candidate;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Same search as the array overload, but it starts from a key and tests membership in
    /// collections, so callers can pass dictionary Keys directly.
    /// </summary>
    private int FindFreeId(EquatableKey key, FontFile font, System.Collections.Generic.ICollection<uint> primaryIds, System.Collections.Generic.ICollection<uint> secondaryIds)
    {
        if (!EqualityHelper.IsNullOrDefault(key)) {
            System.Collections.Generic.List<uint> candidates = this.FindAlternateIds(font, key);
            if (candidates.Count == 0) {
                return -1;
            }
            foreach (uint candidate in candidates) {
                bool inPrimary = false;
                bool inSecondary = false;
                inPrimary = primaryIds.Contains(candidate);
                inSecondary = secondaryIds.Contains(candidate);
                if (!inPrimary && !inSecondary) {
                    return (int)candidate;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the primary values also found in secondaryIds, in primary order and keeping repeats;
    /// each value is a linear scan, so the cost grows with the product of the two lengths.
    /// </summary>
    private uint[] GetCommonIds(uint[] primaryIds, uint[] secondaryIds)
    {
        System.Collections.Generic.List<uint> common = new System.Collections.Generic.List<uint>();
        foreach (uint value in primaryIds) {
            if (Array.IndexOf<uint>(secondaryIds, value) != -1) {
                common.Add(value);
            }
        }
        return common.ToArray();
    }

    /// <summary>
    /// Dictionary keys are unique, so each shared id appears at most once here.
    /// </summary>
    private uint[] GetCommonIds(System.Collections.Generic.IDictionary<uint, EquatableKey> primaryMap, System.Collections.Generic.IDictionary<uint, EquatableKey> secondaryMap)
    {
        System.Collections.Generic.List<uint> common = new System.Collections.Generic.List<uint>();
        foreach (uint item in primaryMap.Keys) {
            if (secondaryMap.ContainsKey(item)) {
                common.Add(item);
            }
        }
        return common.ToArray();
    }

    /// <summary>
    /// Builds the output font: it creates a new TTF from the subsetter's sourceImage, raises the
    /// metrics table limit to at least 255, then applies resolution and the requested name.
    /// </summary>
    private sealed class MergeSession : TrueTypeFontSubsetter
    {
        private FontFile font;

        public MergeSession(FontFile source, string name) : base(source)
        {
            this.font = (FontFile)LayerBase.Create(CellKind.TTF, sourceImage, new FlagHolder3(true));
            // Only raises the limit; a value of 255 or more is left as is.
            if (this.font.GetTables().GetMetricsTable().GetLimit() < 255) {
                this.font.GetTables().GetMetricsTable().SetLimit(255);
            }
            this.ApplyResolution(this.font);
            this.SetName(name);
        }
    }
}
/// <summary>
/// Draws the bounds region of a source raster into a target raster over the background pixels
/// passed to Process. Process is called once per background chunk; it loads source pixels sized to
/// the intersection, and the nested blender mixes them with that chunk and saves the result to the
/// target.
/// </summary>
internal sealed class RegionCopyLoader : Aspose.PSD.IPartialArgb32PixelLoader, IOffsetConverter
{
    private readonly Aspose.PSD.RasterImage sourceImage;

    private readonly Aspose.PSD.Rectangle bounds;

    private readonly Aspose.PSD.RasterImage targetImage;

    public RegionCopyLoader(Aspose.PSD.RasterImage source, Aspose.PSD.Rectangle bounds, Aspose.PSD.RasterImage target)
    {
        this.sourceImage = source;
        this.bounds = bounds;
        this.targetImage = target;
    }

    public void Process(Aspose.PSD.Rectangle rectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        // Only the width and height of the intersection are used; the source is read from its
        // top-left corner at (0, 0).
        Aspose.PSD.Rectangle intersection = Aspose.PSD.Rectangle.Intersect(this.bounds, rectangle);
        RegionCopyLoader.AlphaBlendLoader blendLoader = new RegionCopyLoader.AlphaBlendLoader(rectangle, pixels, this.targetImage);
        RasterDispatcher dispatcher = RasterDispatcher.GetInstance();
        dispatcher.DispatchRasterInt(this.sourceImage, dispatcher.GetHashCode() ^ this.sourceImage.GetHashCode());
        dispatcher.DispatchRasterRegion(this.sourceImage, new Aspose.PSD.Rectangle(0, 0, intersection.Width, intersection.Height), blendLoader);
    }

    /// <summary>
    /// Scales a pixel count by four, so 25 becomes 100, one 32-bit int per ARGB pixel.
    /// </summary>
    public long ToOffset(long value)
    {
        return value * 4L;
    }

    /// <summary>
    /// Holds the background chunk and its rectangle from the outer loader. Each Process call blends
    /// one piece of source pixels into that background and writes it to the target at the chunk's
    /// position plus the piece's offset.
    /// </summary>
    private sealed class AlphaBlendLoader : Aspose.PSD.IPartialArgb32PixelLoader
    {
        private readonly Aspose.PSD.Rectangle region;

        private readonly int[] backgroundPixels;

        private readonly Aspose.PSD.RasterImage targetImage;

        public AlphaBlendLoader(Aspose.PSD.Rectangle region, int[] backgroundPixels, Aspose.PSD.RasterImage targetImage)
        {
            this.region = region;
            this.backgroundPixels = backgroundPixels;
            this.targetImage = targetImage;
        }

        public unsafe void Process(Aspose.PSD.Rectangle rectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end)
        {
            Aspose.PSD.Rectangle area = this.region;
            Aspose.PSD.Rectangle targetArea = new Aspose.PSD.Rectangle(area.X + rectangle.X, this.region.Y + rectangle.Y, rectangle.Width, rectangle.Height);
            // Start of the piece in the background array, row-major with the region's width: a
            // piece at (3, 2) in a region 10 wide starts at 2 * 10 + 3 = 23.
            int backgroundIndex = rectangle.Y * this.region.Width + rectangle.X;
            int index = 0;
            fixed (int* background = this.backgroundPixels, foreground = pixels) {
                // Walks the target area row by row; index steps through the source pixels and
                // backgroundIndex through the background in the same order, one step per pixel.
                for (int top = targetArea.Top; top < targetArea.Bottom; top++) {
                    for (int left = targetArea.Left; left < targetArea.Right; left++) {
                        int color = foreground[index];
                        byte alpha = (byte)(color >> 24);
                        // Fully opaque source pixels (alpha 255) are kept unchanged.
                        if (alpha < byte.MaxValue) {
                            // Fully transparent source pixels are replaced by the background
                            // pixel.
                            if (alpha == 0) {
                                pixels[index] = background[backgroundIndex];
                            }
                            else {
                                int backColor = background[backgroundIndex];
                                byte backAlpha = (byte)(backColor >> 24);
                                // If the background pixel is also fully transparent, the source
                                // pixel stays as is.
                                if (backAlpha > 0) {
                                    byte red = (byte)(color >> 16);
                                    byte green = (byte)(color >> 8);
                                    byte blue = (byte)color;
                                    byte backRed = (byte)(backColor >> 16);
                                    byte backGreen = (byte)(backColor >> 8);
                                    byte backBlue = (byte)backColor;
                                    // Adds the background colour, scaled by (255 - a) / a *
                                    // backAlpha / 255, to the source colour, clamps at 255 and
                                    // keeps the source alpha. Example: a = 128 and backAlpha = 255
                                    // give a factor of 127/128 ≈ 0.992; source red 100 over
                                    // background red 200 gives 200 * 0.992 + 100 = 298.4, clamped
                                    // to 255.
                                    double factor = (double)(255 - alpha) / (double)alpha * (double)backAlpha / 255.0;
                                    red = (byte)System.Math.Min(255.0, (double)backRed * factor + (double)red);
                                    green = (byte)System.Math.Min(255.0, (double)backGreen * factor + (double)green);
                                    blue = (byte)System.Math.Min(255.0, (double)backBlue * factor + (double)blue);
                                    pixels[index] = ((int)alpha << 24 | (int)red << 16 | (int)green << 8 | (int)blue);
                                }
                            }
                        }
                        index++;
                        backgroundIndex++;
                    }
                }
            }
            // The pixels array was blended in place, so the target receives the blended values.
            this.targetImage.SaveArgb32Pixels(targetArea, pixels);
        }
    }
}
internal sealed partial class BlockHandlerFactory
{
    /// <summary>
    /// Shared instance that GetInstance creates on its first call; later calls return the same
    /// object.
    /// </summary>
    private static BlockHandlerFactory instance;

    public BlockHandlerFactory()
    {
    }

    public static BlockHandlerFactory GetInstance()
    {
        if (BlockHandlerFactory.instance == null) {
            BlockHandlerFactory.instance = new BlockHandlerFactory();
        }
        return BlockHandlerFactory.instance;
    }

    /// <summary>
    /// Maps a top-level box type to its parser. The pair holds the type and a delegate with the
    /// common (context, data, offset, length) signature, which returns false on bad data. Any type
    /// other than the three listed gives null.
    /// </summary>
    public LayerPair CreateBoxHandler(BoxType boxType)
    {
        if (boxType == BoxType.Signature) {
            LayerPair signaturePair = new LayerPair();
            signaturePair.SetPrimary(boxType);
            signaturePair.SetSecondary(new ByteBlockHandler(this.ReadSignatureBox));
            return signaturePair;
        }
        if (boxType == BoxType.FileType) {
            LayerPair fileTypePair = new LayerPair();
            fileTypePair.SetPrimary(boxType);
            fileTypePair.SetSecondary(new ByteBlockHandler(this.ReadFileTypeBox));
            return fileTypePair;
        }
        if (boxType == BoxType.Header) {
            LayerPair headerPair = new LayerPair();
            headerPair.SetPrimary(boxType);
            headerPair.SetSecondary(new ByteBlockHandler(this.ReadHeaderBox));
            return headerPair;
        }
        return null;
    }

    /// <summary>
    /// Maps a sub-box type found inside the header box to its parser; ReadHeaderBox treats a null
    /// result as an unknown sub-box and skips it.
    /// </summary>
    public RenderContext CreateChunkHandler(ChunkType chunkType)
    {
        if (chunkType == ChunkType.ImageHeader) {
            RenderContext imageHeader = new RenderContext();
            imageHeader.SetSource(chunkType);
            imageHeader.SetTarget(new ByteBlockHandler(this.ReadImageHeaderBox));
            return imageHeader;
        }
        if (chunkType == ChunkType.ColourSpecification) {
            RenderContext colourSpecification = new RenderContext();
            colourSpecification.SetSource(chunkType);
            colourSpecification.SetTarget(new ByteBlockHandler(this.ReadColourSpecificationBox));
            return colourSpecification;
        }
        if (chunkType == ChunkType.BitsPerComponent) {
            RenderContext bitsPerComponent = new RenderContext();
            bitsPerComponent.SetSource(chunkType);
            bitsPerComponent.SetTarget(new ByteBlockHandler(this.ReadBitsPerComponentBox));
            return bitsPerComponent;
        }
        if (chunkType == ChunkType.Palette) {
            RenderContext palette = new RenderContext();
            palette.SetSource(chunkType);
            palette.SetTarget(new ByteBlockHandler(this.ReadPaletteBox));
            return palette;
        }
        if (chunkType == ChunkType.ComponentMapping) {
            RenderContext componentMapping = new RenderContext();
            componentMapping.SetSource(chunkType);
            componentMapping.SetTarget(new ByteBlockHandler(this.ReadComponentMappingBox));
            return componentMapping;
        }
        if (chunkType == ChunkType.ChannelDefinition) {
            RenderContext channelDefinition = new RenderContext();
            channelDefinition.SetSource(chunkType);
            channelDefinition.SetTarget(new ByteBlockHandler(this.ReadChannelDefinitionBox));
            return channelDefinition;
        }
        if (chunkType == ChunkType.Resolution) {
            RenderContext resolution = new RenderContext();
            resolution.SetSource(chunkType);
            resolution.SetTarget(new ByteBlockHandler(this.ReadResolutionBox));
            return resolution;
        }
        return null;
    }

    /// <summary>
    /// Maps a resolution sub-box tag to the capture or display reader; any other tag gives null,
    /// and ReadResolutionBox skips that sub-box.
    /// </summary>
    public PairHolder CreateTagHandler(PrimaryOptions tag)
    {
        if (tag == PrimaryOptions.CaptureResolution) {
            PairHolder capture = new PairHolder();
            capture.SetPrimary(tag);
            capture.SetSecondary(new ByteBlockHandler(this.ReadCaptureResolution));
            return capture;
        }
        if (tag != PrimaryOptions.DisplayResolution) {
            return null;
        }
        PairHolder display = new PairHolder();
        display.SetPrimary(tag);
        display.SetSecondary(new ByteBlockHandler(this.ReadDisplayResolution));
        return display;
    }

    /// <summary>
    /// Reads a fixed 10-byte record: four 2-byte fields (horizontal and vertical numerator and
    /// denominator), then two 1-byte exponents. Both callers check that at least 10 bytes are
    /// present before calling.
    /// </summary>
    private static FractionalMeasure ReadFractionalMeasure(byte[] data, uint offset)
    {
        FractionalMeasure measure = new FractionalMeasure();
        uint value = 0u;
        ByteReader.ReadUInt32(data, offset, ref value, 2u);
        offset += 2u;
        measure.SetHorizNumerator((ushort)value);
        ByteReader.ReadUInt32(data, offset, ref value, 2u);
        offset += 2u;
        measure.SetHorizDenominator((ushort)value);
        ByteReader.ReadUInt32(data, offset, ref value, 2u);
        offset += 2u;
        measure.SetVertNumerator((ushort)value);
        ByteReader.ReadUInt32(data, offset, ref value, 2u);
        offset += 2u;
        measure.SetVertDenominator((ushort)value);
        ByteReader.ReadUInt32(data, offset, ref value, 1u);
        offset += 1u;
        measure.SetHorizExponent((byte)value);
        ByteReader.ReadUInt32(data, offset, ref value, 1u);
        offset += 1u;
        measure.SetVertExponent((byte)value);
        return measure;
    }

    /// <summary>
    /// Content shorter than the 10-byte record is rejected; bytes beyond the first 10 are ignored.
    /// </summary>
    private bool ReadDisplayResolution(ReadContext context, byte[] data, uint offset, uint length)
    {
        if (length < 10u) {
            return false;
        }
        FractionalMeasure value = BlockHandlerFactory.ReadFractionalMeasure(data, offset);
        context.SetDisplayResolution(value);
        return true;
    }

    private bool ReadCaptureResolution(ReadContext context, byte[] data, uint offset, uint length)
    {
        if (length < 10u) {
            return false;
        }
        FractionalMeasure value = BlockHandlerFactory.ReadFractionalMeasure(data, offset);
        context.SetCaptureResolution(value);
        return true;
    }

    /// <summary>
    /// Expects exactly one byte per component, so length must equal the component count, for
    /// example 3 bytes for 3 components. A missing depth entry is created before the byte is stored
    /// in its X.
    /// </summary>
    private bool ReadBitsPerComponentBox(ReadContext context, byte[] data, uint offset, uint length)
    {
        if (length != context.GetComponentCount()) {
            return false;
        }
        for (int i = 0; i < context.GetComponentCount(); i++) {
            if (context.GetComponentDepths()[i] == null) {
                context.GetComponentDepths()[i] = new Vector3Int();
            }
            uint depth = (uint)context.GetComponentDepths()[i].X;
            ByteReader.ReadUInt32(data, offset, ref depth, 1u);
            offset += 1u;
            context.GetComponentDepths()[i].X = (int)depth;
        }
        return true;
    }

    /// <summary>
    /// Reads a box header made of a 4-byte size and a 4-byte type, 8 bytes in all. A size of 1
    /// means an 8-byte extended size follows, which makes the header 16 bytes; its high 4 bytes
    /// must be zero and the low 4 become the size. A size of 0, a nonzero high part or too few
    /// available bytes fails. Example: a size field of 1 with high 0 and low 40 gives First = 40
    /// and headerLength = 16.
    /// </summary>
    private bool ReadBoxHeader(DimensionTriple header, byte[] data, uint offset, ref uint headerLength, uint available)
    {
        uint value = 0u;
        if (available < 8u) {
            return false;
        }
        ByteReader.ReadUInt32(data, offset, ref value, 4u);
        offset += 4u;
        header.First = (int)value;
        ByteReader.ReadUInt32(data, offset, ref value, 4u);
        offset += 4u;
        header.Second = (int)value;
        headerLength = 8u;
        if (header.First == 1L) {
            uint highPart = 0u;
            if (available < 16u) {
                return false;
            }
            ByteReader.ReadUInt32(data, offset, ref highPart, 4u);
            offset += 4u;
            headerLength += 4u;
            // Sizes that need more than 32 bits are rejected.
            if (highPart != 0u) {
                return false;
            }
            ByteReader.ReadUInt32(data, offset, ref value, 4u);
            offset += 4u;
            headerLength += 4u;
            header.First = (int)value;
            if (header.First == 0L) {
                return false;
            }
        }
        else if (header.First == 0L) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Accepts only while the state is still 0, with exactly 4 bytes that equal the expected
    /// constant, and then sets state bit 1.
    /// </summary>
    private bool ReadSignatureBox(ReadContext context, byte[] data, uint offset, uint length)
    {
        uint signature = 0u;
        if (context.GetState() != 0u) {
            return false;
        }
        if (length != 4u) {
            return false;
        }
        ByteReader.ReadUInt32(data, offset, ref signature, 4u);
        if (signature != 218793738u) {
            return false;
        }
        context.SetState(context.GetState() | 1u);
        return true;
    }

    /// <summary>
    /// Requires state bit 2 and clears the flags first. It walks length-prefixed sub-boxes until
    /// length is used up, and each sub-box must fit in the remaining length and be at least its
    /// header size. A known tag goes to its reader, whose failure aborts the walk; an unknown tag
    /// only ORs a value into the flags and is skipped. On success it sets state bit 4. Example: one
    /// 18-byte sub-box with an 8-byte header passes 10 content bytes to its reader and leaves
    /// length at 0.
    /// </summary>
    private bool ReadResolutionBox(ReadContext context, byte[] data, uint offset, uint length)
    {
        uint headerLength = 0u;
        DimensionTriple header = new DimensionTriple();
        if ((context.GetState() & 2u) != 2u) {
            return false;
        }
        context.SetFlags(0u);
        context.SetHasResolution(true);
        while (length > 0u) {
            if (!this.ReadBoxHeader(header, data, offset, ref headerLength, length)) {
                return false;
            }
            if (header.First > length) {
                return false;
            }
            if (header.First < headerLength) {
                return false;
            }
            PairHolder handler = this.CreateTagHandler((PrimaryOptions)header.Second);
            // Content length excludes the header; offset moves past the header before the reader
            // runs and past the content afterwards.
            uint contentLength = (uint)header.First - headerLength;
            offset += headerLength;
            if (handler != null) {
                if (!handler.GetSecondary()(context, data, offset, contentLength)) {
                    return false;
                }
            }
            else {
                context.SetFlags(context.GetFlags() | 2147483647u);
            }
            offset += contentLength;
            length -= (uint)header.First;
        }
        context.SetState(context.GetState() | 4u);
        return true;
    }

    /// <summary>
    /// Same sub-box walk as ReadResolutionBox, but it dispatches through CreateChunkHandler and
    /// does not set the resolution flag.
    /// </summary>
    private bool ReadHeaderBox(ReadContext context, byte[] data, uint offset, uint length)
    {
        uint headerLength = 0u;
        DimensionTriple header = new DimensionTriple();
        if ((context.GetState() & 2u) != 2u) {
            return false;
        }
        context.SetFlags(0u);
        while (length > 0u) {
            if (!this.ReadBoxHeader(header, data, offset, ref headerLength, length)) {
                return false;
            }
            if (header.First > length) {
                return false;
            }
            if (header.First < headerLength) {
                return false;
            }
            RenderContext handler = this.CreateChunkHandler((ChunkType)header.Second);
            uint contentLength = (uint)header.First - headerLength;
            offset += headerLength;
            if (handler != null) {
                if (!handler.GetTarget()(context, data, offset, contentLength)) {
                    return false;
                }
            }
            else {
                context.SetFlags(context.GetFlags() | 2147483647u);
            }
            offset += contentLength;
            length -= (uint)header.First;
        }
        context.SetState(context.GetState() | 4u);
        return true;
    }
}
/// <summary>
/// Keeps the given list itself, not a copy; the field's initial list is replaced by the constructor
/// argument.
/// </summary>
internal sealed class ItemListHolder
{
    private System.Collections.Generic.List<Endpoints> items = new System.Collections.Generic.List<Endpoints>();

    internal ItemListHolder(System.Collections.Generic.List<Endpoints> items)
    {
        this.items = items;
    }

    /// <summary>
    /// Returns a new array on each call, so changes to that array do not reach the list.
    /// </summary>
    public Endpoints[] GetItems()
    {
        return this.items.ToArray();
    }
}
/// <summary>
/// Reads 64-bit samples as four 16-bit words in the given TIFF byte order and packs them into one
/// long.
/// </summary>
internal sealed class LongValueReader : PackedBitReader
{
    private readonly int bytesPerSample;

    private readonly bool isLittleEndian;

    public LongValueReader(int bitsPerSample, int width, int height, Aspose.PSD.Rectangle area, Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder byteOrder) : base(bitsPerSample, width, height, area)
    {
        // Bytes per sample, for example 64 bits gives 8; EmitRun advances offset by this amount
        // after each value.
        this.bytesPerSample = bitsPerSample / 8;
        this.isLittleEndian = (byteOrder == Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian);
    }

    /// <summary>
    /// Writes count longs into the long[] buffer starting at position and advances position. The
    /// words are packed with fourth in the top 16 bits, then first, second and third. Example:
    /// big-endian bytes 00 01 00 02 00 03 00 04 give first = 1, second = 2, third = 3 and fourth =
    /// 4, which packs to 0x0004000100020003.
    /// </summary>
    protected override void EmitRun(object buffer, ref int position, System.Collections.Generic.IList<byte> data, int offset, int bitOffset, int count)
    {
        long[] values = (long[])buffer;
        bool littleEndian = this.isLittleEndian;
        for (int i = 0; i < count; i++) {
            int first;
            int second;
            int third;
            int fourth;
            if (littleEndian) {
                first = ((int)data[offset + 1] << 8 | (int)data[offset]);
                second = ((int)data[offset + 3] << 8 | (int)data[offset + 2]);
                third = ((int)data[offset + 5] << 8 | (int)data[offset + 4]);
                fourth = ((int)data[offset + 7] << 8 | (int)data[offset + 6]);
            }
            else {
                first = ((int)data[offset] << 8 | (int)data[offset + 1]);
                second = ((int)data[offset + 2] << 8 | (int)data[offset + 3]);
                third = ((int)data[offset + 4] << 8 | (int)data[offset + 5]);
                fourth = ((int)data[offset + 6] << 8 | (int)data[offset + 7]);
            }
            values[position++] = ((long)fourth << 48 | (long)first << 32 | (long)second << 16 | (long)third);
            offset += this.bytesPerSample;
        }
    }
}
/// <summary>
/// Converts packed 3-byte pixels into opaque ARGB ints and forwards them, with the same rectangle
/// and points, to the wrapped ARGB loader.
/// </summary>
internal sealed class RgbToArgbLoader : Aspose.PSD.IPartialRawDataLoader
{
    private readonly Aspose.PSD.IPartialArgb32PixelLoader loader;

    public RgbToArgbLoader(Aspose.PSD.IPartialArgb32PixelLoader loader)
    {
        this.loader = loader;
    }

    public unsafe void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        // Each pixel takes 3 bytes, so a length not divisible by 3 is rejected before any
        // conversion.
        if (data.Length % 3 != 0) {
            throw new System.ArgumentException(StringTable.DecodeString(2109626052));
        }
        int[] pixels = new int[data.Length / 3];
        fixed (int* pixelStart = pixels) {
            fixed (byte* dataStart = data) {
                int* target = pixelStart;
                byte* source = dataStart;
                int index = 0;
                while (index < data.Length) {
                    // Each triple b0, b1, b2 becomes 0xFF000000 | b2 << 16 | b1 << 8 | b0, where
                    // -16777216 is 0xFF000000 (full alpha); for example, bytes 10, 20, 30 give
                    // 0xFF1E140A.
                    int* current = target++;
                    *current = (-16777216 | (int)source[2] << 16 | (int)source[1] << 8 | (int)(*source));
                    index += 3;
                    source += 3 / sizeof(byte);
                }
            }
        }
        this.loader.Process(rectangle, pixels, start, end);
    }

    /// <summary>
    /// The overload that takes load options is not supported and always throws.
    /// </summary>
    public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end, Aspose.PSD.LoadOptions loadOptions)
    {
        throw new System.NotSupportedException();
    }
}
