/*
 * Builds a new font from glyphs taken out of two source fonts. Each Diff overload gathers a sorted
 * map from character code to glyph data, with the left font's glyphs first. A glyph whose code is
 * already taken moves to another code that maps to the same glyph in its font's character map.
 * BuildFont then copies the left font through FontBuilder, renames it, makes sure a char map
 * subtable exists and adds the gathered glyphs in ascending code order, mapping each new glyph id
 * to its code. Collisions that cannot be moved end in a FontMergeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents a fonts merger.
/// </summary>
internal sealed class FontMerger : IDiffEngine
{
    /// <summary>
    /// Set once by the constructor. leftFont is both the template copied into the merged font and
    /// the side whose glyphs claim their codes first.
    /// </summary>
    private FontFile5 leftFont;
    private FontFile5 rightFont;

    public FontMerger(FontFile5 left, FontFile5 right)
    {
        this.leftFont = left;
        this.rightFont = right;
    }

    /// <summary>
    /// Takes glyph lists, and each glyph's code comes from its own font's text encoding. A glyph
    /// whose code is already in the map goes through AddWithAlternateCode. Right glyphs are
    /// processed second, so they are the ones moved when both fonts use the same code.
    /// </summary>
    public FontFile5 Diff(GlyphBase[] leftGIdToUnicodeArr, GlyphBase[] rightGIdToUnicodeArr,
        string mergedFontName)
    {
        if (this.leftFont.GetTables() == null ||
            this.leftFont.GetTables().GetCharMapTable() == null)
        {
            // The left font's char map is required up front because CreateSubtable, reached
            // through BuildFont, reads it without a null check.
            throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477360), this.leftFont.GetDescription()));
        }

        // Keys are unique codes kept in sorted order, so BuildFont adds glyphs in ascending code
        // order whatever the input order.
        var dictionary = new SortedDictionary<uint, CachedPage>();
        foreach (GlyphBase key in leftGIdToUnicodeArr)
        {
            this.AddGlyphPath(this.leftFont, key, dictionary);
        }

        foreach (GlyphBase key in rightGIdToUnicodeArr)
        {
            this.AddGlyphPath(this.rightFont, key, dictionary);
        }

        return this.BuildFont(this.leftFont, this.rightFont, dictionary, mergedFontName);
    }

    /// <summary>
    /// Treats each uint as a code in its own font's encoding. Shared values are resolved before
    /// grouping by rewriting entries of the caller's arrays in place, so the caller sees the new
    /// codes afterwards. Example: left [65, 66], right [66, 67]; if the left font also maps its
    /// glyph for 66 to 300, left becomes [65, 300] and 66 stays with the right font.
    /// </summary>
    public FontFile5 Diff(uint[] leftGIdsArr, uint[] rightGIdsArr, string mergedFontName)
    {
        // Intersect yields each shared value once, so a value repeated inside one array is still
        // resolved only once here.
        uint[] duplicates = this.FindDuplicates(leftGIdsArr, rightGIdsArr);
        if (duplicates.Length != 0)
        {
            foreach (uint duplicate in duplicates)
            {
                // The left font is asked first, so the left entry is the one moved when both fonts
                // offer an alternative. A code counts as free only when neither array contains it.
                var unicode = this.FindFreeCode(duplicate, this.leftFont, leftGIdsArr, rightGIdsArr);
                if (unicode == -1)
                {
                    unicode = this.FindFreeCode(duplicate, this.rightFont, leftGIdsArr, rightGIdsArr);
                    if (unicode == -1)
                    {
                        throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477286), duplicate));
                    }

                    // IndexOf finds only the first occurrence, so just one entry holding this
                    // value is rewritten.
                    int duplicateIndex = Array.IndexOf(rightGIdsArr, duplicate);
                    if (duplicateIndex == -1)
                    {
                        throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477286), duplicate));
                    }

                    rightGIdsArr[duplicateIndex] = (uint) unicode;
                }
                else
                {
                    int duplicateIndex = Array.IndexOf(leftGIdsArr, duplicate);
                    if (duplicateIndex == -1)
                    {
                        throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477286), duplicate));
                    }

                    leftGIdsArr[duplicateIndex] = (uint) unicode;
                }
            }
        }

        {
            // After renaming, the uint AddGlyphPath throws on any code already in the map, for
            // example a value that occurs twice in the same array.
            var categorized = new SortedDictionary<uint, CachedPage>();
            // do the grouping
            foreach (uint key in leftGIdsArr)
            {
                this.AddGlyphPath(this.leftFont, key, categorized);
            }

            foreach (uint key in rightGIdsArr)
            {
                this.AddGlyphPath(this.rightFont, key, categorized);
            }

            return this.BuildFont(this.leftFont, this.rightFont, categorized, mergedFontName);
        }
    }

    /// <summary>
    /// Resolves shared codes the same way as the array overload, but here the keys are codes and
    /// the values are the glyphs to copy. A moved entry is re-keyed in the caller's dictionary and
    /// keeps its glyph.
    /// </summary>
    public FontFile5 Diff(IDictionary<uint, GlyphBase> leftGIdmap, IDictionary<uint, GlyphBase> rightGIdmap,
        string mergedFontName)
    {
        uint[] duplicates = this.FindDuplicates(leftGIdmap, rightGIdmap);
        if (duplicates.Length != 0)
        {
            foreach (uint duplicate in duplicates)
            {
                // The live Keys collections are passed, so codes assigned in earlier iterations
                // count as taken for later duplicates.
                var unicode = this.FindFreeCode(leftGIdmap[duplicate], this.leftFont, leftGIdmap.Keys, rightGIdmap.Keys);
                if (unicode == -1)
                {
                    unicode = this.FindFreeCode(rightGIdmap[duplicate], this.rightFont, leftGIdmap.Keys, rightGIdmap.Keys);
                    if (unicode == -1)
                    {
                        throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477286), duplicate));
                    }

                    var temp = rightGIdmap[duplicate];
                    // The free code was checked against both key sets, so the Add that follows the
                    // Remove cannot meet an existing key.
                    rightGIdmap.Remove(duplicate);
                    rightGIdmap.Add((uint) unicode, temp);
                }
                else
                {
                    var temp = leftGIdmap[duplicate];
                    leftGIdmap.Remove(duplicate);
                    leftGIdmap.Add((uint) unicode, temp);
                }
            }
        }

        {
            var categorized = new SortedDictionary<uint, CachedPage>();
            // do the grouping
            foreach (uint key in leftGIdmap.Keys)
            {
                // Glyph and code are used as given, with no lookup through the font's encoding and
                // no alternate-code search.
                this.AddGlyphPath(this.leftFont, leftGIdmap[key], key, categorized);
            }

            foreach (uint key in rightGIdmap.Keys)
            {
                this.AddGlyphPath(this.rightFont, rightGIdmap[key], key, categorized);
            }

            return this.BuildFont(this.leftFont, this.rightFont, categorized, mergedFontName);
        }
    }

    /// <summary>
    /// Looks up the glyph's code in the font's own text encoding. A free code is used directly; a
    /// taken one sends the glyph to AddWithAlternateCode.
    /// </summary>
    private void AddGlyphPath(FontFile5 font, GlyphBase key, SortedDictionary<uint, CachedPage> map)
    {
        var charmap = font.GetTextEncoding();
        uint unicode = charmap.GetCode(key);
        if (!map.ContainsKey(unicode))
        {
            this.AddGlyphPath(font, key, unicode, map);
        }
        else
        {
            this.AddWithAlternateCode(font, unicode, key, map);
        }
    }

    /// <summary>
    /// Used by the array overload. The code is resolved to a glyph through the font's encoding, and
    /// a code already present is an error rather than a reason to search alternatives.
    /// </summary>
    private void AddGlyphPath(FontFile5 font, uint unicode, SortedDictionary<uint, CachedPage> map)
    {
        if (map.ContainsKey(unicode))
        {
            throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477286), unicode));
        }

        var charmap = font.GetTextEncoding();
        GlyphBase key = charmap.GetGlyph(unicode);
        // A glyph without data in its font cannot be copied, so the merge stops here.
        CachedPage path = font.GetEntryStream(key);
        if (path == null)
        {
            throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477200), key));
        }

        map.Add(unicode, path);
    }

    /// <summary>
    /// Lowest-level add, and callers choose the code. SortedDictionary.Add throws ArgumentException
    /// if the code is present, so callers check first or pass a code already known to be free.
    /// </summary>
    private void AddGlyphPath(FontFile5 font, GlyphBase key, uint unicode, SortedDictionary<uint, CachedPage> map)
    {
        CachedPage path = font.GetEntryStream(key);
        if (path == null)
        {
            throw new FontMergeException(string.Format(StringDecoder.DecodeString(312477200), key));
        }

        map.Add(unicode, path);
    }

    /// <summary>
    /// Example: a glyph reachable through codes 65 and 192 whose code 65 is taken has 65 removed
    /// from the candidates and is stored under 192 if that is free. The method throws when the
    /// glyph has no other code or when every other code is taken.
    /// </summary>
    private void AddWithAlternateCode(FontFile5 font, uint unicode, GlyphBase key, SortedDictionary<uint, CachedPage> map)
    {
        var similarUnicodeList = this.FindSimilarCodes(font, key);
        // If the taken code is among the candidates it is dropped, so only other codes are tried.
        int similarUnicodeIndex = similarUnicodeList.IndexOf(unicode);
        if (similarUnicodeIndex != -1)
        {
            similarUnicodeList.RemoveAt(similarUnicodeIndex);
        }

        if (similarUnicodeList.Count == 0)
        {
            throw new FontMergeException(string.Format(StringDecoder.DecodeString(312478155), key, unicode));
        }

        // Candidates are tried in the order CollectCodes found them, and the first free one is
        // used.
        foreach (uint commonUnicode in similarUnicodeList)
        {
            if (!map.ContainsKey(commonUnicode))
            {
                this.AddGlyphPath(font, key, commonUnicode, map);
                return;
            }
        }

        throw new FontMergeException(string.Format(StringDecoder.DecodeString(312478047), key));
    }

    /// <summary>
    /// Only a PackedColor key is matched. Any other glyph type, or a font without tables or char
    /// map table, yields an empty list, which makes AddWithAlternateCode throw and FindFreeCode
    /// return -1.
    /// </summary>
    private List<uint> FindSimilarCodes(FontFile5 font, GlyphBase key)
    {
        var commonUnicodeList = new List<uint>();
        if (!(key is PackedColor compositeKey))
        {
            return commonUnicodeList;
        }

        if (font.GetTables() == null ||
            font.GetTables().GetCharMapTable() == null)
        {
            return commonUnicodeList;
        }

        var cmapInternal = font.GetTables().GetCharMapTable();
        var map0 = cmapInternal.GetFirstEntry();
        // When a first entry exists, only that subtable is scanned. Otherwise every subtable is
        // scanned and their codes are pooled.
        if (map0 != null)
        {
            CollectCodes(compositeKey, map0, commonUnicodeList);
            return commonUnicodeList;
        }

        var subtables = cmapInternal.GetAllEntries();
        foreach (var subtable in subtables)
        {
            // GetEntries is queried once per subtable's platform and encoding pair, so subtables
            // sharing a pair are scanned again. CollectCodes skips codes already listed.
            var maps = cmapInternal.GetEntries(subtable.GetPlatformId(), subtable.GetEncodingId());
            if (maps.Length != 0)
            {
                foreach (var map in maps)
                {
                    CollectCodes(compositeKey, map, commonUnicodeList);
                }
            }
        }

        return commonUnicodeList;
    }

    /// <summary>
    /// Adds each code of the subtable whose ComputeOffset result equals the key's value, once each,
    /// in the subtable's code order.
    /// </summary>
    private void CollectCodes(PackedColor compositeKey, NameRecord2 map, List<uint> commonUnicodeList)
    {
        uint unicode = default;
        foreach (uint mapKey in map.GetCodes())
        {
            unicode = mapKey;
            if (compositeKey.GetValue() != map.ComputeOffset(unicode))
            {
                continue;
            }

            if (!commonUnicodeList.Contains(unicode))
            {
                commonUnicodeList.Add(unicode);
            }
        }
    }

    /// <summary>
    /// Platform 3 with encoding 1 is the Windows Unicode BMP pair in TrueType cmap numbering.
    /// </summary>
    private void EnsureDefaultSubtable(FontFile5 font)
    {
        // default font subtable format
        this.EnsureSubtable(font, 3, 1);
    }

    /// <summary>
    /// Adds a format 4 subtable only when the font has none for the pair, so an existing subtable
    /// is kept as it is.
    /// </summary>
    private void EnsureSubtable(FontFile5 font, ushort pId, ushort encId)
    {
        var maps = font.GetTables().GetCharMapTable().GetEntries(pId, encId);
        if (maps.Length == 0)
        {
            font.GetTables().GetCharMapTable().AddEntry(pId, encId, 4);
        }
    }

    /// <summary>
    /// Takes the platform and encoding of the left font's first char map entry, then the right
    /// font's first entry, then 3/1. It makes sure the new font has a subtable for that pair and
    /// returns the first such subtable. The left font's tables and char map must exist, since they
    /// are read without checks.
    /// </summary>
    private NameRecord2 CreateSubtable(FontFile5 left, FontFile5 right, FontFile5 font)
    {
        var cmapInternal = left.GetTables().GetCharMapTable();
        var map0 = cmapInternal.GetFirstEntry();
        if (map0 != null)
        {
            this.EnsureSubtable(font, map0.GetPlatformId(), map0.GetEncodingId());
        }
        else if (right.GetTables() != null &&
                 right.GetTables().GetCharMapTable() != null)
        {
            map0 = right.GetTables().GetCharMapTable().GetFirstEntry();
            if (map0 != null)
            {
                this.EnsureSubtable(font, map0.GetPlatformId(), map0.GetEncodingId());
            }
            else
            {
                this.EnsureDefaultSubtable(font);
            }
        }
        else
        {
            // default subtable
            this.EnsureDefaultSubtable(font);
        }

        NameRecord2 map;
        if (map0 != null)
        {
            // Index 0 exists because EnsureSubtable has just run for the same pair.
            map = font.GetTables().GetCharMapTable().GetEntries(map0.GetPlatformId(), map0.GetEncodingId())[0];
        }
        else
        {
            // default format
            map = font.GetTables().GetCharMapTable().GetEntries(3, 1)[0];
        }

        return map;
    }

    /// <summary>
    /// Each glyph's data is added to the new font in ascending code order. The glyph id that
    /// AddGlyph returns is then mapped to its code in the new font's encoding.
    /// </summary>
    private FontFile5 BuildFont(FontFile5 left, FontFile5 right, SortedDictionary<uint, CachedPage> glyphs,
        string mergedFontName)
    {
        // The merged font is a copy of the left font under the new name. The right font
        // contributes glyphs, and its first char map entry only when the left font has none.
        var font = new FontBuilder(left, mergedFontName).GetFont();
        var map = this.CreateSubtable(left, right, font);

        // map glyphs
        foreach (uint unicode in glyphs.Keys)
        {
            // add the glyph to the glyphs collection
            ushort gid = font.AddGlyph(glyphs[unicode]);
            font.GetTextEncoding().SetMapping(gid, unicode);
        }

        return font;
    }

    /// <summary>
    /// Returns the first code that maps to the same glyph in font and appears in neither array. It
    /// returns -1 when the glyph is empty, has no such codes or all of them are in use, and the int
    /// return type leaves room for that -1.
    /// </summary>
    private int FindFreeCode(uint gid, FontFile5 font, uint[] left, uint[] right)
    {
        GlyphBase key = font.GetTextEncoding().GetGlyph(gid);
        if (GlyphChecks.IsEmpty(key))
        {
            return -1;
        }

        List<uint> similarUnicodeList = this.FindSimilarCodes(font, key);
        if (similarUnicodeList.Count == 0)
        {
            return -1;
        }

        int leftIndex, rightIndex;
        foreach (uint similarUnicode in similarUnicodeList)
        {
            leftIndex = Array.IndexOf(left, similarUnicode);
            rightIndex = Array.IndexOf(right, similarUnicode);
            if (leftIndex == -1 && rightIndex == -1)
            {
                return (int) similarUnicode;
            }
        }

        return -1;
    }

    /// <summary>
    /// Runs the same search as the array version, but the glyph is given directly and use is
    /// checked with Contains on the key collections.
    /// </summary>
    private int FindFreeCode(GlyphBase key, FontFile5 font, ICollection<uint> left, ICollection<uint> right)
    {
        uint unicode = default;
        if (GlyphChecks.IsEmpty(key))
        {
            return -1;
        }

        var similarUnicodeList = this.FindSimilarCodes(font, key);
        if (similarUnicodeList.Count == 0)
        {
            return -1;
        }

        bool leftR, leftL;
        int counter;
        foreach (uint similarUnicode in similarUnicodeList)
        {
            unicode = similarUnicode;

            leftR = false;
            leftL = false;
            leftR = left.Contains(unicode);
            leftL = right.Contains(unicode);

            // A code used on either side is skipped, and the first candidate free on both sides is
            // returned.
            if (leftR | leftL)
            {
                continue;
            }

            counter = (int) unicode;
            return counter;
        }

        return -1;
    }

    /// <summary>
    /// Example: left [5, 5, 7] and right [5, 9] give [5], because Intersect keeps only distinct
    /// values in their order of first appearance in left.
    /// </summary>
    private uint[] FindDuplicates(uint[] left, uint[] right)
    {
        var duplicates = new List<uint>();
        var intersection = left.Intersect(right);
        foreach (uint similarUnicode in intersection)
        {
            duplicates.Add(similarUnicode);
        }

        return duplicates.ToArray();
    }

    private uint[] FindDuplicates(IDictionary<uint, GlyphBase> left, IDictionary<uint, GlyphBase> right)
    {
        var duplicates = new List<uint>();
        var intersection = left.Keys.Intersect(right.Keys);
        foreach (uint duplicate in intersection)
        {
            duplicates.Add(duplicate);
        }

        return duplicates.ToArray();
    }

    /// <summary>
    /// Creates the merged font's starting point: a TTF document is created from source, its glyph
    /// count is raised to at least 255, extents are applied and the names are rewritten.
    /// </summary>
    private sealed class FontBuilder : FontSubsetter
    {
        private FontFile5 font;

        public FontBuilder(FontFile5 nativeFont, string fontName) : base(nativeFont)
        {
            this.font = (FontFile5) DocumentBase.Create(FontFormat.TTF, source, new FlagState2(true));

            // Example: a glyph count of 100 becomes 255, while 300 stays 300.
            if (this.font.GetTables().GetMaxProfile().GetGlyphCount() < 255)
            {
                this.font.GetTables().GetMaxProfile().SetGlyphCount(255);
            }

            this.ApplyExtents(this.font);

            // Rename the font to the right name
            this.Rename(fontName);
        }

        public FontFile5 GetFont()
        {
            return this.font;
        }

        /// <summary>
        /// Sets the three family name entries to fontName. The unique identifier is built from
        /// fontName, the style name and a fixed decoded string, and that same string becomes the
        /// unique subfamily ID.
        /// </summary>
        private void Rename(string fontName)
        {
            this.font.GetTables().GetNameTable().SetName(NameTableTag.NameId.MacintoshFontFamilyName, fontName);
            this.font.GetTables().GetNameTable().SetName(NameTableTag.NameId.WindowsFontFamilyName, fontName);
            this.font.GetTables().GetNameTable().SetName(NameTableTag.NameId.WindowsCompatibleFontFamilyName, fontName);
            // sub family name
            string name = this.font.GetTables().GetNameTable().GetName(NameTableTag.NameId.Style);
            // A missing or empty style name is replaced by a fixed decoded default before it is
            // combined into the identifier.
            if (string.IsNullOrEmpty(name))
            {
                name = StringDecoder.DecodeString(312646555);
            }

            // combine
            this.font.GetTables().GetNameTable().SetName(NameTableTag.NameId.MacintoshUniqueFontIdentifier,
                string.Format(StringDecoder.DecodeString(312477332), fontName, name, StringDecoder.DecodeString(312477370)));
            this.font.GetTables().GetNameTable().SetName(NameTableTag.NameId.UniqueSubFamilyID,
                StringDecoder.DecodeString(312477370));
        }
    }
}
