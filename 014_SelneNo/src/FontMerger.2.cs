/*
 * Builds a new TrueType font from glyphs taken first from one source font and then from a second.
 * Each Merge overload collects glyphs into a SortedDictionary keyed by glyph id. A clash is
 * resolved by finding another id that the same font's encoding records list for that value; if
 * none is found, LoaderException2 is thrown. CreateMergedFont then starts a fresh font from the
 * first font's data, makes sure an encoding block exists, and registers the glyphs in ascending id
 * order. The id-based overloads rewrite the caller's arrays or dictionaries in place when they
 * resolve a clash.
 */
using System;
using System.Collections.Generic;

using System.Linq;

internal sealed class FontMerger : IDiffer
{
    private TrueTypeFont firstFont;
    private TrueTypeFont secondFont;

    public FontMerger(TrueTypeFont firstFont, TrueTypeFont secondFont)
    {
        this.firstFont = firstFont;
        this.secondFont = secondFont;
        return;
    }

    /// <summary>
    /// Characters from the first font are added before those from the second. A character whose id
    /// is already taken moves to another id listed for it, so an earlier entry keeps the original
    /// id.
    /// </summary>
    public TrueTypeFont Merge(ValueObjectBase[] glyphUnicodesKeys, ValueObjectBase[] glyphUnicodesValues, string nameForMergedFont)
    {
        // Rejects a first font that has no table directory or no cgzc() result, naming the font's
        // header in the message.
        if (firstFont.GetTableDirectory() == null || firstFont.GetTableDirectory().cgzc() == null)
        {
            throw new LoaderException2(string.Format(StringTable.GetString(1522883263), firstFont.GetHeader()));
        }
        SortedDictionary<uint, Drawable> sortedDictionary = new SortedDictionary<uint, Drawable>();
        foreach (ValueObjectBase unicode in glyphUnicodesKeys)
        {
            AddGlyph(firstFont, unicode, sortedDictionary);
        }
        foreach (ValueObjectBase unicode2 in glyphUnicodesValues)
        {
            AddGlyph(secondFont, unicode2, sortedDictionary);
        }
        return CreateMergedFont(firstFont, secondFont, sortedDictionary, nameForMergedFont);
    }

    /// <summary>
    /// Ids present in both arrays clash. Each one is first moved in glyphIdsKeys to a free id that
    /// the first font lists for the same character; failing that, it is moved in glyphIdsValues
    /// using the second font. Example: keys {5, 7}, values {7, 9}; if the first font's character at
    /// id 7 is also listed at id 12, keys become {5, 12} and the second font keeps id 7. Both
    /// arrays are modified in place.
    /// </summary>
    public TrueTypeFont Merge(uint[] glyphIdsKeys, uint[] glyphIdsValues, string name)
    {
        int num;
        SortedDictionary<uint, Drawable> sortedDictionary;
        uint[] array = GetCommonIds(glyphIdsKeys, glyphIdsValues);
        if (array.Length != 0)
        {
            foreach (uint num2 in array)
            {
                num = FindFreeGlyphId(num2, firstFont, glyphIdsKeys, glyphIdsValues);
                if (num == -1)
                {
                    num = FindFreeGlyphId(num2, secondFont, glyphIdsKeys, glyphIdsValues);
                    if (num == -1)
                    {
                        throw new LoaderException2(string.Format(StringTable.GetString(1522883201), num2));
                    }
                    int num3 = Array.IndexOf(glyphIdsValues, num2);
                    if (num3 == -1)
                    {
                        throw new LoaderException2(string.Format(StringTable.GetString(1522883201), num2));
                    }
                    glyphIdsValues[num3] = (uint)num;
                }
                else
                {
                    int num4 = Array.IndexOf(glyphIdsKeys, num2);
                    if (num4 == -1)
                    {
                        throw new LoaderException2(string.Format(StringTable.GetString(1522883201), num2));
                    }
                    glyphIdsKeys[num4] = (uint)num;
                }
            }
        }
        {
            // After renumbering every id must be unique. AddGlyph(font, uint, ...) throws if one
            // is still duplicated, for example twice within a single array.
            sortedDictionary = new SortedDictionary<uint, Drawable>();
            foreach (uint num5 in glyphIdsKeys)
            {
                AddGlyph(firstFont, num5, sortedDictionary);
            }
            foreach (uint num6 in glyphIdsValues)
            {
                AddGlyph(secondFont, num6, sortedDictionary);
            }
            return CreateMergedFont(firstFont, secondFont, sortedDictionary, name);
        }
    }

    /// <summary>
    /// Resolves clashes the same way as the array overload, but the ids are dictionary keys. A
    /// clashing entry is removed and re-added under the free id: in mappingKeys when the first font
    /// offers one, otherwise in mappingValues. The search starts from the entry's own value rather
    /// than from looking the id up in the font. The caller's dictionaries are changed.
    /// </summary>
    public TrueTypeFont Merge(IDictionary<uint, ValueObjectBase> mappingKeys, IDictionary<uint, ValueObjectBase> mappingValues, string name)
    {
        int num;
        SortedDictionary<uint, Drawable> sortedDictionary;
        uint[] array = GetCommonIds(mappingKeys, mappingValues);
        if (array.Length != 0)
        {
            foreach (uint num2 in array)
            {
                num = FindFreeGlyphIdByValue(mappingKeys[num2], firstFont, mappingKeys.Keys, mappingValues.Keys);
                if (num == -1)
                {
                    num = FindFreeGlyphIdByValue(mappingValues[num2], secondFont, mappingKeys.Keys, mappingValues.Keys);
                    if (num == -1)
                    {
                        throw new LoaderException2(string.Format(StringTable.GetString(1522883201), num2));
                    }
                    ValueObjectBase value = mappingValues[num2];
                    mappingValues.Remove(num2);
                    mappingValues.Add((uint)num, value);
                }
                else
                {
                    ValueObjectBase value2 = mappingKeys[num2];
                    mappingKeys.Remove(num2);
                    mappingKeys.Add((uint)num, value2);
                }
            }
        }
        {
            sortedDictionary = new SortedDictionary<uint, Drawable>();
            // Glyphs are placed at the keys as given, with no alternate-id fallback, so a
            // remaining duplicate key makes SortedDictionary.Add throw ArgumentException.
            foreach (uint num3 in mappingKeys.Keys)
            {
                AddGlyph(firstFont, mappingKeys[num3], num3, sortedDictionary);
            }
            foreach (uint num4 in mappingValues.Keys)
            {
                AddGlyph(secondFont, mappingValues[num4], num4, sortedDictionary);
            }
            return CreateMergedFont(firstFont, secondFont, sortedDictionary, name);
        }
    }

    /// <summary>
    /// Asks the font's handle table for the character's id through Add. If the merged set already
    /// holds that id, another id for the same character is tried instead of overwriting.
    /// </summary>
    private void AddGlyph(TrueTypeFont font, ValueObjectBase glyphUnicode, SortedDictionary<uint, Drawable> merged)
    {
        IHandleTable handleTable = font.GetCreator();
        uint num = handleTable.Add(glyphUnicode);
        if (!merged.ContainsKey(num))
        {
            AddGlyph(font, glyphUnicode, num, merged);
            return;
        }
        AddGlyphWithAlternateId(font, num, glyphUnicode, merged);
    }

    private void AddGlyph(TrueTypeFont font, uint glyphId, SortedDictionary<uint, Drawable> merged)
    {
        // A duplicate is an error here, unlike the character-based path, because the caller has
        // fixed the id.
        if (merged.ContainsKey(glyphId))
        {
            throw new LoaderException2(string.Format(StringTable.GetString(1522883201), glyphId));
        }
        // Maps the id back to a character through the font's handle table, then loads the glyph by
        // that character. A null glyph throws, with the character in the message.
        ValueObjectBase unicode = font.GetCreator().Find(glyphId);
        Drawable value = font.Find(unicode);
        if (value == null)
        {
            throw new LoaderException2(string.Format(StringTable.GetString(1522881887), unicode));
        }
        merged.Add(glyphId, value);
        return;
    }

    private void AddGlyph(TrueTypeFont font, ValueObjectBase glyphUnicode, uint id, SortedDictionary<uint, Drawable> merged)
    {
        Drawable glyph = font.Find(glyphUnicode);
        if (glyph == null)
        {
            throw new LoaderException2(string.Format(StringTable.GetString(1522881887), glyphUnicode));
        }
        merged.Add(id, glyph);
        return;
    }

    /// <summary>
    /// Candidates are every id listed for the character except the clashing one, and the first
    /// candidate not yet in the merged set is used. Throws when there is no other candidate or when
    /// every candidate is taken. Only UIntValue characters can yield candidates, because
    /// FindGlyphIds returns an empty list for anything else.
    /// </summary>
    private void AddGlyphWithAlternateId(TrueTypeFont font, uint glyphId, ValueObjectBase glyphUnicode, SortedDictionary<uint, Drawable> merged)
    {
        List<uint> list = FindGlyphIds(font, glyphUnicode);
        int num = list.IndexOf(glyphId);
        if (num != -1)
        {
            list.RemoveAt(num);
        }
        if (list.Count == 0)
        {
            throw new LoaderException2(string.Format(StringTable.GetString(1522881828), glyphUnicode, glyphId));
        }
        foreach (uint num2 in list)
        {
            if (!merged.ContainsKey(num2))
            {
                AddGlyph(font, glyphUnicode, num2, merged);
                return;
            }
        }
        throw new LoaderException2(string.Format(StringTable.GetString(1522881960), glyphUnicode));
    }

    /// <summary>
    /// Returns an empty list for non-UIntValue input or for a font without cgzc(). When the
    /// directory has a primary block, only that block is searched. Otherwise every block under
    /// every entry key is searched.
    /// </summary>
    private List<uint> FindGlyphIds(TrueTypeFont font, ValueObjectBase value)
    {
        List<uint> list = new List<uint>();
        if (!(value is UIntValue))
        {
            return list;
        }
        if (font.GetTableDirectory() == null || font.GetTableDirectory().cgzc() == null)
        {
            return list;
        }
        BlockDirectory directory = font.GetTableDirectory().cgzc();
        PlatformEncodingRecord record = directory.GetPrimaryBlock();
        if (record != null)
        {
            CollectGlyphIds(value as UIntValue, record, list);
            return list;
        }
        foreach (BlockDirectory.EntryKey key in directory.GetAllEntries())
        {
            PlatformEncodingRecord[] array = directory.GetBlocksByKey(key.GetMajor(), key.GetMinor());
            if (array.Length != 0)
            {
                foreach (PlatformEncodingRecord value2 in array)
                {
                    CollectGlyphIds(value as UIntValue, value2, list);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Adds each index num whose GetIndex(num) equals the value, skipping repeats so that an id
    /// found in several blocks appears once.
    /// </summary>
    private void CollectGlyphIds(UIntValue value, PlatformEncodingRecord subTable, List<uint> ids)
    {
        foreach (uint num in subTable.GetIndices())
        {
            if (value.GetValue() == subTable.GetIndex(num) && !ids.Contains(num))
            {
                ids.Add(num);
            }
        }
        return;
    }

    private void EnsureWindowsUnicodeTable(TrueTypeFont targetFont)
    {
        // Platform 3 with encoding 1 is the Windows Unicode BMP pair in the TrueType cmap table.
        EnsureEncodingTable(targetFont, 3, 1);
        return;
    }

    private void EnsureEncodingTable(TrueTypeFont targetFont, ushort platformId, ushort encodingId)
    {
        // Adds an entry only when the target has none for this pair, so repeated calls do not add
        // more.
        PlatformEncodingRecord[] records = targetFont.GetTableDirectory().cgzc().GetBlocksByKey(platformId, encodingId);
        if (records.Length == 0)
        {
            targetFont.GetTableDirectory().cgzc().AddEntry(platformId, encodingId, 4);
        }
        return;
    }

    /// <summary>
    /// Takes the platform and encoding pair from the first font's primary block, else from the
    /// second font's, else uses 3/1. It ensures the target has a block for that pair and returns
    /// the first such block in the target. The first font's table directory is read without a null
    /// check.
    /// </summary>
    private PlatformEncodingRecord SetupCharacterMap(TrueTypeFont firstFont, TrueTypeFont secondFont, TrueTypeFont targetFont)
    {
        BlockDirectory directory = firstFont.GetTableDirectory().cgzc();
        PlatformEncodingRecord result;
        PlatformEncodingRecord record = directory.GetPrimaryBlock();
        if (record != null)
        {
            EnsureEncodingTable(targetFont, record.GetPlatformId(), record.GetEncodingId());
        }
        else if (secondFont.GetTableDirectory() != null && secondFont.GetTableDirectory().cgzc() != null)
        {
            record = secondFont.GetTableDirectory().cgzc().GetPrimaryBlock();
            if (record != null)
            {
                EnsureEncodingTable(targetFont, record.GetPlatformId(), record.GetEncodingId());
            }
            else
            {
                EnsureWindowsUnicodeTable(targetFont);
            }
        }
        else
        {
            EnsureWindowsUnicodeTable(targetFont);
        }
        if (record != null)
        {
            result = targetFont.GetTableDirectory().cgzc().GetBlocksByKey(record.GetPlatformId(), record.GetEncodingId())[0];
            return result;
        }
        result = targetFont.GetTableDirectory().cgzc().GetBlocksByKey(3, 1)[0];
        return result;
    }

    /// <summary>
    /// The builder starts from the first font's data. Glyphs come out of the SortedDictionary in
    /// ascending id order, and Remap on the merged font's handle table ties each key returned by
    /// RegisterGlyph to the requested id.
    /// </summary>
    private TrueTypeFont CreateMergedFont(TrueTypeFont firstFont, TrueTypeFont secondFont, SortedDictionary<uint, Drawable> mergedGlyphs, string name)
    {
        TrueTypeFont mergedFont;
        FontMerger.MergedFontBuilder builder = new FontMerger.MergedFontBuilder(firstFont, name);
        mergedFont = builder.GetMergedFont();
        SetupCharacterMap(firstFont, secondFont, mergedFont);
        foreach (uint num in mergedGlyphs.Keys)
        {
            ushort key = mergedFont.RegisterGlyph(mergedGlyphs[num]);
            mergedFont.GetCreator().Remap(key, num);
        }
        return mergedFont;
    }

    /// <summary>
    /// Looks up the character at id in the font and returns the first id listed for that character
    /// that appears in neither array. Returns -1 when the character is null or default, or when no
    /// such id exists. The clashing id itself is never chosen, because it is in both arrays.
    /// </summary>
    private int FindFreeGlyphId(uint id, TrueTypeFont font, uint[] keys, uint[] values)
    {
        ValueObjectBase unicode = font.GetCreator().Find(id);
        if (MathHelpers.IsNullOrDefaultValue(unicode))
        {
            return -1;
        }
        List<uint> list = FindGlyphIds(font, unicode);
        if (list.Count == 0)
        {
            return -1;
        }
        foreach (uint num in list)
        {
            int num2 = Array.IndexOf(keys, num);
            int num3 = Array.IndexOf(values, num);
            if (num2 == -1 && num3 == -1)
            {
                int result = (int)num;
                return result;
            }
        }
        return -1;
    }

    /// <summary>
    /// Works like FindFreeGlyphId but starts from the character value. Candidates are checked
    /// against both dictionaries' key sets.
    /// </summary>
    private int FindFreeGlyphIdByValue(ValueObjectBase value, TrueTypeFont font, ICollection<uint> firstKeys, ICollection<uint> firstValues)
    {
        if (MathHelpers.IsNullOrDefaultValue(value))
        {
            return -1;
        }
        List<uint> list = FindGlyphIds(font, value);
        if (list.Count == 0)
        {
            return -1;
        }
        foreach (uint num in list)
        {
            bool flag = false;
            bool flag2 = false;
            flag = firstKeys.Contains(num);
            flag2 = firstValues.Contains(num);
            if (!(flag || flag2))
            {
                int result = (int)num;
                return result;
            }
        }
        return -1;
    }

    private uint[] GetCommonIds(uint[] firstKeys, uint[] firstValues)
    {
        List<uint> list = new List<uint>();
        // Enumerable.Intersect yields distinct values in first-sequence order, so an id repeated
        // in either input is returned once.
        IEnumerable<uint> enumerable = Enumerable.Intersect(firstKeys, firstValues);
        foreach (uint item in enumerable)
        {
            list.Add(item);
        }
        return list.ToArray();
    }

    private uint[] GetCommonIds(IDictionary<uint, ValueObjectBase> firstKeys, IDictionary<uint, ValueObjectBase> firstValues)
    {
        List<uint> list = new List<uint>();
        IEnumerable<uint> enumerable = Enumerable.Intersect(firstKeys.Keys, firstValues.Keys);
        foreach (uint item in enumerable)
        {
            list.Add(item);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Creates the output font from data held by the TrueTypeHinter base, raises cgyw().cmmg() to
    /// at least 255, applies metrics from the base, and then writes the names.
    /// </summary>
    private sealed class MergedFontBuilder : TrueTypeHinter
    {
        private TrueTypeFont mergedFont;

        public MergedFontBuilder(TrueTypeFont targetFont, string name) : base(targetFont)
        {
            this.mergedFont = (TrueTypeFont)DocumentBase.CreateWrapping(FontFormat.TTF, awil, new FlagHolder3(true));
            if (mergedFont.GetTableDirectory().cgyw().cmmg() < 255)
            {
                mergedFont.GetTableDirectory().cgyw().cmmh(255);
            }
            this.ApplyMetrics(mergedFont);
            SetNames(name);
            return;
        }

        public TrueTypeFont GetMergedFont()
        {
            return mergedFont;
        }

        /// <summary>
        /// The family, full and PostScript names all become name. The unique id is formatted from
        /// name, the subfamily (or a fixed table string when that is empty) and the same string
        /// that is written as the version.
        /// </summary>
        private void SetNames(string name)
        {
            mergedFont.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.FontFamily, name);
            mergedFont.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.FullName, name);
            mergedFont.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.PostScriptName, name);
            string text = mergedFont.GetTableDirectory().cgyu().GetName(FontNameTable.NameId.FontSubfamily);
            if (string.IsNullOrEmpty(text))
            {
                text = StringTable.GetString(1523042260);
            }
            mergedFont.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.UniqueFontId, string.Format(StringTable.GetString(1522883283), name, text, StringTable.GetString(1522883253)));
            mergedFont.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.Version, StringTable.GetString(1522883253));
            return;
        }
    }
}
