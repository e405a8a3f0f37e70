/// <summary>
/// Static helpers over TrueTypeFont tables. They read and set glyph advances, build a box-shaped
/// placeholder glyph and add glyphs to the font, choose a PlatformEncodingRecord, and read names,
/// weights, widths and scale. They also work out which Unicode blocks a font covers, trying
/// Os2Table range bits first, then the primary block's value span, then glyph names.
/// BuildCoverageBits goes the other way and turns ranges into a 128-bit mask indexed by
/// UnicodeBlocks.caxl. The table directory is fetched again on each access, and only the range
/// comparer is kept between calls.
/// </summary>
internal static class FontUtilities
{
    /// <summary>
    /// Created on first use by GetComparer and reused for every later sort.
    /// </summary>
    private static RangeComparer comparer;
    /// <summary>
    /// Indexed by table count in CreateRangeInfo to get the exponent for the search range and
    /// shift. A count past the end throws IndexOutOfRangeException.
    /// </summary>
    private static readonly ushort[] entrySelectors = new ushort[]
    {
        0,
        0,
        1,
        1,
        2,
        2,
        2,
        2,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        4,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5,
        5
    };

    /// <summary>
    /// The advance depends on where the index falls. A single entry applies to every glyph, and an
    /// index inside the entries uses that entry's key. An index past the entries but below
    /// cgyw().cmlv() reuses GetLastKey, and anything further uses cgze().aqwg() when that exists.
    /// The result is 0 when cgzg() is absent or no case applies. Example: with 3 entries, glyph 1
    /// reads entry 1, and glyph 5 takes the last key if cmlv() is above 5.
    /// </summary>
    internal static int GetGlyphAdvance(TrueTypeFont font, int glyphIndex)
    {
        int num = 0;
        if (font.GetTableDirectory().cgzg() == null)
        {
            return num;
        }
        if (font.GetTableDirectory().cgzg().GetEntries().agrc() == 1)
        {
            num = font.GetTableDirectory().cgzg().GetEntries().agrd(0).GetKey();
        }
        else if (glyphIndex <= font.GetTableDirectory().cgzg().GetEntries().agrc() - 1)
        {
            num = font.GetTableDirectory().cgzg().GetEntries().agrd(glyphIndex).GetKey();
        }
        else if (glyphIndex < font.GetTableDirectory().cgyw().cmlv())
        {
            num = font.GetTableDirectory().cgzg().GetLastKey();
        }
        else if (font.GetTableDirectory().cgze() != null)
        {
            num = font.GetTableDirectory().cgze().aqwg();
        }
        return num;
    }

    public static bool SetGlyphAdvance(TrueTypeFont font, int glyphIndex, double advance)
    {
        if (font.GetTableDirectory().cgzg() == null)
        {
            return false;
        }
        // Only existing entries can change. An index past the last one returns false, and nothing
        // is appended.
        if (glyphIndex <= font.GetTableDirectory().cgzg().GetEntries().agrc() - 1)
        {
            // The new entry takes the advance cast to ushort, which drops any fraction, and keeps
            // the old entry's value.
            PaletteRecord.PaletteEntry value = new PaletteRecord.PaletteEntry((ushort)advance, font.GetTableDirectory().cgzg().GetEntries().agrd(glyphIndex).GetValue());
            font.GetTableDirectory().cgzg().GetEntries().agre(glyphIndex, value);
            font.GetTableDirectory().cgzg().SetStreamBacked(true);
            return true;
        }
        return false;
    }

    public static Os2Info GetOs2Info(TrueTypeFont font)
    {
        Os2Table os2 = font.GetTableDirectory().cgzu();
        if (os2 != null)
        {
            // Without the table a default Os2Info is returned, so callers always get an object.
            return new Os2Info(os2.csrw());
        }
        return new Os2Info();
    }

    public static bool HasStandardStyle(TrueTypeFont font)
    {
        Os2Table os2 = font.GetTableDirectory().cgzu();
        if (os2 == null)
        {
            return true;
        }
        uint num = os2.csrw();
        // A missing table counts as standard. Otherwise only the exact csrw() values 0 and 8
        // count, and any other value gives false.
        return num == 0u || num == 8u;
    }

    public static int PackFourCc(string tag)
    {
        return PackFourCcChars(tag.ToCharArray());
    }

    /// <summary>
    /// Packs up to four characters into an int with the first character in the top byte, padding
    /// short tags with spaces. Example: "ab" becomes "ab  " and packs to 0x61622020. Each char is
    /// cast to byte, so only its low 8 bits count, and more than four characters make Array.Copy
    /// throw.
    /// </summary>
    private static int PackFourCcChars(char[] chars)
    {
        if (chars.Length == 4)
        {
            return (int)((byte)chars[0] << 24 | (byte)chars[1] << 16 | (byte)chars[2] << 8 | (byte)chars[3]);
        }
        char[] array = new char[4];
        int num = chars.Length;
        System.Array.Copy(chars, array, num);
        for (int i = num; i < 4; i++)
        {
            array[i] = ' ';
        }
        return (int)((byte)array[0] << 24 | (byte)array[1] << 16 | (byte)array[2] << 8 | (byte)array[3]);
    }

    public static void WriteFontStream(TrueTypeFont font, System.IO.Stream stream, DocumentBase.EncodingOptions options, ISegmentSink sink)
    {
        // A null entry stays in the sink while the font is serialized and written, and it is
        // removed only after the write returns.
        sink.Add(null);
        FontSerializer serializer = new FontSerializer(options);
        ByteBufferView view = serializer.awux(font);
        view.cjkj(new System.IO.StreamWriter(stream));
        sink.Remove(null);
    }

    /// <summary>
    /// Builds a box glyph 600 wide and unitsPerEm tall from two contours: an outer rectangle and an
    /// inner one inset by 5 on each side. The inner one is drawn in the opposite direction.
    /// Example: with 1000 units per em, the contours are (0,0)-(600,1000) and (5,5)-(595,995).
    /// </summary>
    public static Drawable CreateNotdefGlyph(TrueTypeFont font)
    {
        Drawable glyph = new Drawable();
        glyph.SetX(600d);
        glyph.GetNodes().cfbw().Add(new Point2D(0d, 0d));
        glyph.GetNodes().cfbw().Add(new MutablePoint(0d, font.GetTableDirectory().cgys().GetUnitsPerEm()));
        glyph.GetNodes().cfbw().Add(new MutablePoint(glyph.GetX(), font.GetTableDirectory().cgys().GetUnitsPerEm()));
        glyph.GetNodes().cfbw().Add(new MutablePoint(glyph.GetX(), 0d));
        glyph.GetNodes().cfbw().Add(new ClosePathSegment(0d, 0d));
        long num = 5L;
        glyph.GetNodes().cfbw().Add(new Point2D((double)num, (double)num));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)(glyph.GetX() - num), (double)num));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)(glyph.GetX() - num), (double)font.GetTableDirectory().cgys().GetUnitsPerEm() - (double)num));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)num, (double)font.GetTableDirectory().cgys().GetUnitsPerEm() - (double)num));
        glyph.GetNodes().cfbw().Add(new ClosePathSegment((double)num, (double)num));
        return glyph;
    }

    /// <summary>
    /// Builds the same two-rectangle box sized by the given width and height. A size under 10 turns
    /// the inner rectangle inside out.
    /// </summary>
    public static Drawable CreateNotdefGlyph(ushort width, ushort height)
    {
        Drawable glyph = new Drawable();
        glyph.SetX((double)width);
        glyph.GetNodes().cfbw().Add(new Point2D(0d, 0d));
        glyph.GetNodes().cfbw().Add(new MutablePoint(0d, (double)height));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)width, (double)height));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)width, 0d));
        glyph.GetNodes().cfbw().Add(new ClosePathSegment(0d, 0d));
        long num = 5L;
        glyph.GetNodes().cfbw().Add(new Point2D((double)num, (double)num));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)width - (double)num, (double)num));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)width - (double)num, (double)height - (double)num));
        glyph.GetNodes().cfbw().Add(new MutablePoint((double)num, (double)height - (double)num));
        glyph.GetNodes().cfbw().Add(new ClosePathSegment((double)num, (double)num));
        return glyph;
    }

    public static uint AddSelectionPath(TrueTypeFont font)
    {
        Drawable glyph = CreateNotdefGlyph(font);
        // cgzc() must exist, because a null directory makes the next call throw
        // NullReferenceException. The ushort glyph id is returned widened to uint.
        ushort num = font.RegisterGlyph(glyph);
        font.GetTableDirectory().cgzc().ApplyOffsetToBlocks(65535u, num);
        return num;
    }

    public static uint AddPath(TrueTypeFont font, Drawable glyph)
    {
        ushort num = font.RegisterGlyph(glyph);
        font.GetTableDirectory().cgzc().ApplyOffsetToBlocks(65535u, num);
        return num;
    }

    /// <summary>
    /// Every character outside '!' to '~' is replaced with '_', which covers space, control and
    /// non-ASCII characters. So is any character listed in UnicodeBlocks.BracketCharacters. The
    /// length never changes. Example: "My Font" becomes "My_Font".
    /// </summary>
    public static string ReplaceUnsafeChars(string text)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(text);
        int length = stringBuilder.Length;
        for (int i = 0; i < length; i++)
        {
            if (IsUnsafeChar(stringBuilder[i]))
            {
                stringBuilder[i] = '_';
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// With s as the exponent looked up for tableCount, searchRange is 2^s * 16 and rangeShift is
    /// (tableCount - 2^s) * 16. Example: with s = 3 and 10 tables, searchRange is 128 and
    /// rangeShift is 32.
    /// </summary>
    public static PackedHeader CreateRangeInfo(int tableCount, uint version)
    {
        ushort num = entrySelectors[tableCount];
        ushort num2 = (ushort)((int)(1 << (int)num) * 16);
        ushort num3 = (ushort)((tableCount - (1 << (int)num)) * 16);
        return new PackedHeader(version, (ushort)tableCount, num2, num, num3);
    }

    /// <summary>
    /// The primary block comes first, then the first block for key (3, 0), then for (1, 0), then
    /// the first key in GetAllEntries that has any block. isPrimary is false for every fallback.
    /// platformId and encodingId report the key used and stay 0 for the primary block. The result
    /// is null when nothing is found.
    /// </summary>
    public static PlatformEncodingRecord FindPreferredSubtable(BlockDirectory directory, out bool isPrimary, out ushort platformId, out ushort encodingId)
    {
        isPrimary = true;
        platformId = 0;
        encodingId = 0;
        PlatformEncodingRecord record = directory.GetPrimaryBlock();
        if (record == null)
        {
            isPrimary = false;
            PlatformEncodingRecord[] array = directory.GetBlocksByKey(3, 0);
            if (array.Length != 0)
            {
                record = array[0];
                platformId = 3;
            }
            else
            {
                array = directory.GetBlocksByKey(1, 0);
                if (array.Length != 0)
                {
                    record = array[0];
                    platformId = 1;
                }
                else
                {
                    foreach (BlockDirectory.EntryKey current in directory.GetAllEntries())
                    {
                        array = directory.GetBlocksByKey(current.GetMajor(), current.GetMinor());
                        if (array.Length != 0)
                        {
                            record = array[0];
                            platformId = current.GetMajor();
                            encodingId = current.GetMinor();
                            break;
                        }
                    }
                }
            }
        }
        return record;
    }

    /// <summary>
    /// The horizontal scale takes pst() when it is positive, else brcf() when that is positive. The
    /// vertical scale takes psu() when it is nonzero, else brcd(), so it may be negative. A
    /// fallback font's pst() or psu() overrides either value when usable, and both values stay 0
    /// when no source applies.
    /// </summary>
    public static void GetFontScale(TrueTypeFont font, out double scaleX, out double scaleY)
    {
        scaleX = 0d;
        scaleY = 0d;
        if (font.GetStyle().pst() > 0d)
        {
            scaleX = font.GetStyle().pst();
        }
        else if (font.GetStyle().brcf() > 0d)
        {
            scaleX = font.GetStyle().brcf();
        }
        if (System.Math.Abs(font.GetStyle().psu()) > 0d)
        {
            scaleY = font.GetStyle().psu();
        }
        else if (System.Math.Abs(font.GetStyle().brcd()) > 0d)
        {
            scaleY = font.GetStyle().brcd();
        }
        if (font.GetFallbackFont() != null)
        {
            double fallbackX = font.GetFallbackFont().GetStyle().pst();
            double fallbackY = font.GetFallbackFont().GetStyle().psu();
            if (fallbackX > 0d)
            {
                scaleX = fallbackX;
            }
            if (System.Math.Abs(fallbackY) > 0d)
            {
                scaleY = fallbackY;
            }
        }
    }

    /// <summary>
    /// A non-empty header wins over the name table. Otherwise the first listed name id the table
    /// holds is used, and an empty string comes back when the table is missing or none is found.
    /// </summary>
    public static string GetFullName(TrueTypeFont font)
    {
        if (!string.IsNullOrEmpty(font.GetHeader()))
        {
            return font.GetHeader();
        }
        FontNameTable nameTable = font.GetTableDirectory().cgyu();
        if (nameTable == null)
        {
            return string.Empty;
        }
        return FindFirstName(nameTable, new FontNameTable.NameId[]
        {
            FontNameTable.NameId.FullName,
            FontNameTable.NameId.FontFamily,
            FontNameTable.NameId.UniqueFontId,
            FontNameTable.NameId.PostScriptName,
            FontNameTable.NameId.PostScriptCID,
            FontNameTable.NameId.WwsFamilyName
        });
    }

    /// <summary>
    /// Works like GetFullName, but the footer is the override and the list is shorter and starts
    /// with the family name.
    /// </summary>
    public static string GetFamilyName(TrueTypeFont font)
    {
        if (!string.IsNullOrEmpty(font.GetFooter()))
        {
            return font.GetFooter();
        }
        FontNameTable nameTable = font.GetTableDirectory().cgyu();
        if (nameTable == null)
        {
            return string.Empty;
        }
        return FindFirstName(nameTable, new FontNameTable.NameId[]
        {
            FontNameTable.NameId.FontFamily,
            FontNameTable.NameId.PreferredFamily,
            FontNameTable.NameId.WwsFamilyName
        });
    }

    /// <summary>
    /// A nonzero csrs() from Os2Table wins as a number. Otherwise the title goes through
    /// ParseWeightClass when GetBody() is nonzero, else the default name that ParseWeightClass maps
    /// to 400. An unknown title yields "0".
    /// </summary>
    public static string GetWeightText(TrueTypeFont font)
    {
        Os2Table os2 = font.GetTableDirectory().cgzu();
        if (os2 != null && os2.csrs() != 0)
        {
            return os2.csrs().ToString();
        }
        if (font.GetBody() != 0)
        {
            return ParseWeightClass(font.GetTitle()).ToString();
        }
        return ParseWeightClass(StringTable.GetString(1523042260)).ToString();
    }

    /// <summary>
    /// Uses exact, case-sensitive comparison against fixed names for 100 to 900 in steps of 100,
    /// with two names mapping to 400. Any other input, null included, gives 0.
    /// </summary>
    public static ushort ParseWeightClass(string weightName)
    {
        if (weightName == StringTable.GetString(1522882644))
        {
            return 100;
        }
        if (weightName == StringTable.GetString(1522882649))
        {
            return 200;
        }
        if (weightName == StringTable.GetString(1523042301))
        {
            return 300;
        }
        if (weightName == StringTable.GetString(1523042260) || weightName == StringTable.GetString(1522882635))
        {
            return 400;
        }
        if (weightName == StringTable.GetString(1523042273))
        {
            return 500;
        }
        if (weightName == StringTable.GetString(1522882622))
        {
            return 600;
        }
        if (weightName == StringTable.GetString(1523042055))
        {
            return 700;
        }
        if (weightName == StringTable.GetString(1522882606))
        {
            return 800;
        }
        if (weightName == StringTable.GetString(1523042067))
        {
            return 900;
        }
        return 0;
    }

    /// <summary>
    /// Classes 1 to 9 map to fixed names, and 0 and anything above 9 share the name used for 5.
    /// </summary>
    public static string FormatWidthClass(ushort widthClass)
    {
        switch (widthClass)
        {
            case 1:
                return StringTable.GetString(1522882585);
            case 2:
                return StringTable.GetString(1522882807);
            case 3:
                return StringTable.GetString(1522882797);
            case 4:
                return StringTable.GetString(1522882781);
            case 5:
                return StringTable.GetString(1522882635);
            case 6:
                return StringTable.GetString(1522882760);
            case 7:
                return StringTable.GetString(1522882724);
            case 8:
                return StringTable.GetString(1522882709);
            case 9:
                return StringTable.GetString(1522882688);
            default:
                return StringTable.GetString(1522882635);
        }
    }

    /// <summary>
    /// Reverses FormatWidthClass for 1 to 4 and 6 to 9. Class 5 is matched by two other names, and
    /// any unknown text falls back to 5, so the name FormatWidthClass gives for 5 still parses back
    /// to 5.
    /// </summary>
    public static ushort ParseWidthClass(string widthName)
    {
        if (widthName == StringTable.GetString(1522882585))
        {
            return 1;
        }
        if (widthName == StringTable.GetString(1522882807))
        {
            return 2;
        }
        if (widthName == StringTable.GetString(1522882797))
        {
            return 3;
        }
        if (widthName == StringTable.GetString(1522882781))
        {
            return 4;
        }
        if (widthName == StringTable.GetString(1522927038) || widthName == StringTable.GetString(1522927336))
        {
            return 5;
        }
        if (widthName == StringTable.GetString(1522882760))
        {
            return 6;
        }
        if (widthName == StringTable.GetString(1522882724))
        {
            return 7;
        }
        if (widthName == StringTable.GetString(1522882709))
        {
            return 8;
        }
        if (widthName == StringTable.GetString(1522882688))
        {
            return 9;
        }
        return 5;
    }

    /// <summary>
    /// Returns the first non-empty result of the first two sources. The glyph-name result is
    /// returned even when it is empty, and with no source at all an empty array comes back.
    /// </summary>
    public static UnicodeRange2[] GetUnicodeRanges(TrueTypeFont font)
    {
        Os2Table os2 = font.GetTableDirectory().cgzu();
        if (os2 != null)
        {
            UnicodeRange2[] array = GetRangesFromOs2(os2);
            if (array.Length != 0)
            {
                return array;
            }
        }
        BlockDirectory directory = font.GetTableDirectory().cgzc();
        if (directory != null)
        {
            UnicodeRange2[] array = GetRangesFromCmap(directory);
            if (array.Length != 0)
            {
                return array;
            }
        }
        PostTable postTable = font.GetTableDirectory().cgzi();
        if (postTable != null)
        {
            return GetRangesFromPostNames(font, postTable);
        }
        return new UnicodeRange2[0];
    }

    /// <summary>
    /// Each bound is narrowed to short on its way into the header.
    /// </summary>
    public static void CopyHeaderMetrics(ImageHeaderRecord2 header, BoundsBox bounds)
    {
        header.SetLeft((short)bounds.GetLeft());
        header.SetRight((short)bounds.GetRight());
        header.SetTop((short)bounds.GetTop());
        header.SetBottom((short)bounds.GetBottom());
    }

    /// <summary>
    /// Reads the bits of each uint in cssl() as global bit numbers 32*i + 8*j + k. It collects runs
    /// of set bits and expands each run into the Unicode ranges of those block indexes. Example:
    /// bits 0 to 2 set and bit 3 clear give ExpandBlocks(0, 2).
    /// </summary>
    private static UnicodeRange2[] GetRangesFromOs2(Os2Table os2)
    {
        System.Collections.Generic.List<UnicodeRange2> list = new System.Collections.Generic.List<UnicodeRange2>();
        int num = -1;
        int count = os2.cssl().Length;
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < 8; k++)
                {
                    int num2 = k + 8 * (i * 4 + j);
                    // The break leaves only the bit loop, but every later byte fails the same test
                    // at once, so bits from 127 up are never read.
                    if (num2 + 1 > 127)
                    {
                        break;
                    }
                    ushort ix = (ushort)(k + 8 * j);
                    if (!MathHelpers.TestBit(os2.cssl()[i], ix))
                    {
                        if (num != -1)
                        {
                            int last = num2 - 1;
                            list.AddRange(ExpandBlocks(num, last));
                            num = -1;
                        }
                    }
                    else if (num == -1)
                    {
                        num = num2;
                    }
                }
            }
        }
        // A run still open at the end is closed at the last bit read, which is at most 126.
        if (num != -1)
        {
            list.AddRange(ExpandBlocks(num, System.Math.Min(32 * count, 127) - 1));
        }
        return list.ToArray();
    }

    private static UnicodeRange2[] GetRangesFromCmap(BlockDirectory directory)
    {
        // Returns one range from the lowest to the highest value in the primary block's
        // GetIndices, ignoring any gaps. With no block or no values the result is empty. Example:
        // values 32, 65 and 8364 give 32 to 8364.
        PlatformEncodingRecord record = directory.GetPrimaryBlock();
        if (record == null)
        {
            return new UnicodeRange2[0];
        }
        System.Collections.Generic.List<uint> list = record.GetIndices();
        if (list.Count == 0)
        {
            return new UnicodeRange2[0];
        }
        int num = int.MaxValue;
        int num2 = 0;
        foreach (uint num3 in list)
        {
            if (num > (long)num3)
            {
                num = (int)num3;
            }
            if (num2 < (long)num3)
            {
                num2 = (int)num3;
            }
        }
        return new UnicodeRange2[]
        {
            new UnicodeRange2(num, num2, RangeKind.Other)
        };
    }

    /// <summary>
    /// Maps each glyph name from id 1 up to GetPageCount() - 1 to a code through
    /// DefaultGlyphLookup, with 0 meaning unmapped. It returns one range from the lowest to the
    /// highest mapped code. Glyph 0 is skipped, and fewer than two pages or no mapped name gives an
    /// empty array.
    /// </summary>
    private static UnicodeRange2[] GetRangesFromPostNames(TrueTypeFont font, PostTable postTable)
    {
        if (font.GetPageCount() < 2)
        {
            return new UnicodeRange2[0];
        }
        uint first = 0u;
        uint num = 0u;
        uint num2 = 1u;
        while ((long)num2 < font.GetPageCount())
        {
            string text = postTable.GetGlyphName(num2);
            uint num3 = DefaultGlyphLookup.vai().val(text);
            if (num3 != 0u)
            {
                if (first == 0u || first > num3)
                {
                    first = num3;
                }
                if (num < num3)
                {
                    num = num3;
                }
            }
            num2 += 1u;
        }
        if (first != 0u)
        {
            return new UnicodeRange2[]
            {
                new UnicodeRange2((int)first, (int)num, RangeKind.Other)
            };
        }
        return new UnicodeRange2[0];
    }

    /// <summary>
    /// Concatenates the ranges of block indexes first through last, both included, from
    /// UnicodeBlocks.caxl.
    /// </summary>
    private static UnicodeRange2[] ExpandBlocks(int first, int last)
    {
        System.Collections.Generic.List<UnicodeRange2> list = new System.Collections.Generic.List<UnicodeRange2>();
        for (int i = first; i < last + 1; i++)
        {
            list.AddRange(UnicodeBlocks.caxl[i]);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Sorts the caller's array in place by first code point. For each range it finds the block
    /// holding its first code point and the block holding its last, then sets the bits of every
    /// block index between them, with block k in word k / 32. The search for the next range starts
    /// again from the previous start block, which depends on the sort.
    /// </summary>
    public static uint[] BuildCoverageBits(UnicodeRange2[] ranges)
    {
        uint[] array = new uint[4];
        System.Array.Sort<UnicodeRange2>(ranges, GetComparer());
        int num = 0;
        int num2 = UnicodeBlocks.caxl.Length - 1;
        int num3 = 0;
        int num4 = 0;
        int num5 = 0;
        while (num < ranges.Length)
        {
            UnicodeRange2 range = ranges[num];
            for (int i = num3; i < num2 + 1; i++)
            {
                UnicodeRange2[] array2 = UnicodeBlocks.caxl[i];
                for (int j = 0; j < array2.Length; j++)
                {
                    if (Contains(range.FirstCodePoint, array2[j]))
                    {
                        num4 = i;
                    }
                    if (Contains(range.LastCodePoint, array2[j]))
                    {
                        num5 = i;
                        for (int k = num4; k < num5 + 1; k++)
                        {
                            array[k / 32] = MathHelpers.SetBit(array[k / 32], k);
                        }
                        num3 = num4;
                        num4 = num5 = 0;
                        // Setting i to the last index before the break ends both inner loops and
                        // moves on to the next range.
                        i = num2;
                        break;
                    }
                }
            }
            num++;
        }
        return array;
    }

    private static FontUtilities.RangeComparer GetComparer()
    {
        if (comparer == null)
        {
            comparer = new FontUtilities.RangeComparer();
        }
        return comparer;
    }

    private static bool Contains(int codePoint, UnicodeRange2 range)
    {
        return codePoint >= range.FirstCodePoint && codePoint <= range.LastCodePoint;
    }

    private static string FindFirstName(FontNameTable nameTable, FontNameTable.NameId[] ids)
    {
        // An exception from any lookup is swallowed and the next id is tried.
        foreach (FontNameTable.NameId id in ids)
        {
            try
            {
                LocaleTable names = nameTable.FindNames(id);
                if (names != null)
                {
                    return names.GetPrimaryName();
                }
            }
            catch (System.Exception)
            {
            }
        }
        return string.Empty;
    }

    private static bool IsUnsafeChar(char c)
    {
        return c < '!' || c > '\u007e' || System.Array.IndexOf<char>(UnicodeBlocks.BracketCharacters, c) != -1;
    }

    /// <summary>
    /// Compares ranges by first code point only. Array.Sort is unstable, so ranges with equal
    /// starts keep no set order.
    /// </summary>
    private sealed class RangeComparer : System.Collections.Generic.IComparer<UnicodeRange2>
    {
        public RangeComparer()
        {
        }

        public int Compare(UnicodeRange2 x, UnicodeRange2 y)
        {
            return x.FirstCodePoint.CompareTo(y.FirstCodePoint);
        }
    }
}
