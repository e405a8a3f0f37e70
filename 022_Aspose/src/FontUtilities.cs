/*
 * Reads and adjusts font data reached through FontFile: glyph advances, embedding permission,
 * names, weights, ascender and descender, and Unicode coverage. Most lookups walk the sub-objects
 * returned by font.mhh() and fall back in a fixed order when a source is missing or yields
 * nothing, ending at 0, an empty string or an empty array. Other helpers produce values for
 * writing: four-character tags packed into an int, binary-search header fields derived from
 * log2Table, sanitized names, and canvases made of two nested rectangular contours. ExportFont
 * runs TableBuilder between Begin and End calls on the phase handler.
 */
using System;
using System.IO;
using System.Linq;

internal static class FontUtilities
{
    /// <summary>
    /// Entry n is the exponent of the largest power of two not above n, for n from 1 to 53, and
    /// entry 0 is 0; CreateTableEntry indexes it directly with the table count.
    /// </summary>
    private static readonly ushort[] log2Table = new ushort[]
    {
        0, 0, 1, 1, 2, 2, 2, 2,
        3, 3, 3, 3, 3, 3, 3, 3,
        4, 4, 4, 4, 4, 4, 4, 4,
        4, 4, 4, 4, 4, 4, 4, 4,
        5, 5, 5, 5, 5, 5, 5, 5,
        5, 5, 5, 5, 5, 5, 5, 5,
        5, 5, 5, 5, 5, 5
    };

    /// <summary>
    /// Picks the advance in a fixed order: a single-entry list serves every glyph; an index inside
    /// the list uses its own entry; an index below arqi().arnf() gets LastValue(); otherwise
    /// arqm().lun() if present; else 0. With three entries, glyph 2 reads entry 2 while glyph 5
    /// falls through to the later rules.
    /// </summary>
    internal static int GetHorizontalAdvance(FontFile font, int glyphIndex)
    {
        var advance = 0;
        // Without arqn() there is nothing to read, so the advance stays 0 and the later fallbacks
        // are not tried.
        if (font.mhh().arqn() == null)
        {
            return advance;
        }

        if (font.mhh().arqn().Pairs().aedc() == 1)
        {
            advance = font.mhh().arqn().Pairs().aedc(0).aeda();
        }
        else if (glyphIndex <= (font.mhh().arqn().Pairs().aedc() - 1))
        {
            advance = font.mhh().arqn().Pairs().aedc(glyphIndex).aeda();
        }
        else if (glyphIndex < font.mhh().arqi().arnf())
        {
            advance = font.mhh().arqn().LastValue();
        }
        else if (font.mhh().arqm() != null)
        {
            advance = font.mhh().arqm().lun();
        }

        return advance;
    }

    /// <summary>
    /// Replaces the entry for glyphIndex with a record that keeps its atpe() value and takes the
    /// advance truncated to ushort (512.9 becomes 512), then flags the table with SetDirect(true).
    /// Returns false and changes nothing when arqn() is missing or the index is past the last
    /// entry; unlike GetHorizontalAdvance there is no single-entry rule.
    /// </summary>
    public static bool SetHorizontalAdvance(FontFile font, int glyphIndex, double advance)
    {
        if (font.mhh().arqn() == null)
        {
            return false;
        }

        if (glyphIndex <= (font.mhh().arqn().Pairs().aedc() - 1))
        {
            var record = new PairTable2.PairRecord((ushort) advance, font.mhh().arqn().Pairs().aedc(glyphIndex).atpe());
            font.mhh().arqn().Pairs().aedc(glyphIndex, record);
            font.mhh().arqn().SetDirect(true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A font without arqu() gets a default-constructed dnh; otherwise one is built from the pjx()
    /// value.
    /// </summary>
    public static dnh GetOs2Info(FontFile font)
    {
        var os2 = font.mhh().arqu();
        return os2 == null ? new dnh() : new dnh(os2.pjx());
    }

    /// <summary>
    /// A font without arqu() counts as embeddable; otherwise only a pjx() value of exactly 0 or 8
    /// does, so any other combination of bits returns false.
    /// </summary>
    public static bool IsEmbeddable(FontFile font)
    {
        var os2 = font.mhh().arqu();
        if (os2 == null)
        {
            return true;
        }

        var embedding = os2.pjx();
        return embedding == 0U || embedding == 8U;
    }

    public static int ToTag(string text)
    {
        return ToTag(text.ToCharArray());
    }

    /// <summary>
    /// Packs the low byte of each of four characters into an int, first character in the highest
    /// byte. Shorter input is right-padded with spaces, so "cvt" is packed as "cvt "; input longer
    /// than four characters makes Array.Copy throw.
    /// </summary>
    private static int ToTag(char[] chars)
    {
        if (chars.Length == 4)
        {
            return ((byte) chars[0] << 24) | ((byte) chars[1] << 16) | ((byte) chars[2] << 8) | (byte) chars[3];
        }

        var padded = new char[4];
        var length = chars.Length;
        Array.Copy(chars, padded, length);
        for (var index = length; index < 4; ++index)
        {
            padded[index] = ' ';
        }

        return ((byte) padded[0] << 24) | ((byte) padded[1] << 16) | ((byte) padded[2] << 8) | (byte) padded[3];
    }

    /// <summary>
    /// The table is built from the font using the given color mode and written through a
    /// StreamWriter over the caller's stream; an exception while building or writing means End is
    /// not reached.
    /// </summary>
    public static void ExportFont(FontFile font, Stream stream, LayerBase.ColorModeKind colorMode, IPhaseHandler phaseHandler)
    {
        phaseHandler.Begin(null);
        var builder = new TableBuilder(colorMode);
        var renderer = builder.BuildTable(font);
        renderer.zpz(new StreamWriter(stream));
        phaseHandler.End(null);
    }

    /// <summary>
    /// Builds two closed rectangular contours: an outer one 600 wide and as tall as arqg().lqv(),
    /// and one inset by 5 units on every side. Each contour opens with an ArcSegment at its start
    /// corner, runs three LineSegments around, and ends with a PointShape back at the start.
    /// </summary>
    public static Canvas CreateFrameShape(FontFile font)
    {
        var canvas = new Canvas();
        // The width set here is read back through aeym() for the right-hand edges of both
        // contours.
        canvas.aeym(600.0);
        canvas.aeyj().aefn().Add(new ArcSegment(0.0, 0.0));
        canvas.aeyj().aefn().Add(new LineSegment(0.0, font.mhh().arqg().lqv()));
        canvas.aeyj().aefn().Add(new LineSegment(canvas.aeym(), font.mhh().arqg().lqv()));
        canvas.aeyj().aefn().Add(new LineSegment(canvas.aeym(), 0.0));
        canvas.aeyj().aefn().Add(new PointShape(0.0, 0.0));
        int inset = 5;
        canvas.aeyj().aefn().Add(new ArcSegment(inset, inset));
        canvas.aeyj().aefn().Add(new LineSegment(canvas.aeym() - inset, inset));
        canvas.aeyj().aefn().Add(new LineSegment(canvas.aeym() - inset, font.mhh().arqg().lqv() - inset));
        canvas.aeyj().aefn().Add(new LineSegment(inset, font.mhh().arqg().lqv() - inset));
        canvas.aeyj().aefn().Add(new PointShape(inset, inset));
        return canvas;
    }

    /// <summary>
    /// Same two-contour layout as CreateFrameShape, but sized by the arguments. The inset
    /// arithmetic is done in int, so a side under 10 gives a crossed inner contour instead of
    /// wrapping: width 4 puts the inner right edge at -1 and the inner left edge at 5.
    /// </summary>
    public static Canvas CreateRectShape(ushort width, ushort height)
    {
        var canvas = new Canvas();
        canvas.aeym(width);
        canvas.aeyj().aefn().Add(new ArcSegment(0.0, 0.0));
        canvas.aeyj().aefn().Add(new LineSegment(0.0, height));
        canvas.aeyj().aefn().Add(new LineSegment(width, height));
        canvas.aeyj().aefn().Add(new LineSegment(width, 0.0));
        canvas.aeyj().aefn().Add(new PointShape(0.0, 0.0));
        const int inset = 5;
        canvas.aeyj().aefn().Add(new ArcSegment(inset, inset));
        canvas.aeyj().aefn().Add(new LineSegment(width - inset, inset));
        canvas.aeyj().aefn().Add(new LineSegment(width - inset, height - inset));
        canvas.aeyj().aefn().Add(new LineSegment(inset, height - inset));
        canvas.aeyj().aefn().Add(new PointShape(inset, inset));
        return canvas;
    }

    /// <summary>
    /// Replaces, in place and without changing the length, every character outside '!'..'~' or
    /// listed in dqt.aapu with '_'; "My Font" becomes "My_Font".
    /// </summary>
    public static string SanitizeName(string name)
    {
        var stringBuilder = new System.Text.StringBuilder(name);
        var length = stringBuilder.Length;
        for (var index = 0; index < length; ++index)
        {
            if (IsInvalidNameChar(stringBuilder[index]))
                stringBuilder[index] = '_';
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Derives the binary-search header fields from the table count: for 10 tables power is 3,
    /// searchRange is 8*16 = 128 and rangeShift is (10-8)*16 = 32. Counts above 53 index past
    /// log2Table and throw.
    /// </summary>
    public static ColumnSet CreateTableEntry(int count, uint tag)
    {
        var power = log2Table[count];
        var searchRange = (ushort) ((1 << power) * 16);
        var rangeShift = (ushort) ((count - (1 << power)) * 16);
        return new ColumnSet(tag, (ushort) count, searchRange, power, rangeShift);
    }

    /// <summary>
    /// The hash from KeyHasher.aekc only selects a case; the exact string compare then confirms the
    /// name, so a colliding hash cannot match. Each known name returns its fixed value as written
    /// ("PfbBold" gives 200, "PfbRegular" gives 700), and any other name, including a different
    /// casing, returns 0.
    /// </summary>
    public static ushort GetWeightFromName(string name)
    {
        switch (KeyHasher.aekc(name))
        {
            case 1165397398U:
                if (name == "PfbRegular")
                {
                    return 700;
                }

                break;
            case 1921571920U:
                if (name == "PfbBold")
                {
                    return 200;
                }

                break;
            case 2329082063U:
                if (name == "PfbBook")
                {
                    return 300;
                }

                break;
            case 3880841911U:
                if (name == "PfbLight")
                {
                    return 400;
                }

                break;
            case 1490954098U:
                if (name == "PfbLightItalic")
                {
                    return 400;
                }

                break;
            case 163471254U:
                if (name == "PfbThin")
                {
                    return 500;
                }

                break;
            case 1541217485U:
                if (name == "PfbExtraBold")
                {
                    return 600;
                }

                break;
            case 721696580U:
                if (name == "PfbMedium")
                {
                    return 900;
                }

                break;
            case 3274771511U:
                if (name == "PfbSemibold")
                {
                    return 800;
                }

                break;
            case 1163497618U:
                if (name == "PfbRegular0")
                {
                    return 100;
                }

                break;
        }

        return 0;
    }

    /// <summary>
    /// Search order: the primary entry (isPrimary stays true, both ids 0); else the first entry for
    /// (3, 0); else for (1, 0); else the first key from GetAllEntries whose gvq()/gvr() pair has
    /// entries, reporting that pair. isPrimary is false whenever there is no primary entry, and
    /// when nothing is found the result is null with both ids 0.
    /// </summary>
    public static CharacterMap FindCmapTable(ResourceBlockStore store, out bool isPrimary, out ushort platformId, out ushort encodingId)
    {
        isPrimary = true;
        platformId = 0;
        encodingId = 0;
        var cmap = store.GetPrimaryEntry();
        if (cmap == null)
        {
            isPrimary = false;
            var candidates = store.GetEntries(3, 0);
            if (candidates.Length != 0)
            {
                cmap = candidates[0];
                platformId = 3;
            }
            else
            {
                candidates = store.GetEntries(1, 0);
                if (candidates.Length != 0)
                {
                    cmap = candidates[0];
                    platformId = 1;
                }
                else
                {
                    var keys = store.GetAllEntries();
                    foreach (ResourceBlockStore.ResourceKey key in keys)
                    {
                        candidates = store.GetEntries(key.gvq(), key.gvr());
                        if (candidates.Length != 0)
                        {
                            cmap = candidates[0];
                            platformId = key.gvq();
                            encodingId = key.gvr();
                            break;
                        }
                    }
                }
            }
        }

        return cmap;
    }

    /// <summary>
    /// Ascender takes the first positive value of the font's own mhi().kja() and mhi().oxa();
    /// descender takes the first nonzero of kjb() and oxb(), so negative descenders are kept.
    /// Values from font.mhh().mhi() then override each side when positive or nonzero: an own kja of
    /// 800 and an mhh kja of 750 yield 750, and with no value anywhere both outputs stay 0.
    /// </summary>
    public static void GetMetrics(FontFile font, out double ascender, out double descender)
    {
        ascender = 0.0;
        descender = 0.0;
        if (((LayerBase) font).mhi().kja() > 0.0)
            ascender = ((LayerBase) font).mhi().kja();
        else if (((LayerBase) font).mhi().oxa() > 0.0)
            ascender = ((LayerBase) font).mhi().oxa();
        if (Math.Abs(((LayerBase) font).mhi().kjb()) > 0.0)
            descender = ((LayerBase) font).mhi().kjb();
        else if (Math.Abs(((LayerBase) font).mhi().oxb()) > 0.0)
            descender = ((LayerBase) font).mhi().oxb();
        if (font.mhh() != null)
        {
            var metrics = font.mhh().mhi();
            if (metrics.kja() > 0.0)
                ascender = metrics.kja();
            if (Math.Abs(metrics.kjb()) > 0.0)
                descender = metrics.kjb();
        }
    }

    /// <summary>
    /// A non-empty font.GetText() wins; otherwise the name table is searched in the order of
    /// nameIdArray and the first entry found is returned, or an empty string when there is no table
    /// or no match.
    /// </summary>
    public static string GetFullFontName(FontFile font)
    {
        if (!string.IsNullOrEmpty(font.GetText()))
        {
            return font.GetText();
        }

        var nameTable = font.mhh().arqh();
        if (nameTable == null)
        {
            return string.Empty;
        }

        var nameIdArray = new[]
        {
            NameTable.NameId.FullName, NameTable.NameId.FontFamily, NameTable.NameId.UniqueFontId, NameTable.NameId.PostScriptName,
            NameTable.NameId.PostScriptCID, NameTable.NameId.WwsFamilyName
        };
        return FindName(nameTable, nameIdArray);
    }

    /// <summary>
    /// Same pattern as GetFullFontName, but the override is mhj() and only the family-style ids are
    /// tried.
    /// </summary>
    public static string GetFontFamilyName(FontFile font)
    {
        if (!string.IsNullOrEmpty(((LayerBase) font).mhj()))
        {
            return ((LayerBase) font).mhj();
        }

        var nameTable = font.mhh().arqh();
        if (nameTable == null)
        {
            return string.Empty;
        }

        var nameIdArray = new[]
        {
            NameTable.NameId.FontFamily, NameTable.NameId.PreferredFamily, NameTable.NameId.WwsFamilyName
        };
        return FindName(nameTable, nameIdArray);
    }

    /// <summary>
    /// A nonzero pjv() is returned as its decimal string. Otherwise the result depends only on
    /// whether mhi() equals CellFlags.Bold: "200" from GetWeightFromName("PfbBold") if so, else
    /// "700" from "PfbRegular".
    /// </summary>
    public static string GetWeightName(FontFile font)
    {
        var os2 = font.mhh().arqu();
        if (os2 != null && os2.pjv() != 0)
        {
            return os2.pjv().ToString();
        }

        return ((LayerBase) font).mhi() == CellFlags.Bold
            ? GetWeightFromName("PfbBold").ToString()
            : GetWeightFromName("PfbRegular").ToString();
    }

    /// <summary>
    /// Maps 1 through 9 to fixed names; 0 and anything above 9 fall to "PfbRegular", the same name
    /// 5 returns.
    /// </summary>
    public static string GetCharsetName(ushort charset)
    {
        switch (charset)
        {
            case 1:
                return "PfbRegular0";
            case 2:
                return "PfbBold";
            case 3:
                return "PfbMedium";
            case 4:
                return "PfbSemibold";
            case 5:
                return "PfbRegular";
            case 6:
                return "PfbLight";
            case 7:
                return "PfbLightItalic";
            case 8:
                return "PfbExtraBold";
            case 9:
                return "PfbThin";
            default:
                return "PfbRegular";
        }
    }

    /// <summary>
    /// Tries three sources in turn, each only if present and only if it yields at least one range:
    /// arqu() bits, then the primary cmap entry's codes, then glyph names. The first non-empty
    /// result wins; with none, an empty array is returned.
    /// </summary>
    public static CharacterSet2[] GetUnicodeRanges(FontFile font)
    {
        var os2 = font.mhh().arqu();
        CharacterSet2[] ranges;
        if (os2 != null)
        {
            ranges = GetRangesFromOs2(os2);
            if (ranges.Length != 0)
            {
                return ranges;
            }
        }

        var store = font.mhh().arql();
        if (store != null)
        {
            ranges = GetRangesFromCmap(store);
            if (ranges.Length != 0)
            {
                return ranges;
            }
        }

        var glyphNames = font.mhh().arqo();
        return glyphNames != null ? GetRangesFromGlyphNames(font, glyphNames) : new CharacterSet2[0];
    }

    /// <summary>
    /// Turns each run of consecutive set bits into one range whose begin and end are bit numbers,
    /// counted as index2 + 8 * index1 so a run continues across array elements. Only bits 0 to 126
    /// are read, since the inner break at bit 127 repeats for every later element. Bits 0 to 2 set
    /// and bit 3 clear give one range 0..2.
    /// </summary>
    private static CharacterSet2[] GetRangesFromOs2(FontWriter os2)
    {
        var ranges = new System.Collections.Generic.List<CharacterSet2>();
        var begin = -1;
        var end = -1;
        for (var index1 = 0; index1 < os2.aqqt().Length; ++index1)
        {
            for (ushort index2 = 0; index2 < 8; ++index2)
            {
                var bit = index2 + 8 * index1;
                if (bit + 1 > 127)
                {
                    break;
                }

                if (EqualityHelper.IsBitSet(os2.aqqt()[index1], index2))
                {
                    if (begin == -1)
                    {
                        begin = bit;
                    }
                }
                else if (begin != -1)
                {
                    end = bit - 1;
                    ranges.Add(new CharacterSet2(begin, end, CodePage.Unicode));
                    begin = -1;
                    end = -1;
                }
            }
        }

        // A run still open after the last readable bit closes there: with two elements and bits 14
        // and 15 set the range is 14..15, and with sixteen or more elements it ends at 126.
        if (begin != -1)
        {
            end = Math.Min(8 * os2.aqqt().Length, 127) - 1;
            ranges.Add(new CharacterSet2(begin, end, CodePage.Unicode));
        }

        return ranges.ToArray();
    }

    /// <summary>
    /// Collapses all codes of the primary entry into one range from smallest to largest, so gaps
    /// are not represented: codes 32, 65 and 90 give 32..90. A missing entry or an empty sequence
    /// gives no ranges.
    /// </summary>
    private static CharacterSet2[] GetRangesFromCmap(ResourceBlockStore store)
    {
        var cmap = store.GetPrimaryEntry();
        if (cmap == null)
        {
            return new CharacterSet2[0];
        }

        var source = cmap.kjs();
        if (!source.Any())
        {
            return new CharacterSet2[0];
        }

        var min = int.MaxValue;
        var max = 0;
        foreach (var code in source)
        {
            if (min > code)
            {
                min = (int) code;
            }

            if (max < code)
            {
                max = (int) code;
            }
        }

        return new[]
        {
            new CharacterSet2(min, max, CodePage.Unicode)
        };
    }

    /// <summary>
    /// Needs mhi() of at least 2 because index 0 is skipped and the scan runs from 1 to mhi() - 1.
    /// Each name is mapped through GlyphNameMap.nau().nav, where 0 means no mapping and is ignored;
    /// the result is one min..max range, or empty when no name mapped.
    /// </summary>
    private static CharacterSet2[] GetRangesFromGlyphNames(FontFile font, GlyphNameTable glyphNames)
    {
        if (((LayerBase) font).mhi() < 2)
        {
            return new CharacterSet2[0];
        }

        uint min = uint.MaxValue;
        uint max = 0;
        for (uint i = 1; i < ((LayerBase) font).mhi(); ++i)
        {
            var glyphName = glyphNames.GetName(i);
            var code = GlyphNameMap.nau().nav(glyphName);
            if (code != 0)
            {
                if (min > code)
                {
                    min = code;
                }

                if (max < code)
                {
                    max = code;
                }
            }
        }

        return max != 0 ? new[] {new CharacterSet2((int) min, (int) max, CodePage.Unicode)} : new CharacterSet2[0];
    }

    /// <summary>
    /// Returns the first non-null entry's aspk(), even if that text is empty. An exception for one
    /// id is swallowed so the next id is still tried; when every id fails the result is an empty
    /// string.
    /// </summary>
    private static string FindName(NameTable nameTable, NameTable.NameId[] nameIds)
    {
        foreach (var nameId in nameIds)
        {
            try
            {
                var entry = nameTable.atno(nameId);
                if (entry != null)
                {
                    return entry.aspk();
                }
            }
            catch (Exception)
            {
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Space, control characters and everything above '~' fail the range test; dqt.aapu adds
    /// further rejected characters inside the printable range.
    /// </summary>
    private static bool IsInvalidNameChar(char character)
    {
        return character < '!' || character > '~' || Array.IndexOf(dqt.aapu, character) != -1;
    }
}
