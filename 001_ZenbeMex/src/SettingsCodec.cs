/*
 * Reads and writes a binary block of document-wide settings, packed as consecutive 16- and 32-bit
 * fields and bit masks, into and out of the document's settings state, footnote, endnote and view
 * options, compatibility options and math options. ReadDocumentSettings seeks to the block's start
 * and walks the fields in order, and applies the later sections only when the declared block
 * length and the context's version value reach given thresholds. Before any flags are read it
 * installs version-based compatibility defaults, which the flags then override.
 * WriteDocumentSettings emits every section in the same order, with fixed values in many slots the
 * reader skips, and returns the byte count. ReadCompatibilityFlags/GetCompatibilityFlags and
 * ReadMathProperties/WriteMathProperties keep the shared bit layouts in step.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

/// <summary>
/// Has only static members: the private constructor prevents instances, and the static constructor
/// fills the name/number table before either codec method runs.
/// </summary>
internal sealed class SettingsCodec
{
    /// <summary>
    /// A two-way table of nine name/number pairs used for a single 16-bit field. On read, an
    /// unknown number becomes the empty string; on write, an unknown name becomes 0.
    /// </summary>
    private static readonly NameCodeTable codePageTable;
    internal static bool isInitialized;

    private SettingsCodec()
    {
    }

    static SettingsCodec()
    {
        codePageTable = new NameCodeTable();
        isInitialized = false;
        // Each pair links a looked-up name to a number. Reading maps number to name and writing
        // maps name to number, so a value survives a round trip only when it appears here. For
        // example, reading 1252 yields the name added beside it, and writing that name yields 1252
        // again.
        codePageTable.Add(StringTable2.Lookup(-2076915028), 936);
        codePageTable.Add(StringTable2.Lookup(-2076874073), 1252);
        codePageTable.Add(StringTable2.Lookup(-2076873275), 1251);
        codePageTable.Add(StringTable2.Lookup(-2076342903), 950);
        codePageTable.Add(StringTable2.Lookup(-2076342906), 65001);
        codePageTable.Add(StringTable2.Lookup(-2076342862), 20127);
        codePageTable.Add(StringTable2.Lookup(-2076912724), 932);
        codePageTable.Add(StringTable2.Lookup(-2076342877), 949);
        codePageTable.Add(StringTable2.Lookup(-2076873386), 1255);
    }

    /// <summary>
    /// Fills the document's settings, note, view and compatibility options from the block described
    /// by range. A fixed part is read unconditionally. Optional sections follow, gated by
    /// range.Length thresholds of 500, 544, 594, 616 and 674 and by the context's version value of
    /// 217 or 274. Later sections can override values set by earlier ones, so the order of the if
    /// blocks matters. Warnings about over-long strings go to context.warningCallback.
    /// </summary>
    internal static void ReadDocumentSettings(BinaryReader reader, FramesetRange range, Document doc, LoadContext context)
    {
        int bits;
        DocumentSettingsState settings = doc.GetSettingsState();
        HyphenationOptions hyphenation = settings.HyphenationOptions;
        CompatibilityOptions compat;
        int dopLength, printerNameLength;
        char[] printerChars, titleChars;
        int offset = range.Offset;
        dopLength = range.Length;
        // Fields are read strictly in order from the block's start. Every read advances the
        // position, including the discarded ones, so removing a skipped read would shift every
        // later field. dopLength is the declared block size and only gates the optional tail
        // sections.
        reader.BaseStream.Seek((long)offset, System.IO.SeekOrigin.Begin);
        // In the first word, bits 0 and 1 are booleans, bits 5–6 hold the footnote position and
        // the high byte goes to ThemeData. Example: 0x0122 gives WidowControl true, position (0x20
        // >> 5) = 1 and ThemeData 1.
        bits = reader.ReadUInt16();
        settings.SplitPageBreakAndParagraphMark = (bits & 1) != 0;
        settings.WidowControl = (bits & 2) != 0;
        doc.FootnoteOptions.Position = (FootnotePosition)((bits & 96) >> 5);
        settings.ThemeData = (FontCharset)(bits >> 8);
        // The low two bits hold the restart rule and the upper 14 bits the start number. For
        // example, 21 gives rule 1 and start number (21 & 65532) >> 2 = 5, matching how the writer
        // packs StartNumber << 2.
        bits = reader.ReadUInt16();
        doc.FootnoteOptions.RestartRule = (FootnoteNumberingRule)(bits & 3);
        doc.FootnoteOptions.StartNumber = (bits & 65532) >> 2;
        bits = reader.ReadUInt16();
        settings.UseLegacyPunctuation = (bits & 256) != 0;
        settings.UseLegacyNumbering = (bits & 512) != 0;
        hyphenation.HyphenateCaps = (bits & 2048) != 0;
        hyphenation.AutoHyphenation = (bits & 4096) != 0;
        settings.LinkStyles = (bits & 16384) != 0;
        settings.MirrorMargins = (bits & 32768) != 0;
        // Protection bits 16, 512 and 16384 each call SetProtectionType. When more than one is
        // set, the last one tested (revisions) wins, and the 616-byte section may override the
        // result again with ReadOnly.
        bits = reader.ReadUInt16();
        NoteFlag(StringTable2.Lookup(-2076342826), bits, 16);
        NoteFlag(StringTable2.Lookup(-2076342841), bits, 512);
        NoteFlag(StringTable2.Lookup(-2076342796), bits, 1024);
        NoteFlag(StringTable2.Lookup(-2076343266), bits, 16384);
        settings.UseLegacyColumns = (bits & 4) != 0;
        settings.UseLegacySpacing = (bits & 8) != 0;
        if ((bits & 16) != 0)
        {
            settings.WritingStyleData.SetProtectionType(ProtectionType.AllowOnlyComments);
        }

        if ((bits & 32) != 0)
        {
            // Bit 32 chooses mirror margins. The 500-byte and 594-byte sections may later replace
            // MultiplePagesType with two-pages-per-sheet or a book-fold layout.
            settings.MultiplePagesType = MultiplePagesType.MirrorMargins;
        }

        if ((bits & 512) != 0)
        {
            settings.WritingStyleData.SetProtectionType(ProtectionType.AllowOnlyFormFields);
        }

        settings.WritingStyleData.SetShowFormFieldSelection((bits & 1024) != 0);
        // A single bit stands for a whole group of print flags. On read it turns all of them on or
        // off together, and the writer sets it when any one of them is on.
        settings.SetAllPrintFlags((bits & 2048) != 0);
        settings.PrintRevisions = (bits & 4096) != 0;
        if ((bits & 16384) != 0)
        {
            settings.WritingStyleData.SetProtectionType(ProtectionType.AllowOnlyRevisions);
        }

        settings.EmbedTrueTypeFonts = (bits & 32768) != 0;
        // On write, this slot holds the low 16 bits of the compatibility flags. The reader
        // discards it and takes the full 32-bit value later, once the block is at least 500 bytes.
        reader.ReadUInt16();
        settings.DefaultTabStop = reader.ReadUInt16();
        // The 16-bit number is turned back into a name through codePageTable; numbers not in the
        // table give the empty string.
        settings.KeywordsText = codePageTable.GetNameOr((int)reader.ReadUInt16(), "");
        hyphenation.SetHyphenationZone(reader.ReadUInt16());
        hyphenation.SetConsecutiveHyphenLimit((int)reader.ReadUInt16());
        // The reader discards the following run of fields. The writer puts creation, save and
        // print times, the revision number, editing time and word, character and paragraph counts
        // here, so those properties are not restored from this block.
        reader.ReadUInt16();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadInt16();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt16();
        reader.ReadInt32();
        // The endnote restart rule and start number use the same 2-bit/14-bit split as the
        // footnote word.
        bits = reader.ReadUInt16();
        doc.EndnoteOptions.RestartRule = (FootnoteNumberingRule)(bits & 3);
        doc.EndnoteOptions.StartNumber = (bits & 65532) >> 2;
        // Bits 12 and 15 are stored inverted: a clear bit means ShadeFormData or
        // UseLegacyLineBreaks is true, and the writer sets each bit only when its property is
        // false.
        bits = reader.ReadUInt16();
        doc.EndnoteOptions.Position = (EndnotePosition)(bits & 3);
        settings.PrintFormData = (bits & 1024) != 0;
        settings.SaveFormData = (bits & 2048) != 0;
        settings.ShadeFormData = (bits & 4096) == 0;
        settings.UseLegacyLineBreaks = (bits & 32768) == 0;
        // Six more discarded fields; the writer fills them with the fixed values 1, 0, 0, 1, 1, 1.
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt16();
        reader.ReadInt32();
        reader.ReadInt32();
        // The password key is passed through as a raw 32-bit value, and the writer writes
        // GetPasswordKey back into the same slot.
        settings.WritingStyleData.SetPasswordKey(reader.ReadInt32());
        // Bits 0–2 hold the view type, bits 3–11 the zoom percent (nine bits, so at most 511),
        // bits 12–13 the zoom type and bit 15 the multiple-pages flag. Example: ViewType 1 with
        // zoom 100 is 100 << 3 | 1 = 801, and (801 & 4088) >> 3 gives 100 back.
        bits = reader.ReadUInt16();
        doc.ViewOptions.ViewType = (ViewType)(bits & 7);
        int zoom = (bits & 4088) >> 3;
        doc.ViewOptions.ZoomPercent = zoom;
        doc.ViewOptions.ZoomType = (ZoomType)((bits & 12288) >> 12);
        settings.MultiplePagesEnabled = (bits & 32768) != 0;
        // The defaults are chosen from the context's version value and must be in place before
        // compat is captured. The flag sections below only overwrite individual properties on this
        // object, and the final compatibility-mode override also targets it.
        InitCompatibilityOptions(settings, context.stream);
        compat = settings.CompatibilityOptions;
        // Each optional section is gated by the declared block length, not by the bytes actually
        // left. A shorter block stops after the fixed part and leaves the defaults in place for
        // everything later.
        if (dopLength >= 500)
        {
            // These are the full 32-bit compatibility flags. The writer stores the same flags
            // again in the 544-byte section, and the reader applies them a second time there.
            bits = reader.ReadInt32();
            ReadCompatibilityFlags(bits, compat);
            settings.DisplayUnit = (DisplayUnit)reader.ReadUInt16();
            // Bit 0 holds WordPerfect styles, bits 1–2 the justification mode, bit 5
            // two-pages-per-sheet, bits 7–9 a page size code and bit 10 the default-printer flag.
            // Bit 5 overrides the mirror-margins choice read earlier.
            bits = reader.ReadUInt16();
            settings.UseWordPerfectStyles = (bits & 1) != 0;
            settings.JustificationMode = (JustificationMode)((bits & 6) >> 1);
            if ((bits & 32) != 0)
            {
                settings.MultiplePagesType = MultiplePagesType.TwoPagesPerSheet;
            }

            // Both declared lengths are read before their fixed 101- and 51-character buffers. The
            // buffers are always consumed in full, so the following fields stay aligned whatever
            // the lengths are.
            printerNameLength = reader.ReadInt16();
            int titleLength = reader.ReadInt16();
            int pageSizeCode = (bits & 896) >> 7;
            settings.StyleSheetData = PageSizeConverter.Convert(pageSizeCode);
            settings.UseDefaultPrinter = (bits & 1024) != 0;
            printerChars = BinaryStringReader.ReadChars(reader, true, 101);
            titleChars = BinaryStringReader.ReadChars(reader, true, 51);
            // A length beyond the buffer size only raises a warning, and the text is then cut to
            // the buffer. Example: a declared printer name length of 120 warns and keeps at most
            // 101 characters.
            if (printerNameLength > 101)
            {
                WarningReporter2.WarnUnknownSource(context.warningCallback, StringTable2.Lookup(-2076343281), Array.Empty<object>());
            }

            if (titleLength > 51)
            {
                WarningReporter2.WarnUnknownSource(context.warningCallback, StringTable2.Lookup(-2076343214), Array.Empty<object>());
            }

            // The length is clamped three ways: to the declared count, to the buffer size and to
            // the array actually returned. A declared count larger than the returned array
            // therefore does not overrun it.
            settings.PrinterName = new string(printerChars, 0, System.Math.Min(printerChars.Length, System.Math.Min(printerNameLength, 101)));
            settings.TitleText = new string(titleChars, 0, System.Math.Min(titleChars.Length, System.Math.Min(titleLength, 51)));
            settings.PageWidthTwips = reader.ReadInt16();
            settings.PageHeightTwips = reader.ReadInt16();
            settings.DefaultLeftIndent = reader.ReadInt16();
            settings.DefaultRightIndent = reader.ReadInt16();
            // Bits 0–6 and 8–14 hold two 7-bit values (0–127 each) on either side of bit 7.
            // Example: 0x0A05 gives LowOptionValue 5 and HighOptionValue 10.
            bits = reader.ReadUInt16();
            settings.LowOptionValue = bits & 127;
            settings.UseLegacyWrap = (bits & 128) != 0;
            settings.HighOptionValue = (bits & 32512) >> 8;
            settings.AutoHyphenate = (bits & 32768) != 0;
            // Bits 1–4 hold DefaultDecimalPlaces (0–15). Bit 5 says a page number alignment is
            // present and bit 6 picks left over right; without bit 5 the alignment is None
            // whatever bit 6 holds. Bits 12 and 13 are inverted.
            bits = reader.ReadUInt16();
            settings.DefaultDecimalPlaces = (bits & 30) >> 1;
            if ((bits & 32) != 0)
            {
                settings.PageNumberAlignment = (bits & 64) != 0 ? PageNumberAlignment.Left : PageNumberAlignment.Right;
            }
            else
            {
                settings.PageNumberAlignment = PageNumberAlignment.None;
            }

            settings.SaveSubsetFonts = (bits & 128) != 0;
            settings.DocumentFlagA = (bits & 256) != 0;
            settings.DocumentFlagB = (bits & 512) != 0;
            settings.DocumentFlagC = (bits & 2048) != 0;
            settings.DocumentFlagD = (bits & 4096) == 0;
            settings.ForceRtlUserDefined = (bits & 8192) == 0;
            bits = reader.ReadUInt16();
            settings.UseLegacyBookmarks = (bits & 1) != 0;
            settings.HasUnconvertibleGraphics = (bits & 2) != 0;
            // Skipped fields: the writer puts 16, 25, 100 and 25 into these 12 bytes and zeros
            // into the next two ints.
            reader.ReadBytes(12);
            reader.ReadInt32();
            reader.ReadInt32();
            doc.SetColumnSpacingKind((ColumnSpacingKind)reader.ReadInt32());
            reader.ReadInt32();
            reader.ReadBytes(30);
            reader.ReadUInt32();
            reader.ReadUInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadUInt32();
            // Two signed 16-bit number styles, followed by two discarded 16-bit fields that end
            // the 500-byte section.
            doc.FootnoteOptions.NumberStyle = (NumberStyle)reader.ReadInt16();
            doc.EndnoteOptions.NumberStyle = (NumberStyle)reader.ReadInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
        }

        // The 544-byte section is read only when the context's version value is at least 217 as
        // well.
        if (dopLength >= 544 && (int)context.stream >= 217)
        {
            reader.ReadUInt16();
            settings.CharacterSpacingControl = reader.ReadUInt16();
            // Bit 28 marks the numbering fields as present; without it, the numbering flags,
            // CompatibilityLevel, ShowLineNumbers, ShowBookmarks and NumberingValue keep their
            // current values. The writer always sets bit 28. Bits 12–15 hold a 4-bit level and
            // bits 18–27 a 10-bit value (0–1023).
            bits = reader.ReadInt32();
            settings.LayoutFlagA = (bits & 2) != 0;
            settings.LayoutFlagB = (bits & 8) == 0;
            if ((bits & 268435456) != 0)
            {
                settings.NumberingFlagA = (bits & 512) == 0;
                settings.NumberingFlagB = (bits & 1024) != 0;
                settings.NumberingFlagC = (bits & 2048) != 0;
                settings.CompatibilityLevel = (NumberingKind)((bits & 61440) >> 12);
                settings.ShowLineNumbers = (bits & 65536) == 0;
                settings.ShowBookmarks = (bits & 131072) == 0;
                settings.NumberingValue = (bits & 268173312) >> 18;
            }

            bits = reader.ReadInt32();
            ReadCompatibilityFlags(bits, compat);
            // Second compatibility word. Bits 0–9 are always applied, bits 10–15 only for blocks
            // of at least 594 bytes, and bits 16–17 from 616 bytes. Bits 18–31 apply only from 674
            // bytes with a version value of 274 or more, and any unapplied bits leave the version
            // defaults in place.
            bits = reader.ReadInt32();
            compat.ShapeLayoutLikeWW8 = (bits & 1) != 0;
            compat.FootnoteLayoutLikeWW8 = (bits & 2) != 0;
            compat.DoNotUseHTMLParagraphAutoSpacing = (bits & 4) != 0;
            compat.AdjustLineHeightInTable = (bits & 8) == 0;
            compat.ForgetLastTabAlignment = (bits & 16) != 0;
            compat.AutoSpaceLikeWord95 = (bits & 32) != 0;
            compat.AlignTablesRowByRow = (bits & 64) != 0;
            compat.LayoutRawTableWidth = (bits & 128) != 0;
            compat.LayoutTableRowsApart = (bits & 256) != 0;
            compat.UseWord97LineBreakRules = (bits & 512) != 0;
            if (dopLength >= 594)
            {
                compat.DoNotBreakWrappedTables = (bits & 1024) != 0;
                compat.DoNotSnapToGridInCell = (bits & 2048) != 0;
                compat.SelectFldWithFirstOrLastChar = (bits & 4096) != 0;
                compat.ApplyBreakingRules = (bits & 8192) != 0;
                compat.DoNotWrapTextWithPunct = (bits & 16384) != 0;
                compat.DoNotUseEastAsianBreakRules = (bits & 32768) != 0;
            }

            if (dopLength >= 616)
            {
                compat.UseWord2002TableStyleRules = (bits & 65536) != 0;
                compat.GrowAutofit = (bits & 131072) != 0;
            }

            if (dopLength >= 674 && (int)context.stream >= 274)
            {
                compat.UseNormalStyleForList = (bits & 262144) != 0;
                compat.DoNotUseIndentAsNumberingTabStop = (bits & 524288) != 0;
                compat.UseAltKinsokuLineBreakRules = (bits & 1048576) != 0;
                compat.AllowSpaceOfSameStyleInTable = (bits & 2097152) != 0;
                compat.DoNotSuppressIndentation = (bits & 4194304) != 0;
                compat.DoNotAutofitConstrainedTables = (bits & 8388608) != 0;
                compat.AutofitToFirstFixedWidthCell = (bits & 16777216) != 0;
                compat.UnderlineTabInNumList = (bits & 33554432) != 0;
                compat.DisplayHangulFixedWidth = (bits & 67108864) != 0;
                compat.SplitPgBreakAndParaMark = (bits & 134217728) != 0;
                compat.DoNotVertAlignCellWithSp = (bits & 268435456) != 0;
                compat.DoNotBreakConstrainedForcedTable = (bits & 536870912) != 0;
                compat.DoNotVertAlignInTxbx = (bits & 1073741824) != 0;
                // Because bits is an int, testing bit 31 widens it to long with sign extension, so
                // a negative word still gives a nonzero result against 2147483648L. The writer
                // sets this bit through int.MinValue.
                compat.UseAnsiKerningPairs = (bits & 2147483648L) != 0L;
            }

            // The word is always read to keep the fields aligned, but it is applied only under the
            // same 674/274 condition as the upper compatibility bits.
            bits = reader.ReadInt32();
            if (dopLength >= 674 && (int)context.stream >= 274)
            {
                compat.CachedColBalance = (bits & 1) != 0;
            }

            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            // Bit 27 marks the four following flags as present, and the writer always sets it;
            // without it those settings keep their current values. Bit 30 is inverted.
            bits = reader.ReadInt32();
            doc.ViewOptions.DoNotDisplayPageBoundaries = (bits & 65536) != 0;
            settings.ViewFlag = (bits & 8388608) != 0;
            if ((bits & 134217728) != 0)
            {
                settings.AsianLayoutFlag = (bits & 268435456) != 0;
                settings.UseAutoSpaceForHan = (bits & 536870912) != 0;
                settings.SuppressBlankLines = (bits & 1073741824) == 0;
                settings.PrintColorsAsBlack = (bits & 2147483648L) != 0L;
            }
        }

        // The book-fold bits are tested in order, so when both 64 and 128 are set the reverse
        // variant wins. Either one overrides the multiple-pages choices made earlier. Bits 0 and 3
        // are inverted.
        if (dopLength >= 594)
        {
            reader.ReadInt32();
            bits = reader.ReadUInt16();
            settings.PrintFlagZero = (bits & 1) == 0;
            settings.PrintReverseOrder = (bits & 8) == 0;
            settings.PrintDrawingObjects = (bits & 16) != 0;
            if ((bits & 64) != 0)
            {
                settings.MultiplePagesType = MultiplePagesType.BookFoldPrinting;
            }

            if ((bits & 128) != 0)
            {
                settings.MultiplePagesType = MultiplePagesType.BookFoldPrintingReverse;
            }

            settings.PrintFlagOne = (bits & 4096) != 0;
            settings.PrintFlagTwo = (bits & 8192) != 0;
            settings.PrintFlagThree = (bits & 16384) != 0;
            settings.PrintFlagFour = (bits & 32768) != 0;
            // MapLimitForward and the writer's MapLimitBackward translate between the stored
            // number and LimitSetting.
            settings.LimitSetting = DocumentHelpers.MapLimitForward((int)reader.ReadUInt16());
            reader.ReadUInt16();
            settings.LayoutGrid.SetValue((int)reader.ReadUInt16());
            // Read unconditionally, although the writer stores a nonzero sheet count only for the
            // two book-fold layouts.
            settings.BookFoldSheets = reader.ReadUInt16();
            settings.DocumentCode = reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            settings.DefaultPageCount = reader.ReadInt32();
        }

        // This section needs both a length of 616 and a version value of at least 217.
        if (dopLength >= 616 && (int)context.stream >= 217)
        {
            bits = reader.ReadInt32();
            NoteFlag(StringTable2.Lookup(-2076343193), bits, 1);
            NoteFlag(StringTable2.Lookup(-2076343167), bits, 2);
            NoteFlag(StringTable2.Lookup(-2076343120), bits, 4);
            NoteFlag(StringTable2.Lookup(-2076343079), bits, 32);
            NoteFlag(StringTable2.Lookup(-2076343104), bits, 64);
            // Bit 0 sets ReadOnly and overrides any comments, form-fields or revisions choice from
            // the fourth word. The writer also sets bit 16 there for ReadOnly, so a block without
            // this section falls back to AllowOnlyComments.
            if ((bits & 1) != 0)
            {
                settings.WritingStyleData.SetProtectionType(ProtectionType.ReadOnly);
            }

            bool styleLock = (bits & 2) != 0;
            settings.WritingStyleData.SetAutoFormatOverride((bits & 4) != 0);
            settings.UseAutoSpaceForAsian = (bits & 8) != 0;
            settings.SuppressSpaceBeforeAfter = (bits & 16) != 0;
            bool styleLockEnforced = (bits & 32) != 0;
            settings.WritingStyleData.SetStyleLock(styleLock);
            ProtectionSettings protection = settings.WritingStyleData;
            // Style-lock enforcement is only ever added here: the stored value is OR-ed with bit
            // 5, so a clear bit never turns an earlier true off. The writer sets bit 5 only when
            // both the style lock and its enforcement are on.
            protection.SetStyleLockEnforced(protection.GetStyleLockEnforced() | styleLockEnforced);
            // Bit 6 sets the enforced protection to NoProtection, but the enforcement bits in the
            // next 16-bit word can still replace it. The writer never sets bit 6.
            if ((bits & 64) != 0)
            {
                settings.WritingStyleData.SetEnforcedProtectionType(ProtectionType.NoProtection);
            }

            settings.IgnoreMixedContent = (bits & 128) != 0;
            settings.WidowControlDefault = (bits & 256) != 0;
            settings.DisplayBackgroundShape = (bits & 2048) != 0;
            settings.UseSubFontBySize = (bits & 4096) != 0;
            // Bit 3 says protection is enforced, and bits 4–6 give its kind as a raw
            // ProtectionType value; the kind is ignored when bit 3 is clear. The writer's switch
            // produces these codes: for example, AllowOnlyFormFields writes 32, which comes back
            // here as (32 & 112) >> 4 = 2.
            bits = reader.ReadUInt16();
            NoteFlag(StringTable2.Lookup(-2076343051), bits, 8);
            settings.UseWord2002TableRules = (bits & 1) != 0;
            settings.PrintFlagFive = (bits & 2) != 0;
            settings.UseLegacyIndent = (bits & 4) != 0;
            bool enforceProtection = (bits & 8) != 0;
            int protectionKind = (bits & 112) >> 4;
            if (enforceProtection)
            {
                settings.WritingStyleData.SetEnforcedProtectionType((ProtectionType)protectionKind);
            }

            doc.ViewOptions.DisplayBackgroundShape = (bits & 128) != 0;
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadInt32();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadInt32();
        }

        // The last section needs a length of 674 and a version value of at least 274. It ends with
        // the math properties, which read their own fixed run of fields.
        if (dopLength >= 674 && (int)context.stream >= 274)
        {
            reader.ReadInt32();
            // Bits 0 and 1 are inverted hide flags and bits 5–8 a 4-bit list kind mapped through
            // WordEnumMappings. Bit 9 overwrites UseWord2002TableRules, which the 616-byte section
            // already set, and bit 10 is inverted.
            bits = reader.ReadInt32();
            settings.HideGrammaticalErrors = (bits & 1) == 0;
            settings.HideSpellingErrors = (bits & 2) == 0;
            settings.ListKind = WordEnumMappings.MapIntToListKind((bits & 480) >> 5);
            settings.UseWord2002TableRules = (bits & 512) != 0;
            settings.UseLegacyBorders = (bits & 1024) == 0;
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            ReadMathProperties(reader, doc);
        }

        // Applied after every section, so it overrides whatever the flags and the version defaults
        // set for DoNotExpandShiftReturn.
        if (context.IsCompatibilityMode())
        {
            settings.CompatibilityOptions.DoNotExpandShiftReturn = true;
        }
    }

    /// <summary>
    /// Reads one packed word, a 16-bit font index and seven 32-bit values, keeping three of them.
    /// This matches the layout WriteMathProperties emits.
    /// </summary>
    private static void ReadMathProperties(BinaryReader reader, Document doc)
    {
        DocumentSettingsState settings = doc.GetSettingsState();
        // Bits 0–1 hold the script type, 2–3 the fraction type, 4–6 the justification, 8 hidden, 9
        // the limit location, 10 the limit type, 11 stretched and 12 the placeholder flag. Bit 7
        // is neither read nor written. Example: 0x115 gives script type 1, fraction type 1,
        // justification 1 and hidden true.
        int bits = reader.ReadInt32();
        settings.TableOptions.SetScriptType((HyphenationKind)(bits & 3));
        settings.TableOptions.SetFractionType((MathAlignment)((bits & 12) >> 2));
        settings.TableOptions.SetJustification((OfficeMathJustification)((bits & 112) >> 4));
        settings.TableOptions.SetIsHidden((bits & 256) >> 8 != 0);
        int fontIndex;
        int limitLocation = (bits & 512) >> 9;
        settings.TableOptions.SetLimitLocation((ScriptLayoutKind)limitLocation);
        int limitType = (bits & 1024) >> 10;
        settings.TableOptions.SetLimitType((ScriptLayoutKind)limitType);
        settings.TableOptions.SetIsStretched((bits & 2048) >> 11 != 0);
        settings.TableOptions.SetShowPlaceholder((bits & 4096) >> 12 != 0);
        // The index is looked up in the document's font list, so the font infos must already be
        // loaded. An index at or past Count leaves the argument separator unchanged.
        fontIndex = reader.ReadInt16();
        if (fontIndex < doc.FontInfos.Count)
        {
            settings.TableOptions.SetArgumentSeparator(doc.FontInfos[fontIndex].Name);
        }

        settings.TableOptions.SetColumnSpacing(reader.ReadInt32());
        settings.TableOptions.SetColumnGap(reader.ReadInt32());
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        settings.TableOptions.SetMaxWidth(reader.ReadInt32());
    }

    /// <summary>
    /// Bits 12–15 and bit 20 are stored inverted, so a clear bit turns those options on.
    /// GetCompatibilityFlags applies the same inversions, so the pair round-trips. Example: a word
    /// of 0 sets DoNotLeaveBackslashAlone, DoNotExpandShiftReturn, UlTrailSpace,
    /// BalanceSingleByteDoubleByteWidth and SpaceForUL true and every other option false.
    /// </summary>
    private static void ReadCompatibilityFlags(int bits, CompatibilityOptions options)
    {
        options.NoTabHangInd = (bits & 1) != 0;
        options.NoSpaceRaiseLower = (bits & 2) != 0;
        options.SuppressSpBfAfterPgBrk = (bits & 4) != 0;
        options.WrapTrailSpaces = (bits & 8) != 0;
        options.PrintColBlack = (bits & 16) != 0;
        options.NoColumnBalance = (bits & 32) != 0;
        options.ConvMailMergeEsc = (bits & 64) != 0;
        options.SuppressTopSpacing = (bits & 128) != 0;
        options.UseSingleBorderforContiguousCells = (bits & 256) != 0;
        options.TransparentMetafiles = (bits & 512) != 0;
        options.ShowBreaksInFrames = (bits & 1024) != 0;
        options.SwapBordersFacingPgs = (bits & 2048) != 0;
        options.DoNotLeaveBackslashAlone = (bits & 4096) == 0;
        options.DoNotExpandShiftReturn = (bits & 8192) == 0;
        options.UlTrailSpace = (bits & 16384) == 0;
        options.BalanceSingleByteDoubleByteWidth = (bits & 32768) == 0;
        options.SuppressSpacingAtTopOfPage = (bits & 65536) != 0;
        options.SpacingInWholePoints = (bits & 131072) != 0;
        options.PrintBodyTextBeforeHeader = (bits & 262144) != 0;
        options.NoLeading = (bits & 524288) != 0;
        options.SpaceForUL = (bits & 1048576) == 0;
        options.MWSmallCaps = (bits & 2097152) != 0;
        options.SuppressTopSpacingWP = (bits & 4194304) != 0;
        options.TruncateFontHeightsLikeWP6 = (bits & 8388608) != 0;
        options.SubFontBySize = (bits & 16777216) != 0;
        options.LineWrapLikeWord6 = (bits & 33554432) != 0;
        options.DoNotSuppressParagraphBorders = (bits & 67108864) != 0;
        options.NoExtraLineSpacing = (bits & 134217728) != 0;
        options.SuppressBottomSpacing = (bits & 268435456) != 0;
        options.WPSpaceWidth = (bits & 536870912) != 0;
        options.WPJustification = (bits & 1073741824) != 0;
        options.UsePrinterMetrics = (bits & 2147483648L) != 0L;
    }

    /// <summary>
    /// Writes the whole block unconditionally in the reader's layout order, including every
    /// optional section, and returns the number of bytes written, measured from the stream position
    /// at entry. It also changes the document: when UseDefaultPrinter is on, TitleText and
    /// PrinterName are replaced before being written. It throws InvalidOperationException when the
    /// enforced protection type is none of the five handled cases.
    /// </summary>
    internal static int WriteDocumentSettings(Document doc, BinaryWriter writer, IWarningCallback warningCallback)
    {
        int bits;
        DocumentSettingsState settings = doc.GetSettingsState();
        CompatibilityOptions compat;
        HyphenationOptions hyphenation = settings.HyphenationOptions;
        int printerNameLength, titleLength;
        char[] printerChars, titleChars;
        bool bookFold, bookFoldReverse;
        int startPosition = (int)writer.BaseStream.Position;
        bits = 0;
        bits |= settings.SplitPageBreakAndParagraphMark != false ? 1 : 0;
        bits |= settings.WidowControl ? 2 : 0;
        // Bit 2 records whether the document is a mail-merge main document.
        bits |= settings.MailMergeOptions.MainDocumentType != MailMergeMainDocumentType.NotAMergeDocument ? 4 : 0;
        bits |= (int)doc.FootnoteOptions.Position << 5;
        writer.Write((ushort)bits);
        bits = 0;
        bits |= (int)doc.FootnoteOptions.RestartRule;
        bits |= doc.FootnoteOptions.StartNumber << 2;
        writer.Write((ushort)bits);
        bits = 0;
        // 241 (binary 11110001) always sets bits 0 and 4–7, which the reader does not interpret.
        bits |= ((int)241);
        bits |= settings.UseLegacyPunctuation ? 256 : 0;
        bits |= settings.UseLegacyNumbering ? 512 : 0;
        bits |= hyphenation.HyphenateCaps ? 2048 : 0;
        bits |= hyphenation.AutoHyphenation ? 4096 : 0;
        bits |= settings.LinkStyles ? 16384 : 0;
        bits |= settings.MirrorMargins ? 32768 : 0;
        writer.Write((ushort)bits);
        bits = 0;
        // Bit 7 is always set in this word.
        bits |= ((int)128);
        bits |= settings.UseLegacyColumns ? 4 : 0;
        bits |= settings.UseLegacySpacing ? 8 : 0;
        // Bit 16 is set for ReadOnly as well as for AllowOnlyComments. A read that stops before
        // the 616-byte section therefore restores ReadOnly documents as comment-only, while a full
        // read sets ReadOnly afterwards from the later read-only bit.
        bool commentsLocked = settings.WritingStyleData.GetProtectionType() == ProtectionType.AllowOnlyComments ||
                  settings.WritingStyleData.GetProtectionType() == ProtectionType.ReadOnly;
        bits |= commentsLocked ? 16 : 0;
        bits |= settings.MultiplePagesType == MultiplePagesType.MirrorMargins ? 32 : 0;
        bits |= settings.WritingStyleData.GetProtectionType() == ProtectionType.AllowOnlyFormFields ? 512 : 0;
        bits |= settings.WritingStyleData.GetShowFormFieldSelection() ? 1024 : 0;
        bits |= settings.HasAnyPrintFlag() ? 2048 : 0;
        bits |= settings.PrintRevisions ? 4096 : 0;
        bits |= settings.WritingStyleData.GetProtectionType() == ProtectionType.AllowOnlyRevisions ? 16384 : 0;
        bits |= settings.EmbedTrueTypeFonts ? 32768 : 0;
        writer.Write((ushort)bits);
        compat = settings.CompatibilityOptions;
        // Only the low 16 bits of the compatibility flags fit this slot; the full 32-bit value is
        // written twice further on.
        bits = GetCompatibilityFlags(compat);
        writer.Write((ushort)bits);
        writer.Write((ushort)settings.DefaultTabStop);
        // A name missing from codePageTable is written as 0.
        writer.Write((ushort)(codePageTable.GetCodeOr(settings.KeywordsText, 0)));
        writer.Write((ushort)hyphenation.HyphenationZone);
        writer.Write((ushort)hyphenation.ConsecutiveHyphenLimit);
        writer.Write((ushort)0);
        // The built-in document properties fill the run of fields that the reader skips.
        DateFormatter.WriteDateTime(doc.BuiltInDocumentProperties.CreatedTime, writer);
        DateFormatter.WriteDateTime(doc.BuiltInDocumentProperties.LastSavedTime, writer);
        DateFormatter.WriteDateTime(doc.BuiltInDocumentProperties.LastPrinted, writer);
        writer.Write((short)doc.BuiltInDocumentProperties.RevisionNumber);
        writer.Write(doc.BuiltInDocumentProperties.TotalEditingTime);
        writer.Write(doc.BuiltInDocumentProperties.Words);
        writer.Write(doc.BuiltInDocumentProperties.Characters);
        writer.Write((short)1);
        writer.Write(doc.BuiltInDocumentProperties.Paragraphs);
        bits = 0;
        bits |= (int)doc.EndnoteOptions.RestartRule;
        bits |= doc.EndnoteOptions.StartNumber << 2;
        writer.Write((ushort)bits);
        bits = 0;
        bits |= (int)doc.EndnoteOptions.Position;
        bits |= settings.PrintFormData ? 1024 : 0;
        bits |= settings.SaveFormData ? 2048 : 0;
        bits |= !settings.ShadeFormData ? 4096 : 0;
        bits |= !settings.UseLegacyLineBreaks ? 32768 : 0;
        writer.Write((ushort)bits);
        writer.Write(1);
        writer.Write(0);
        writer.Write(0);
        writer.Write((short)1);
        writer.Write(1);
        writer.Write(1);
        writer.Write(settings.WritingStyleData.GetPasswordKey());
        bits = 0;
        bits |= (int)doc.ViewOptions.ViewType;
        bits |= doc.ViewOptions.ZoomPercent << 3;
        bits |= (int)doc.ViewOptions.ZoomType << 12;
        bits |= settings.MultiplePagesEnabled ? 32768 : 0;
        writer.Write((ushort)bits);
        bits = GetCompatibilityFlags(compat);
        writer.Write((uint)bits);
        writer.Write((ushort)(int)settings.DisplayUnit);
        bits = 0;
        bits |= settings.UseWordPerfectStyles != false ? 1 : 0;
        bits |= (int)settings.JustificationMode << 1;
        // Bit 16 is computed before the default-printer branch below replaces TitleText and
        // PrinterName, so it reflects the values that were set before the call.
        bits |= settings.UseDefaultPrinter || (settings.TitleText != null && settings.PrinterName != null) ? 16 : 0;
        bits |= settings.MultiplePagesType == MultiplePagesType.TwoPagesPerSheet ? 32 : 0;
        // PageSizeConverter turns StyleSheetData into the code shifted into bits 7–9, which the
        // reader masks with 896 and converts back.
        int pageSizeCode = PageSizeConverter.Convert(settings.StyleSheetData);
        bits |= pageSizeCode << 7;
        bits |= settings.UseDefaultPrinter ? 1024 : 0;
        writer.Write((ushort)bits);
        if (settings.UseDefaultPrinter)
        {
            // Overwrites the document's stored title and printer name with fixed looked-up
            // strings, so the change outlives this call.
            settings.TitleText = StringTable2.Lookup(-2076975972);
            settings.PrinterName = StringTable2.Lookup(-2076975300);
        }

        // Both strings go into fixed 101- and 51-character arrays: longer text is cut, and shorter
        // text leaves the rest as '\0'. The whole arrays are always written, so later fields keep
        // their offsets. Example: a 150-character printer name writes length 101 and its first 101
        // characters.
        printerChars = new char[101];
        printerNameLength = 0;
        if (settings.PrinterName != null)
        {
            printerNameLength = Math.Min(101, settings.PrinterName.Length);
            settings.PrinterName.CopyTo(0, printerChars, 0, printerNameLength);
        }

        titleChars = new char[51];
        titleLength = 0;
        if (settings.TitleText != null)
        {
            titleLength = Math.Min(51, settings.TitleText.Length);
            settings.TitleText.CopyTo(0, titleChars, 0, titleLength);
        }

        writer.Write((short)printerNameLength);
        writer.Write((short)titleLength);
        writer.Write(printerChars);
        writer.Write(titleChars);
        writer.Write((short)settings.PageWidthTwips);
        writer.Write((short)settings.PageHeightTwips);
        writer.Write((short)settings.DefaultLeftIndent);
        writer.Write((short)settings.DefaultRightIndent);
        bits = 0;
        // Mirrors the reader's split: a 7-bit value in bits 0–6, a flag in bit 7, a 7-bit value
        // from bit 8 and a flag in bit 15.
        bits |= settings.LowOptionValue;
        bits |= settings.UseLegacyWrap ? 128 : 0;
        bits |= settings.HighOptionValue << 8;
        bits |= settings.AutoHyphenate ? 32768 : 0;
        writer.Write((ushort)bits);
        bits = 0;
        bits |= settings.DefaultDecimalPlaces << 1;
        // Alignment None writes neither 32 nor 64, Right writes only 32 and Left writes both,
        // which the reader maps back through the same tests.
        bits |= settings.PageNumberAlignment != PageNumberAlignment.None ? 32 : 0;
        bits |= settings.PageNumberAlignment == PageNumberAlignment.Left ? 64 : 0;
        bits |= settings.SaveSubsetFonts ? 128 : 0;
        bits |= settings.DocumentFlagA ? 256 : 0;
        bits |= settings.DocumentFlagB ? 512 : 0;
        // Bit 10 is always set.
        bits |= 1024;
        bits |= settings.DocumentFlagC ? 2048 : 0;
        bits |= !settings.DocumentFlagD ? 4096 : 0;
        bits |= !settings.ForceRtlUserDefined ? 8192 : 0;
        writer.Write((ushort)bits);
        bits = 0;
        bits |= settings.UseLegacyBookmarks ? 1 : 0;
        // Unconvertible graphics only raise a data-loss warning. Their bit is still written as
        // 0, so the flag is not round-tripped.
        if (settings.HasUnconvertibleGraphics)
        {
            WarningReporter2.WarnDataLoss(warningCallback, WarningSource.Doc, StringTable2.Lookup(-2076342497), Array.Empty<object>());
        }

        writer.Write((ushort)bits);
        // Fixed values for fields the reader skips.
        writer.Write((ushort)16);
        writer.Write((ushort)25);
        writer.Write(100);
        writer.Write(25);
        writer.Write(0);
        writer.Write(0);
        writer.Write((int)doc.GetColumnSpacingKind());
        writer.Write(0);
        writer.Write(new byte[30]);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write((short)(int)doc.FootnoteOptions.NumberStyle);
        writer.Write((short)(int)doc.EndnoteOptions.NumberStyle);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        // The third zero word is followed by CharacterSpacingControl, the first kept field of the
        // 544-byte section; the reader discards one 16-bit field before it.
        writer.Write((ushort)0);
        writer.Write((ushort)settings.CharacterSpacingControl);
        bits = 0;
        bits |= settings.LayoutFlagA ? 2 : 0;
        bits |= !settings.LayoutFlagB ? 8 : 0;
        bits |= !settings.NumberingFlagA ? 512 : 0;
        bits |= settings.NumberingFlagB ? 1024 : 0;
        bits |= settings.NumberingFlagC ? 2048 : 0;
        bits |= (int)settings.CompatibilityLevel << 12;
        bits |= !settings.ShowLineNumbers ? 65536 : 0;
        bits |= !settings.ShowBookmarks ? 131072 : 0;
        bits |= settings.NumberingValue << 18;
        // Bit 28 is always set, so the reader applies the numbering fields.
        bits |= 268435456;
        writer.Write((int)bits);
        // Second copy of the 32-bit compatibility flags, this time for the 544-byte section.
        bits = GetCompatibilityFlags(compat);
        writer.Write((uint)bits);
        // All 32 bits are written, although the reader applies the upper ones only for longer
        // blocks and higher version values.
        bits = 0;
        bits |= compat.ShapeLayoutLikeWW8 != false ? 1 : 0;
        bits |= compat.FootnoteLayoutLikeWW8 ? 2 : 0;
        bits |= compat.DoNotUseHTMLParagraphAutoSpacing ? 4 : 0;
        bits |= !compat.AdjustLineHeightInTable ? 8 : 0;
        bits |= compat.ForgetLastTabAlignment ? 16 : 0;
        bits |= compat.AutoSpaceLikeWord95 ? 32 : 0;
        bits |= compat.AlignTablesRowByRow ? 64 : 0;
        bits |= compat.LayoutRawTableWidth ? 128 : 0;
        bits |= compat.LayoutTableRowsApart ? 256 : 0;
        bits |= compat.UseWord97LineBreakRules ? 512 : 0;
        bits |= compat.DoNotBreakWrappedTables ? 1024 : 0;
        bits |= compat.DoNotSnapToGridInCell ? 2048 : 0;
        bits |= compat.SelectFldWithFirstOrLastChar ? 4096 : 0;
        bits |= compat.ApplyBreakingRules ? 8192 : 0;
        bits |= compat.DoNotWrapTextWithPunct ? 16384 : 0;
        bits |= compat.DoNotUseEastAsianBreakRules ? 32768 : 0;
        bits |= compat.UseWord2002TableStyleRules ? 65536 : 0;
        bits |= compat.GrowAutofit ? 131072 : 0;
        bits |= compat.UseNormalStyleForList ? 262144 : 0;
        bits |= compat.DoNotUseIndentAsNumberingTabStop ? 524288 : 0;
        bits |= compat.UseAltKinsokuLineBreakRules ? 1048576 : 0;
        bits |= compat.AllowSpaceOfSameStyleInTable ? 2097152 : 0;
        bits |= compat.DoNotSuppressIndentation ? 4194304 : 0;
        bits |= compat.DoNotAutofitConstrainedTables ? 8388608 : 0;
        bits |= compat.AutofitToFirstFixedWidthCell ? 16777216 : 0;
        bits |= compat.UnderlineTabInNumList ? 33554432 : 0;
        bits |= compat.DisplayHangulFixedWidth ? 67108864 : 0;
        bits |= compat.SplitPgBreakAndParaMark ? 134217728 : 0;
        bits |= compat.DoNotVertAlignCellWithSp ? 268435456 : 0;
        bits |= compat.DoNotBreakConstrainedForcedTable ? 536870912 : 0;
        bits |= compat.DoNotVertAlignInTxbx ? 1073741824 : 0;
        // int.MinValue is the int constant with only bit 31 set.
        bits |= compat.UseAnsiKerningPairs ? int.MinValue : 0;
        writer.Write((uint)bits);
        bits = 0;
        bits |= compat.CachedColBalance != false ? 1 : 0;
        writer.Write((uint)bits);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0u);
        bits = 0;
        bits |= doc.ViewOptions.DoNotDisplayPageBoundaries ? 65536 : 0;
        bits |= settings.ViewFlag ? 8388608 : 0;
        // Bit 27 is always set, so the four flags that follow are read back.
        bits |= 134217728;
        bits |= settings.AsianLayoutFlag ? 268435456 : 0;
        bits |= settings.UseAutoSpaceForHan ? 536870912 : 0;
        bits |= !settings.SuppressBlankLines ? 1073741824 : 0;
        bits |= settings.PrintColorsAsBlack ? int.MinValue : 0;
        writer.Write((uint)bits);
        writer.Write(0u);
        // MultiplePagesType holds a single value, so at most one of the two book-fold bits is set.
        bookFold = settings.MultiplePagesType == MultiplePagesType.BookFoldPrinting;
        bookFoldReverse = settings.MultiplePagesType == MultiplePagesType.BookFoldPrintingReverse;
        bits = 0;
        bits |= !settings.PrintFlagZero ? 1 : 0;
        bits |= !settings.PrintReverseOrder ? 8 : 0;
        bits |= settings.PrintDrawingObjects ? 16 : 0;
        bits |= bookFold ? 64 : 0;
        bits |= bookFoldReverse ? 128 : 0;
        bits |= settings.PrintFlagOne ? 4096 : 0;
        bits |= settings.PrintFlagTwo ? 8192 : 0;
        bits |= settings.PrintFlagThree ? 16384 : 0;
        bits |= settings.PrintFlagFour ? 32768 : 0;
        writer.Write((ushort)bits);
        writer.Write((ushort)DocumentHelpers.MapLimitBackward(settings.LimitSetting));
        writer.Write((ushort)0);
        writer.Write((ushort)settings.LayoutGrid.GetValue());
        // The sheet count is written only for the book-fold layouts; otherwise the slot is 0.
        if (bookFold | bookFoldReverse)
        {
            writer.Write((ushort)settings.BookFoldSheets);
        }
        else
        {
            writer.Write((ushort)0);
        }

        writer.Write(settings.DocumentCode);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(settings.DefaultPageCount);
        bits = 0;
        // ReadOnly is expressed both here in bit 0 and by bit 16 of the fourth word.
        bits |= settings.WritingStyleData.GetProtectionType() == ProtectionType.ReadOnly ? 1 : 0;
        bits |= settings.WritingStyleData.GetStyleLock() ? 2 : 0;
        bits |= settings.WritingStyleData.GetAutoFormatOverride() ? 4 : 0;
        bits |= settings.UseAutoSpaceForAsian ? 8 : 0;
        bits |= settings.SuppressSpaceBeforeAfter ? 16 : 0;
        // Bit 5 is written only when the style lock itself is also on.
        bits |= settings.WritingStyleData.GetStyleLock() && settings.WritingStyleData.GetStyleLockEnforced() ? 32 : 0;
        bits |= settings.IgnoreMixedContent ? 128 : 0;
        bits |= settings.WidowControlDefault ? 256 : 0;
        bits |= settings.DisplayBackgroundShape ? 2048 : 0;
        bits |= settings.UseSubFontBySize ? 4096 : 0;
        writer.Write((uint)bits);
        bits = 0;
        bits |= settings.UseWord2002TableRules != false ? 1 : 0;
        bits |= settings.PrintFlagFive ? 2 : 0;
        bits |= settings.UseLegacyIndent ? 4 : 0;
        // Bit 3 marks enforcement for any type except NoProtection. The switch then encodes the
        // kind in bits 4–6: revisions 0, comments 1, form fields 2 and read-only 3. For
        // NoProtection bit 3 stays clear, so the reader ignores the kind (7 or 3) written there.
        bits |= settings.WritingStyleData.GetEnforcedProtectionType() != ProtectionType.NoProtection ? 8 : 0;
        switch (settings.WritingStyleData.GetEnforcedProtectionType())
        {
            case ProtectionType.AllowOnlyRevisions:
                break;
            case ProtectionType.AllowOnlyComments:
                bits |= 16;
                break;
            case ProtectionType.AllowOnlyFormFields:
                bits |= 32;
                break;
            case ProtectionType.ReadOnly:
                bits |= 48;
                break;
            case ProtectionType.NoProtection:
                bits |= settings.WritingStyleData.GetStyleLockEnforced() ? 112 : 48;
                break;
            default:
                // Any ProtectionType value outside the five cases stops the write partway through
                // the block.
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076342451));
        }

        bits |= doc.ViewOptions.DisplayBackgroundShape ? 128 : 0;
        writer.Write((ushort)bits);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write(0u);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write(0u);
        writer.Write(0u);
        // Bits 0, 1 and 10 are inverted as in the reader, and bit 9 repeats the
        // UseWord2002TableRules value already written in the 616-byte section.
        bits = 0;
        bits |= !settings.HideGrammaticalErrors ? 1 : 0;
        bits |= !settings.HideSpellingErrors ? 2 : 0;
        bits |= WordEnumMappings.MapListKindToInt(settings.ListKind) << 5;
        bits |= settings.UseWord2002TableRules ? 512 : 0;
        bits |= !settings.UseLegacyBorders ? 1024 : 0;
        writer.Write((uint)bits);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0u);
        WriteMathProperties(writer, doc);
        // The byte count of the block, measured through BaseStream.Position, which the stream must
        // support.
        return (int)writer.BaseStream.Position - startPosition;
    }

    /// <summary>
    /// Packs the math options into the same bit layout that ReadMathProperties decodes. It then
    /// writes the argument separator's font index and seven 32-bit values, two fixed at 120 and two
    /// at 0.
    /// </summary>
    private static void WriteMathProperties(BinaryWriter writer, Document doc)
    {
        MathFormatOptions mathOptions = doc.GetSettingsState().TableOptions;
        int bits = 0;
        bits |= (int)mathOptions.GetScriptType();
        int fractionType = (int)mathOptions.GetFractionType();
        bits |= fractionType << 2;
        int justification = (int)mathOptions.GetJustification();
        bits |= justification << 4;
        bits |= mathOptions.GetIsHidden() ? 256 : 0;
        int limitLocation = (int)mathOptions.GetLimitLocation();
        bits |= limitLocation << 9;
        int limitType = (int)mathOptions.GetLimitType();
        bits |= limitType << 10;
        bits |= mathOptions.GetIsStretched() ? 2048 : 0;
        bits |= mathOptions.GetShowPlaceholder() ? 4096 : 0;
        writer.Write(bits);
        // The separator is stored as an index into the document's font list, cast to 16 bits; the
        // reader reads it back as a signed 16-bit value.
        writer.Write((ushort)doc.FontInfos.GetFontIndex(mathOptions.GetArgumentSeparator()));
        writer.Write(mathOptions.GetColumnSpacing());
        writer.Write(mathOptions.GetColumnGap());
        writer.Write(120);
        writer.Write(120);
        writer.Write(0);
        writer.Write(0);
        writer.Write(mathOptions.GetMaxWidth());
    }

    /// <summary>
    /// Builds the 32-bit compatibility word bit by bit, as the counterpart of
    /// ReadCompatibilityFlags, with bits 12–15 and bit 20 set when their option is false. Example:
    /// with every option false the result is 4096 | 8192 | 16384 | 32768 | 1048576 = 1110016.
    /// </summary>
    private static int GetCompatibilityFlags(CompatibilityOptions options)
    {
        return 0
               | (options.NoTabHangInd != false ? 1 : 0)
               | (options.NoSpaceRaiseLower != false ? 2 : 0)
               | (options.SuppressSpBfAfterPgBrk != false ? 4 : 0)
               | (options.WrapTrailSpaces != false ? 8 : 0)
               | (options.PrintColBlack != false ? 16 : 0)
               | (options.NoColumnBalance != false ? 32 : 0)
               | (options.ConvMailMergeEsc != false ? 64 : 0)
               | (options.SuppressTopSpacing != false ? 128 : 0)
               | (options.UseSingleBorderforContiguousCells != false ? 256 : 0)
               | (options.TransparentMetafiles != false ? 512 : 0)
               | (options.ShowBreaksInFrames != false ? 1024 : 0)
               | (options.SwapBordersFacingPgs != false ? 2048 : 0)
               | (!options.DoNotLeaveBackslashAlone ? 4096 : 0)
               | (!options.DoNotExpandShiftReturn ? 8192 : 0)
               | (!options.UlTrailSpace ? 16384 : 0)
               | (!options.BalanceSingleByteDoubleByteWidth ? 32768 : 0)
               | (options.SuppressSpacingAtTopOfPage != false ? 65536 : 0)
               | (options.SpacingInWholePoints != false ? 131072 : 0)
               | (options.PrintBodyTextBeforeHeader != false ? 262144 : 0)
               | (options.NoLeading != false ? 524288 : 0)
               | (!options.SpaceForUL ? 1048576 : 0)
               | (options.MWSmallCaps != false ? 2097152 : 0)
               | (options.SuppressTopSpacingWP != false ? 4194304 : 0)
               | (options.TruncateFontHeightsLikeWP6 != false ? 8388608 : 0)
               | (options.SubFontBySize != false ? 16777216 : 0)
               | (options.LineWrapLikeWord6 != false ? 33554432 : 0)
               | (options.DoNotSuppressParagraphBorders != false ? 67108864 : 0)
               | (options.NoExtraLineSpacing != false ? 134217728 : 0)
               | (options.SuppressBottomSpacing != false ? 268435456 : 0)
               | (options.WPSpaceWidth != false ? 536870912 : 0)
               | (options.WPJustification != false ? 1073741824 : 0)
               | (options.UsePrinterMetrics != false ? int.MinValue : 0);
    }

    /// <summary>
    /// Picks a set of compatibility defaults by the version value, testing the thresholds from
    /// highest to lowest so the first match wins: 274 and up, 268, 257, 217, then anything lower.
    /// Example: 270 fails 274 and takes the Word2003 defaults. UICompat97To2003 is set true
    /// whichever branch ran.
    /// </summary>
    private static void InitCompatibilityOptions(DocumentSettingsState settings, CompatSettings version)
    {
        if ((int)version >= 274)
        {
            settings.CompatibilityOptions = CompatibilityOptions.CreateWord2007Defaults();
        }
        else if ((int)version >= 268)
        {
            settings.CompatibilityOptions = CompatibilityOptions.CreateWord2003Defaults();
        }
        else if ((int)version >= 257)
        {
            settings.CompatibilityOptions = CompatibilityOptions.CreateWord2002Defaults();
        }
        else if ((int)version >= 217)
        {
            settings.CompatibilityOptions = CompatibilityOptions.CreateWord97Defaults();
        }
        else
        {
            settings.CompatibilityOptions = CompatibilityOptions.CreateLegacyDefaults();
        }

        settings.CompatibilityOptions.UICompat97To2003 = true;
    }

    private static void NoteFlag(string name, int bits, int mask)
    {
    }
}
