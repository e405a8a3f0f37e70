using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Layout;
using ZenbeMex.Math;
using ZenbeMex.Settings;
using ZenbeMex.Shared;
using ZenbeMex.Tables;

/// <summary>
/// Static writer for the document settings part. WriteDocumentSettings is the only entry point;
/// every other method here is private and is reached from it, directly or through another helper.
/// </summary>
internal static class SettingsXmlWriter
{
    /// <summary>
    /// The writer is obtained and handed to the context first, then each setting is written in one
    /// fixed sequence, and the writer is closed at the end. The order of the calls below is the
    /// order of the output, so moving a line moves its element. Many values are skipped or written
    /// in a different form depending on the compatibility mode and on flags from the context.
    /// </summary>
    internal static void WriteDocumentSettings(ChartContext3 context)
    {
        XmlWriter writer;
        DocumentSettingsState settings;
        int styleIndex;
        CompatMode mode;
        ViewOptions viewOptions;
        // The document and its settings are read once here and reused. WriteFontEmbedding reads
        // them again from the context on its own.
        DocumentBase document = context.afcb();
        settings = document.fcyf();
        viewOptions = settings.bydr;
        mode = context.afca();
        HyphenationOptions hyphenation;
        // isIso is true for every mode except 0. Other checks compare the mode to Strict with "<",
        // so they rely on the ordering of the enum values, not only on equality.
        bool isIso = mode != 0;
        // The writer is created from two table strings and a value taken from context.clno(). It
        // is then passed back to the context on the next line. WriteFontEmbedding gets its writer
        // from context.clni() rather than from a parameter, so this hand-over comes before that
        // call.
        writer = context.clmr(StringTable2.Lookup(-2076411001), StringTable2.Lookup(-2076410956), context.clno().aigf());
        context.clmr(writer);
        writer.WriteHeaderBlock();
        writer.cmva(StringTable2.Lookup(-2076411366), settings.UseLegacyPunctuation);
        writer.cmva(StringTable2.Lookup(-2076411385), settings.UseLegacyNumbering);
        WriteWriteProtection(settings.bybr, writer);
        writer.cmuy(StringTable2.Lookup(-2076411359), SettingsValueMaps.FormatViewType(viewOptions.ViewType));
        WriteZoom(viewOptions, writer, mode);
        writer.cmva(StringTable2.Lookup(-2076411300), settings.byak);
        writer.cmva(StringTable2.Lookup(-2076411278), settings.UseLegacyIndent);
        writer.cmva(StringTable2.Lookup(-2076411240), viewOptions.DoNotDisplayPageBoundaries);
        writer.cmva(StringTable2.Lookup(-2076411203), viewOptions.DisplayBackgroundShape);
        writer.cmva(StringTable2.Lookup(-2076411170), settings.byal);
        writer.cmva(StringTable2.Lookup(-2076411138), settings.byam);
        writer.cmva(StringTable2.Lookup(-2076410608), settings.byan);
        WriteFontEmbedding(context);
        writer.cmva(StringTable2.Lookup(-2076410567), settings.byar);
        // This boolean and the book-fold and two-pages-per-sheet booleans further down are all
        // equality tests on the same MultiplePagesType value. At most one of them can be true in a
        // single call.
        writer.cmva(StringTable2.Lookup(-2076410589), settings.MultiplePagesType == MultiplePagesType.MirrorMargins);
        writer.cmva(StringTable2.Lookup(-2076410539), settings.byas);
        writer.cmva(StringTable2.Lookup(-2076410512), settings.byat);
        writer.cmva(StringTable2.Lookup(-2076410475), settings.ForceRtlUserDefined);
        writer.cmva(StringTable2.Lookup(-2076410454), settings.MultiplePagesEnabled);
        WriteProofSettings(settings, writer);
        writer.cmva(StringTable2.Lookup(-2076410402), viewOptions.FormsDesign);
        // The element is written only when the table-style name passes StringHelper.IsValid.
        // context.clno().aihh() is passed as the fallback used to resolve the name.
        WriteStyleReference(writer, StringTable2.Lookup(-2076410430), settings.DefaultTableStyle, context.clno().aihh());
        writer.cmva(StringTable2.Lookup(-2076410391), settings.byba);
        // The whole block is skipped when the flags equal 20516. Below Strict, the flags are
        // written as one number. In any non-zero mode, they are written as separate booleans.
        // These two conditions are independent, so a non-zero mode below Strict writes both forms.
        if (20516 != settings.bybd.GetFlags())
        {
            writer.efsg(StringTable2.Lookup(-2076410850));
            if (mode < CompatMode.Strict)
                writer.efsh(StringTable2.Lookup(-2076420148), NumberFormatter3.dxhg(settings.bybd.GetFlags()));
            if (isIso)
                WriteFlagAttributes(writer, settings.bybd);
            writer.efsg();
        }
        // The list kind is written only when it is not Default. Mode 0 writes its integer mapping
        // as a number, and every other mode writes the string from FormatStyleValue.
        if (ListKind2.Default != settings.bybe)
            writer.cmuy(StringTable2.Lookup(-2076410824), !isIso ? NumberFormatter3.dxhg(WordEnumMappings.MapListKindToInt(settings.bybe)) : SettingsValueMaps.FormatStyleValue(settings.bybe));
        writer.cmuy(StringTable2.Lookup(-2076410844), SettingsValueMaps.FormatGlq(settings.bybi));
        // A new FontTableWriter is created on every call and works through the context, not
        // through the local writer.
        FontTableWriter fontWriter = new FontTableWriter();
        fontWriter.fatx(settings.MailMergeOptions, context);
        // This group is written only when at least one of the five print flags is false. If all
        // five are true, the element is left out entirely.
        if (NeedsRevisionView(settings))
        {
            writer.efsg(StringTable2.Lookup(-2076410801));
            writer.WriteBoolValue(StringTable2.Lookup(-2076401053), settings.PrintFlagTwo);
            writer.WriteBoolValue(StringTable2.Lookup(-2076410766), settings.bybo);
            writer.WriteBoolValue(StringTable2.Lookup(-2076410777), settings.PrintFlagFive);
            writer.WriteBoolValue(StringTable2.Lookup(-2076410744), settings.PrintFlagThree);
            writer.WriteBoolValue(StringTable2.Lookup(-2076410695), settings.bybl);
            writer.efsg();
        }
        writer.cmva(StringTable2.Lookup(-2076410710), settings.MirrorMargins);
        // The spelling flag is written as true unless context.clnn().fhyv() returns true. Only in
        // that case does the document's own HideSpellingErrors value reach the output.
        bool hideSpelling = true;
        if (context.clnn().fhyv())
            hideSpelling = settings.HideSpellingErrors;
        writer.cmva(StringTable2.Lookup(-2076410669), hideSpelling);
        writer.cmva(StringTable2.Lookup(-2076410629), settings.HideGrammaticalErrors);
        WriteDocumentProtection(settings.WritingStyleData, writer);
        writer.cmva(StringTable2.Lookup(-2076410650), settings.WritingStyleData.csfs());
        writer.cmva(StringTable2.Lookup(-2076410109), settings.DisplayBackgroundShape);
        writer.cmva(StringTable2.Lookup(-2076410060), settings.UseSubFontBySize);
        writer.cmuy(StringTable2.Lookup(-2076410019), settings.bybs);
        // styleIndex is reused for two style references. The first is written only when the index
        // is non-zero and the style lookup with false finds a style. The style's name is produced
        // by context.afcb(styleIndex).
        styleIndex = settings.CharacterSpacingControl;
        if (styleIndex != 0 && document.Styles.fipv(styleIndex, false) != null)
            writer.cmuy(StringTable2.Lookup(-2076410042), context.afcb(styleIndex));
        // The same pattern as above, except that the value that skips the write is 12287 instead
        // of 0.
        styleIndex = settings.byby;
        if (styleIndex != 12287 && document.Styles.fipv(styleIndex, false) != null)
            writer.cmuy(StringTable2.Lookup(-2076410004), context.afcb(styleIndex));
        writer.cmva(StringTable2.Lookup(-2076409974), settings.byea);
        writer.cmva(StringTable2.Lookup(-2076409923), settings.UseLegacyEndnotes);
        hyphenation = settings.bybt;
        writer.cmva(StringTable2.Lookup(-2076409952), hyphenation.AutoHyphenation);
        writer.cmuz(StringTable2.Lookup(-2076409912), hyphenation.ConsecutiveHyphenLimit);
        writer.cmuy(StringTable2.Lookup(-2076409879), hyphenation.HyphenationZone, 360);
        // The value is negated, so the element carries true when caps are not hyphenated.
        writer.cmva(StringTable2.Lookup(-2076410351), !hyphenation.HyphenateCaps);
        writer.cmva(StringTable2.Lookup(-2076410335), settings.SplitPageBreakAndParagraphMark);
        // Both book-fold booleans are always written, as true or false. The sheet count below
        // depends on them: it is written only if one of them is true.
        bool bookFold = settings.MultiplePagesType == MultiplePagesType.BookFoldPrinting;
        bool bookFoldReverse = settings.MultiplePagesType == MultiplePagesType.BookFoldPrintingReverse;
        writer.cmva(StringTable2.Lookup(-2076410289), bookFoldReverse);
        writer.cmva(StringTable2.Lookup(-2076410261), bookFold);
        if (bookFold | bookFoldReverse)
            writer.cmuy(StringTable2.Lookup(-2076410222), settings.byca);
        writer.cmuy(StringTable2.Lookup(-2076410189), settings.DefaultLeftIndent, 180);
        writer.cmuy(StringTable2.Lookup(-2076410154), settings.bycc, 180);
        writer.cmuy(StringTable2.Lookup(-2076410133), settings.bycd, 1);
        writer.cmuy(StringTable2.Lookup(-2076413695), settings.byce, 1);
        // The element holds the negation of AutoHyphenate. The two width values inside the if are
        // written only when AutoHyphenate is false. With AutoHyphenate true, neither width
        // appears.
        writer.cmva(StringTable2.Lookup(-2076413607), !settings.AutoHyphenate);
        if (!settings.AutoHyphenate)
        {
            writer.cmuy(StringTable2.Lookup(-2076413579), settings.PageWidthTwips, 1800);
            writer.cmuy(StringTable2.Lookup(-2076413559), settings.bych, 1440);
        }
        writer.cmva(StringTable2.Lookup(-2076413521), settings.byci);
        writer.cmva(StringTable2.Lookup(-2076413484), !settings.UseWordPerfectStyles);
        writer.cmuy(StringTable2.Lookup(-2076413449), SettingsValueMaps.FormatJustification(settings.byck));
        writer.cmva(StringTable2.Lookup(-2076413929), settings.MultiplePagesType == MultiplePagesType.TwoPagesPerSheet);
        writer.cmva(StringTable2.Lookup(-2076413895), settings.bycl);
        // A StyleSheetData value of 0 passes a fixed table string. Any other value passes its
        // primary name from IdentifierLookup.
        DocumentPropertiesExporter.WriteAttributeProperties(settings, writer, (int)settings.StyleSheetData == 0 ? StringTable2.Lookup(-2076897277) : IdentifierLookup.GetPrimaryName((int)settings.StyleSheetData));
        writer.cmva(StringTable2.Lookup(-2076413863), settings.PrintReverseOrder);
        writer.cmva(StringTable2.Lookup(-2076410306), settings.bybu);
        writer.cmva(StringTable2.Lookup(-2076413883), !settings.byda);
        writer.cmva(StringTable2.Lookup(-2076413798), settings.UseAutoSpaceForHan);
        writer.cmva(StringTable2.Lookup(-2076413821), settings.byde);
        writer.cmva(StringTable2.Lookup(-2076413784), settings.WidowControlDefault);
        writer.cmva(StringTable2.Lookup(-2076413746), settings.SuppressBlankLines);
        writer.cmva(StringTable2.Lookup(-2076413715), settings.UseAutoSpaceForAsian);
        writer.cmva(StringTable2.Lookup(-2076413163), settings.SuppressSpaceBeforeAfter);
        WriteStyleReference(writer, StringTable2.Lookup(-2076413133), settings.DefaultLanguageName, context.clno().aihx());
        writer.cmva(StringTable2.Lookup(-2076413093), settings.bydd);
        writer.cmva(StringTable2.Lookup(-2076413105), settings.PrintColorsAsBlack);
        // The shape options are cast to PropertyMap and written through the context, not through
        // the local writer.
        context.afcb((PropertyMap)settings.ShapeOptions, true);
        WriteCompatibilityOptions(settings.CompatibilityOptions, writer, mode);
        // The package writer is called only when the context's fidv flag is set, and it is always
        // called with SaveFormat.Docx.
        if (context.clnn().fidv())
            PackageWriter.akgc(settings, writer, SaveFormat.Docx);
        WriteVariables(document.fcyg(), writer);
        // The math element is omitted completely when the table options report only default
        // settings.
        if (settings.TableOptions.HasNonDefaultSettings())
            WriteMathProperties(settings.TableOptions, writer);
        // This value is written only in mode 0; the ISO modes never emit it.
        if (mode == 0)
            writer.cmva(StringTable2.Lookup(-2076413075), settings.CompatibilityOptions.UICompat97To2003);
        WriteProofingState(settings.byds, writer);
        if (context.clnn().fhyt())
            WriteDefaultEntries(writer);
        if (context.clnn().fhyu())
            writer.cmva(StringTable2.Lookup(-2076413036), settings.UseLegacyLineBreaks);
        writer.cmva(StringTable2.Lookup(-2076413015), settings.UseLegacyBorders);
        // StyleWriter.dkwx runs twice, first with false and then with true, and only below Strict.
        if (mode < CompatMode.Strict)
        {
            StyleWriter.dkwx(writer, context.aawv(), false);
            StyleWriter.dkwx(writer, context.aawv(), true);
        }
        // This block is written only in the ISO modes. byef is skipped when it is zero or
        // negative, and byeg also requires the context's fidx flag.
        if (isIso)
        {
            writer.cmva(StringTable2.Lookup(-2076412977), settings.byee);
            // The writer overload used here takes an element name, an attribute name and the
            // value.
            if (settings.byef > 0)
                writer.cmuy(StringTable2.Lookup(-2076412947), StringTable2.Lookup(-2076341496), settings.byef);
            if (context.clnn().fidx())
                writer.cmuy(StringTable2.Lookup(-2076413429), StringTable2.Lookup(-2076341496), settings.byeg);
            writer.cmva(StringTable2.Lookup(-2076413381), settings.byec);
            writer.cmuy(StringTable2.Lookup(-2076413349), StringTable2.Lookup(-2076424397), settings.byed);
        }
        // efsf and clmu run only after every setting above has been written.
        writer.efsf();
        context.clmu();
    }

    /// <summary>
    /// Writes nothing unless the value passes StringHelper.IsValid. Otherwise, the value is
    /// resolved against the fallback through the document's enho().cbxt with true, and the resolved
    /// string becomes the single attribute of the element.
    /// </summary>
    private static void WriteStyleReference(XmlWriter writer, string elementName, string value, string fallback)
    {
        if (StringHelper.IsValid(value))
        {
            string resolved = writer.GetDocument().enho().cbxt(fallback, value, true);
            writer.efsg(elementName);
            writer.efsh(StringTable2.Lookup(-2076318540), resolved);
            writer.efsg();
        }
    }

    /// <summary>
    /// Writes fifteen separate booleans, one per flag test. They follow the fixed order of the
    /// calls, not bit order, so the output order changes only if these lines are reordered.
    /// </summary>
    private static void WriteFlagAttributes(XmlWriter writer, FlagSet flags)
    {
        writer.WriteBoolValue(StringTable2.Lookup(-2076413365), flags.HasFlag1());
        writer.WriteBoolValue(StringTable2.Lookup(-2076413319), flags.HasFlag32768());
        writer.WriteBoolValue(StringTable2.Lookup(-2076413339), flags.HasFlag4096());
        writer.WriteBoolValue(StringTable2.Lookup(-2076413299), flags.HasFlag2());
        writer.WriteBoolValue(StringTable2.Lookup(-2076413264), flags.HasFlag1024());
        writer.WriteBoolValue(StringTable2.Lookup(-2076413228), flags.HasFlag512());
        writer.WriteBoolValue(StringTable2.Lookup(-2076413201), flags.HasFlag256());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412664), flags.HasFlag2048());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412625), flags.HasFlag32());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412591), flags.HasFlag4());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412604), flags.HasFlag64());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412564), flags.HasFlag8());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412528), flags.HasFlag128());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412540), flags.HasFlag8192());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412510), flags.HasFlag16384());
    }

    /// <summary>
    /// Returns true as soon as any of the five flags is false. For example, with all flags true
    /// except bybo, it returns true and the print group is written.
    /// </summary>
    private static bool NeedsRevisionView(DocumentSettingsState settings)
    {
        return !settings.PrintFlagTwo || !settings.bybo || !settings.PrintFlagFive || !settings.PrintFlagThree || !settings.bybl;
    }

    /// <summary>
    /// The element appears only when the document is read-only recommended or write protected.
    /// WriteTrueFlag receives the read-only flag, and then the password hash values follow inside
    /// the same element.
    /// </summary>
    private static void WriteWriteProtection(WriteProtection protection, XmlWriter writer)
    {
        if (protection.ReadOnlyRecommended || protection.IsWriteProtected)
        {
            writer.efsg(StringTable2.Lookup(-2076412460));
            writer.WriteTrueFlag(StringTable2.Lookup(-2076412420), protection.ReadOnlyRecommended);
            protection.fijs();
            WritePasswordHash(protection.fijr(), writer);
            writer.efsg();
        }
    }

    /// <summary>
    /// Writes twelve name/value pairs taken only from the string table. It reads no document data,
    /// so its output is the same on every call.
    /// </summary>
    private static void WriteDefaultEntries(XmlWriter writer)
    {
        writer.efsg(StringTable2.Lookup(-2076412448));
        writer.cmvb(StringTable2.Lookup(-2076412913), StringTable2.Lookup(-2076793888));
        writer.cmvb(StringTable2.Lookup(-2076412869), StringTable2.Lookup(-2076794273));
        writer.cmvb(StringTable2.Lookup(-2076412880), StringTable2.Lookup(-2076794349));
        writer.cmvb(StringTable2.Lookup(-2076412884), StringTable2.Lookup(-2076794293));
        writer.cmvb(StringTable2.Lookup(-2076412839), StringTable2.Lookup(-2076799568));
        writer.cmvb(StringTable2.Lookup(-2076412855), StringTable2.Lookup(-2076799582));
        writer.cmvb(StringTable2.Lookup(-2076412807), StringTable2.Lookup(-2076799524));
        writer.cmvb(StringTable2.Lookup(-2076412823), StringTable2.Lookup(-2076799538));
        writer.cmvb(StringTable2.Lookup(-2076412775), StringTable2.Lookup(-2076799496));
        writer.cmvb(StringTable2.Lookup(-2076412791), StringTable2.Lookup(-2076799510));
        writer.cmvb(StringTable2.Lookup(-2076420680), StringTable2.Lookup(-2076793872));
        writer.cmvb(StringTable2.Lookup(-2076412743), StringTable2.Lookup(-2076793952));
        writer.efsg();
    }

    /// <summary>
    /// The zoom type attribute is left out when the type is 0. The percent is always written. In
    /// Strict mode only, a table string is appended to the formatted number.
    /// </summary>
    private static void WriteZoom(ViewOptions viewOptions, ElementWriter3 writer, CompatMode mode)
    {
        writer.efsg(StringTable2.Lookup(-2076412761));
        // The type is 0 here means "write no type attribute", not a value that gets mapped.
        if (0 != viewOptions.ZoomType)
            writer.cmvb(StringTable2.Lookup(-2076420148), SettingsValueMaps.FormatZoomType(viewOptions.ZoomType));
        string percent = NumberFormatter3.dxgm(viewOptions.ZoomPercent);
        if (mode == CompatMode.Strict)
            percent += StringTable2.Lookup(-2076896335);
        writer.cmvb(StringTable2.Lookup(-2076412718), percent);
        writer.efsg();
    }

    /// <summary>
    /// Writes one element carrying two attributes: the tab-stop flag and byay, each formatted
    /// through FormatFlag.
    /// </summary>
    private static void WriteProofSettings(DocumentSettingsState settings, ElementWriter3 writer)
    {
        writer.cmuy(StringTable2.Lookup(-2076412734), StringTable2.Lookup(-2076412681), SettingsValueMaps.FormatFlag(settings.TabStops), StringTable2.Lookup(-2076412698), SettingsValueMaps.FormatFlag(settings.byay));
    }

    /// <summary>
    /// The element is skipped only when there is no protection type and csfq is false. If csfq is
    /// true with NoProtection, the element is still written, but without the type attribute.
    /// </summary>
    private static void WriteDocumentProtection(ProtectionSettings protection, XmlWriter writer)
    {
        if (protection.csfn() == ProtectionType.NoProtection && !protection.csfq())
            return;
        writer.efsg(StringTable2.Lookup(-2076412138));
        // The type attribute is written only for a real protection type, even though the element
        // itself may exist for the csfq flag alone.
        if (protection.csfn() != ProtectionType.NoProtection)
            writer.cmvb(StringTable2.Lookup(-2076412109), SettingsValueMaps.FormatProtectionType(protection.csfn()));
        writer.WriteTrueFlag(StringTable2.Lookup(-2076410766), protection.csfq());
        writer.WriteBoolValue(StringTable2.Lookup(-2076412114), protection.csfo());
        protection.csfl();
        WritePasswordHash(protection.csfu(), writer);
        writer.efsg();
    }

    /// <summary>
    /// Nothing is written when ajue() returns true. Otherwise, the same hash data is written in one
    /// of two layouts, chosen by whether the writer reports Strict.
    /// </summary>
    private static void WritePasswordHash(HyphenationOptions2 hash, XmlWriter writer)
    {
        if (hash.ajue())
            return;
        // The mode is read from the writer itself here, not passed in, so the writer must already
        // carry the right level.
        bool isStrict = writer.GetLevel() == CompatMode.Strict;
        if (isStrict)
        {
            writer.cmvb(StringTable2.Lookup(-2076412078), HyphenationOptions2.ajud(hash.ajtz));
        }
        else
        {
            // ajtz is compared with two table strings converted through ajud. A match with either
            // one selects the first provider string; anything else selects the second.
            string providerType = hash.ajtz == HyphenationOptions2.ajud(StringTable2.Lookup(-2076412092)) || hash.ajtz == HyphenationOptions2.ajud(StringTable2.Lookup(-2076412042)) ? StringTable2.Lookup(-2076412014) : StringTable2.Lookup(-2076412064);
            writer.cmvb(StringTable2.Lookup(-2076412019), providerType);
            writer.cmvb(StringTable2.Lookup(-2076411989), StringTable2.Lookup(-2076393961));
            writer.cmvb(StringTable2.Lookup(-2076411945), StringTable2.Lookup(-2076411908));
            writer.cmva(StringTable2.Lookup(-2076411922), hash.ajtz);
        }
        // The last three values are written in both layouts; only their attribute names switch
        // with isStrict.
        writer.cmva(isStrict ? StringTable2.Lookup(-2076412355) : StringTable2.Lookup(-2076412396), hash.ajua);
        writer.cmuz(isStrict ? StringTable2.Lookup(-2076412322) : StringTable2.Lookup(-2076412381), hash.ajtx);
        writer.cmuz(isStrict ? StringTable2.Lookup(-2076412289) : StringTable2.Lookup(-2076412340), hash.ajty);
    }

    /// <summary>
    /// Strict mode writes only seven of the options. Every other mode writes the full list. Options
    /// that appear in both branches use the same table entry, so their names match. Both paths then
    /// add the compat settings inside the same element.
    /// </summary>
    private static void WriteCompatibilityOptions(CompatibilityOptions options, ElementWriter3 writer, CompatMode mode)
    {
        writer.efsg(StringTable2.Lookup(-2076412307));
        // Only this branch runs in Strict mode. The options missing from it are never written
        // there, whatever their values.
        if (mode == CompatMode.Strict)
        {
            writer.cmva(StringTable2.Lookup(-2076412258), options.SpaceForUL);
            writer.cmva(StringTable2.Lookup(-2076412285), options.BalanceSingleByteDoubleByteWidth);
            writer.cmva(StringTable2.Lookup(-2076412198), options.DoNotLeaveBackslashAlone);
            writer.cmva(StringTable2.Lookup(-2076412167), options.UlTrailSpace);
            writer.cmva(StringTable2.Lookup(-2076412180), options.DoNotExpandShiftReturn);
            writer.cmva(StringTable2.Lookup(-2076415731), options.AdjustLineHeightInTable);
            writer.cmva(StringTable2.Lookup(-2076415699), options.ApplyBreakingRules);
        }
        else
        {
            writer.cmva(StringTable2.Lookup(-2076415670), options.UseSingleBorderforContiguousCells);
            writer.cmva(StringTable2.Lookup(-2076415648), options.WPJustification);
            writer.cmva(StringTable2.Lookup(-2076415608), options.NoTabHangInd);
            writer.cmva(StringTable2.Lookup(-2076415565), options.NoLeading);
            writer.cmva(StringTable2.Lookup(-2076412258), options.SpaceForUL);
            writer.cmva(StringTable2.Lookup(-2076415583), options.NoColumnBalance);
            writer.cmva(StringTable2.Lookup(-2076412285), options.BalanceSingleByteDoubleByteWidth);
            writer.cmva(StringTable2.Lookup(-2076415543), options.NoExtraLineSpacing);
            writer.cmva(StringTable2.Lookup(-2076412198), options.DoNotLeaveBackslashAlone);
            writer.cmva(StringTable2.Lookup(-2076412167), options.UlTrailSpace);
            writer.cmva(StringTable2.Lookup(-2076412180), options.DoNotExpandShiftReturn);
            writer.cmva(StringTable2.Lookup(-2076415498), options.SpacingInWholePoints);
            writer.cmva(StringTable2.Lookup(-2076415983), options.LineWrapLikeWord6);
            writer.cmva(StringTable2.Lookup(-2076415937), options.PrintBodyTextBeforeHeader);
            writer.cmva(StringTable2.Lookup(-2076415907), options.PrintColBlack);
            writer.cmva(StringTable2.Lookup(-2076415929), options.ShowBreaksInFrames);
            writer.cmva(StringTable2.Lookup(-2076415892), options.SubFontBySize);
            writer.cmva(StringTable2.Lookup(-2076415850), options.SuppressBottomSpacing);
            writer.cmva(StringTable2.Lookup(-2076415824), options.SuppressTopSpacing);
            writer.cmva(StringTable2.Lookup(-2076415779), options.SuppressSpacingAtTopOfPage);
            writer.cmva(StringTable2.Lookup(-2076415758), options.SuppressTopSpacingWP);
            writer.cmva(StringTable2.Lookup(-2076415203), options.SuppressSpBfAfterPgBrk);
            writer.cmva(StringTable2.Lookup(-2076415170), options.SwapBordersFacingPgs);
            writer.cmva(StringTable2.Lookup(-2076415137), options.ConvMailMergeEsc);
            writer.cmva(StringTable2.Lookup(-2076415162), options.TruncateFontHeightsLikeWP6);
            writer.cmva(StringTable2.Lookup(-2076415077), options.MWSmallCaps);
            writer.cmva(StringTable2.Lookup(-2076415089), options.UsePrinterMetrics);
            writer.cmva(StringTable2.Lookup(-2076415051), options.DoNotSuppressParagraphBorders);
            writer.cmva(StringTable2.Lookup(-2076415025), options.WrapTrailSpaces);
            writer.cmva(StringTable2.Lookup(-2076414985), options.FootnoteLayoutLikeWW8);
            writer.cmva(StringTable2.Lookup(-2076415471), options.ShapeLayoutLikeWW8);
            writer.cmva(StringTable2.Lookup(-2076415426), options.AlignTablesRowByRow);
            writer.cmva(StringTable2.Lookup(-2076415398), options.ForgetLastTabAlignment);
            writer.cmva(StringTable2.Lookup(-2076415731), options.AdjustLineHeightInTable);
            writer.cmva(StringTable2.Lookup(-2076415365), options.AutoSpaceLikeWord95);
            writer.cmva(StringTable2.Lookup(-2076415385), options.NoSpaceRaiseLower);
            writer.cmva(StringTable2.Lookup(-2076415347), options.DoNotUseHTMLParagraphAutoSpacing);
            writer.cmva(StringTable2.Lookup(-2076415324), options.LayoutRawTableWidth);
            writer.cmva(StringTable2.Lookup(-2076415296), options.LayoutTableRowsApart);
            writer.cmva(StringTable2.Lookup(-2076415261), options.UseWord97LineBreakRules);
            writer.cmva(StringTable2.Lookup(-2076414717), options.DoNotBreakWrappedTables);
            writer.cmva(StringTable2.Lookup(-2076414685), options.DoNotSnapToGridInCell);
            writer.cmva(StringTable2.Lookup(-2076414643), options.SelectFldWithFirstOrLastChar);
            writer.cmva(StringTable2.Lookup(-2076415699), options.ApplyBreakingRules);
            writer.cmva(StringTable2.Lookup(-2076414624), options.DoNotWrapTextWithPunct);
            writer.cmva(StringTable2.Lookup(-2076414591), options.DoNotUseEastAsianBreakRules);
            writer.cmva(StringTable2.Lookup(-2076414555), options.UseWord2002TableStyleRules);
            writer.cmva(StringTable2.Lookup(-2076414470), options.GrowAutofit);
            writer.cmva(StringTable2.Lookup(-2076414482), options.UseFELayout);
            writer.cmva(StringTable2.Lookup(-2076414958), options.UseNormalStyleForList);
            writer.cmva(StringTable2.Lookup(-2076414916), options.DoNotUseIndentAsNumberingTabStop);
            writer.cmva(StringTable2.Lookup(-2076414901), options.UseAltKinsokuLineBreakRules);
            writer.cmva(StringTable2.Lookup(-2076414865), options.AllowSpaceOfSameStyleInTable);
            writer.cmva(StringTable2.Lookup(-2076414846), options.DoNotSuppressIndentation);
            writer.cmva(StringTable2.Lookup(-2076414815), options.DoNotAutofitConstrainedTables);
            writer.cmva(StringTable2.Lookup(-2076414725), options.AutofitToFirstFixedWidthCell);
            writer.cmva(StringTable2.Lookup(-2076414178), options.UnderlineTabInNumList);
            writer.cmva(StringTable2.Lookup(-2076414152), options.DisplayHangulFixedWidth);
            writer.cmva(StringTable2.Lookup(-2076414120), options.SplitPgBreakAndParaMark);
            writer.cmva(StringTable2.Lookup(-2076414088), options.DoNotVertAlignCellWithSp);
            writer.cmva(StringTable2.Lookup(-2076414049), options.DoNotBreakConstrainedForcedTable);
            writer.cmva(StringTable2.Lookup(-2076414026), options.DoNotVertAlignInTxbx);
            writer.cmva(StringTable2.Lookup(-2076413999), options.UseAnsiKerningPairs);
            writer.cmva(StringTable2.Lookup(-2076413955), options.CachedColBalance);
            writer.cmva(StringTable2.Lookup(-2076413980), options.WPSpaceWidth);
        }
        // The compat settings are written before the element is closed, so they end up nested
        // inside it.
        WriteCompatSettings(options, mode, writer);
        writer.efsg();
    }

    /// <summary>
    /// Writes nothing in mode 0 or when the list is empty. Otherwise, each entry becomes its own
    /// element with three attributes from aiie, aiif and aiig, in list order.
    /// </summary>
    private static void WriteCompatSettings(CompatibilityOptions options, CompatMode mode, ElementWriter3 writer)
    {
        // figq() is called once for the test and again for the loop. The loop then reads the
        // list's count through diyh on each pass.
        if (0 != options.figq().diyh() && mode != 0)
        {
            CompatOptionList list = options.figq();
            for (int index = 0; index < list.diyh(); index++)
            {
                writer.efsg(StringTable2.Lookup(-2076414449));
                writer.cmvb(StringTable2.Lookup(-2076419453), list[index].aiie());
                writer.cmvb(StringTable2.Lookup(-2076414415), list[index].aiif());
                writer.cmvb(StringTable2.Lookup(-2076420148), list[index].aiig());
                writer.efsg();
            }
        }
    }

    /// <summary>
    /// An empty collection produces no element at all. Each variable produces one child whose two
    /// attributes are its key, unchanged, and its value.
    /// </summary>
    private static void WriteVariables(VariableCollection variables, ElementWriter3 writer)
    {
        if (variables.Count > 0)
        {
            writer.efsg(StringTable2.Lookup(-2076414419));
            foreach (KeyValuePair<string, string> variable in variables)
            {
                // string.Replace substitutes every occurrence of one table string with another. A
                // null value is not touched and is passed on as null.
                string value = variable.Value != null ? variable.Value.Replace(StringTable2.Lookup(-2076395707), StringTable2.Lookup(-2076395701)) : null;
                writer.cmuy(StringTable2.Lookup(-2076414371), StringTable2.Lookup(-2076419453), variable.Key, StringTable2.Lookup(-2076420148), value);
            }
            writer.efsg();
        }
    }

    /// <summary>
    /// Each of the three proofing states is converted to its primary name first. The names are then
    /// written in the order spelling, grammar, style, even though they are computed in the reverse
    /// order.
    /// </summary>
    private static void WriteProofingState(ProofingState state, ElementWriter3 writer)
    {
        string styleName = IdentifierLookup.GetPrimaryName((int)state.StyleProof);
        string grammarName = IdentifierLookup.GetPrimaryName((int)state.GrammarProof);
        string spellingName = IdentifierLookup.GetPrimaryName((int)state.SpellingProof);
        writer.cmuy(StringTable2.Lookup(-2076414386), StringTable2.Lookup(-2076420148), spellingName, StringTable2.Lookup(-2076414352), grammarName, StringTable2.Lookup(-2076414361), styleName);
    }

    /// <summary>
    /// Called only when the options report non-default settings. Several values are left out when
    /// they equal their skip value: 0 for script, fraction and limit location, CenterGroup for
    /// justification, and UnderOver for limit type.
    /// </summary>
    private static void WriteMathProperties(MathFormatOptions options, ElementWriter3 writer)
    {
        writer.efsg(StringTable2.Lookup(-2076414318));
        writer.cmuy(StringTable2.Lookup(-2076414333), options.GetArgumentSeparator());
        if (0 != options.GetScriptType())
            writer.cmuy(StringTable2.Lookup(-2076414286), SettingsValueMaps.FormatRct(options.GetScriptType()));
        if (0 != options.GetFractionType())
            writer.cmuy(StringTable2.Lookup(-2076414301), SettingsValueMaps.FormatUwd(options.GetFractionType()));
        writer.cmva(StringTable2.Lookup(-2076414255), options.GetIsHidden());
        // The placeholder value is written only when it is false. A true value produces no output
        // here.
        if (!options.GetShowPlaceholder())
            writer.arat(StringTable2.Lookup(-2076414265), options.GetShowPlaceholder());
        writer.cmuy(StringTable2.Lookup(-2076414217), options.GetColumnSpacing(), 0);
        writer.cmuy(StringTable2.Lookup(-2076414233), options.GetColumnGap(), 0);
        // CenterGroup is the justification that is never written. Every other justification goes
        // through FormatOfficeMathJustification.
        if (OfficeMathJustification.CenterGroup != options.GetJustification())
            writer.cmuy(StringTable2.Lookup(-2076417769), EnumStringConverter.FormatOfficeMathJustification(options.GetJustification()));
        writer.cmuy(StringTable2.Lookup(-2076417791), options.GetRightSpacing(), 0);
        writer.cmuy(StringTable2.Lookup(-2076417741), options.GetLeftSpacing(), 0);
        writer.cmuy(StringTable2.Lookup(-2076417748), options.GetLeftMargin(), 0);
        writer.cmuy(StringTable2.Lookup(-2076417700), options.GetRowSpacing(), 0);
        writer.cmuy(StringTable2.Lookup(-2076417716), options.GetMaxWidth(), 1440);
        writer.cmva(StringTable2.Lookup(-2076417679), options.GetIsStretched());
        if (0 != options.GetLimitLocation())
            writer.cmuy(StringTable2.Lookup(-2076417689), EnumStringConverter.FormatNumeralForm(options.GetLimitLocation()));
        if (ScriptLayoutKind.UnderOver != options.GetLimitType())
            writer.cmuy(StringTable2.Lookup(-2076417648), EnumStringConverter.FormatNumeralForm(options.GetLimitType()));
        writer.efsg();
    }

    /// <summary>
    /// Reads the document, the settings and the writer from the context instead of taking them as
    /// parameters. It relies on the writer having been handed to the context at the start of
    /// WriteDocumentSettings.
    /// </summary>
    private static void WriteFontEmbedding(ChartContext3 context)
    {
        DocumentBase document = context.afcb();
        XmlWriter writer = context.clni();
        DocumentSettingsState settings = document.fcyf();
        writer.cmva(StringTable2.Lookup(-2076417664), settings.EmbedTrueTypeFonts);
        writer.cmva(StringTable2.Lookup(-2076417619), settings.byap);
        writer.cmva(StringTable2.Lookup(-2076417580), settings.SaveSubsetFonts);
    }
}

/// <summary>
/// Holds a non-null BinaryValue2. View creation, hashing and equality are all forwarded to that
/// value. The static From methods convert several input kinds into wrappers, mostly through the
/// single WrapperFactory instance.
/// </summary>
internal sealed class ObjectSetWrapper : AsnObject
{
    /// <summary>
    /// This is never null, because the constructor throws on null and the field is readonly.
    /// </summary>
    private readonly BinaryValue2 inner;

    /// <summary>
    /// A null value throws ArgumentNullException before the field is set.
    /// </summary>
    public ObjectSetWrapper(BinaryValue2 value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077906812));
        inner = value;
    }

    /// <summary>
    /// Resolves the input in this order. Null returns null, and an existing wrapper is returned as
    /// is. An IArchiveHolder that is not an AsnObject returns its Archive() result when that result
    /// is a wrapper. A byte array is decoded by the factory. Every other input ends in
    /// ArgumentException.
    /// </summary>
    public static ObjectSetWrapper FromObject(object value)
    {
        if (value == null)
            return null;
        ObjectSetWrapper wrapper;
        if ((wrapper = value as ObjectSetWrapper) != null)
            return wrapper;
        IArchiveHolder holder;
        if ((holder = value as IArchiveHolder) != null)
        {
            // An archive holder that is itself an AsnObject skips this step and falls through to
            // the type error below.
            if (!(value is AsnObject))
            {
                ObjectSetWrapper archived;
                if ((archived = holder.Archive() as ObjectSetWrapper) != null)
                    return archived;
            }
        }
        else
        {
            // The byte-array path is checked only for inputs that are not IArchiveHolder.
            byte[] bytes;
            if ((bytes = value as byte[]) != null)
                try
                {
                    return (ObjectSetWrapper)ObjectSetWrapper.WrapperFactory.Instance.EnsureFromBytes(bytes);
                }
                catch (System.IO.IOException ex)
                {
                    // An IOException from decoding is rethrown as ArgumentException, with the
                    // original message appended to a table string.
                    throw new System.ArgumentException(StringTable2.Lookup(-2077906767) + ex.Message);
                }
        }
        // This is reached by unsupported types, by archive holders that are AsnObjects, and by
        // holders whose archive is not a wrapper. The message includes the formatted type name of
        // the value.
        throw new System.ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.akeo(value), StringTable2.Lookup(-2077906689));
    }

    public static ObjectSetWrapper FromSource(SourceStream source, bool strict)
    {
        return (ObjectSetWrapper)ObjectSetWrapper.WrapperFactory.Instance.EnsureFromSource(source, strict);
    }

    /// <summary>
    /// Unlike FromObject, a non-wrapper node returns null instead of throwing. Only a null node
    /// throws.
    /// </summary>
    public static ObjectSetWrapper FromNode(NodeBase2 node)
    {
        if (node == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077906700));
        ObjectSetWrapper wrapper;
        if ((wrapper = node as ObjectSetWrapper) != null)
            return wrapper;
        // A node of any other type is reported as null, so callers must check the result.
        return null;
    }

    public static ObjectSetWrapper ConvertFromSource(SourceStream source, bool strict)
    {
        return (ObjectSetWrapper)ObjectSetWrapper.WrapperFactory.Instance.ConvertFromSource(source, strict);
    }

    public BinaryValue2 Inner()
    {
        return inner;
    }

    /// <summary>
    /// The one-argument overload fills in tagClass 0 and kind 7. The parameterless CreateView uses
    /// the same pair, and 7 is also the value given to the WrapperFactory base constructor.
    /// </summary>
    internal override IFrameSink CreateView(int tag)
    {
        return inner.CreateView(tag, 0, 7);
    }

    internal override IFrameSink CreateView(int tag, int tagClass, int kind)
    {
        return inner.CreateView(tag, tagClass, kind);
    }

    internal override sealed OrderedItem CreateView()
    {
        return inner.CreateView(0, 7);
    }

    internal override sealed OrderedItem CreateView(int tagClass, int kind)
    {
        return inner.CreateView(tagClass, kind);
    }

    /// <summary>
    /// The hash is the bitwise complement of the inner value's aszd(). Two wrappers whose inner
    /// values hash alike still hash alike, but the result differs from the inner value's own hash.
    /// </summary>
    protected override int ComputeHash()
    {
        return ~inner.aszd();
    }

    /// <summary>
    /// Only another ObjectSetWrapper can be equal. The comparison itself is delegated to aszc on
    /// the two inner values.
    /// </summary>
    protected override bool IsEqualTo(AsnObject other)
    {
        ObjectSetWrapper wrapper;
        return (wrapper = other as ObjectSetWrapper) != null && inner.aszc(wrapper.inner);
    }

    /// <summary>
    /// The bytes are wrapped by BinaryValue2.WrapBytes without any check here. A null result from
    /// it would make the constructor throw.
    /// </summary>
    internal static ObjectSetWrapper FromBytes(byte[] bytes)
    {
        return new ObjectSetWrapper(BinaryValue2.WrapBytes(bytes));
    }

    /// <summary>
    /// The private constructor together with the static Instance field gives exactly one factory.
    /// It is registered with the wrapper type and 7.
    /// </summary>
    internal sealed class WrapperFactory : ValueConverter5
    {
        private WrapperFactory() : base(typeof(ObjectSetWrapper), 7)
        {
        }

        /// <summary>
        /// Every factory-based conversion above goes through this single shared instance.
        /// </summary>
        internal static readonly ValueConverter5 Instance = new ObjectSetWrapper.WrapperFactory();
    }
}

/// <summary>
/// A field result that stores one string and returns it unchanged from avqa. avqc always reports
/// Text.
/// </summary>
internal sealed class TextAnnotation : FieldResult
{
    private readonly string text;

    internal TextAnnotation(string text)
    {
        this.text = text;
    }

    internal static TextAnnotation Empty()
    {
        return new TextAnnotation(StringTable2.Lookup(-2076818811));
    }

    /// <summary>
    /// The value is upper-cased with the invariant culture before being placed into a table format
    /// string. A null value throws in ToUpperInvariant.
    /// </summary>
    internal static TextAnnotation FromUpper(string value)
    {
        return new TextAnnotation(string.Format(StringTable2.Lookup(-2076818775), value.ToUpperInvariant()));
    }

    internal override string avqa()
    {
        return text;
    }

    internal override ModeFlag2 avqc()
    {
        return ModeFlag2.Text;
    }
}

/// <summary>
/// Abstract and given only a protected constructor, so it cannot be created directly. Its only
/// member is a static key.
/// </summary>
internal abstract class SharedHolder
{
    protected SharedHolder()
    {
    }

    /// <summary>
    /// The key is computed once, during type initialization, by branching DateTypes.aibn with a
    /// table string.
    /// </summary>
    public static readonly ResourceKey2 Shared = DateTypes.aibn.Branch(StringTable2.Lookup(-2077908472));
}

/// <summary>
/// Visits a range of layout contexts and accumulates their runs. It keeps a sum of font size
/// multiplied by font-name length, the total font-name length, and a bit that is set when a run is
/// exactly bold.
/// </summary>
internal sealed class WeightedAccumulator : NodeVisitor
{
    private float weightedSum;
    private int styleFlags;
    private int length;

    /// <summary>
    /// The loop is inclusive of end. When start is greater than end, nothing is visited and every
    /// total stays at zero.
    /// </summary>
    internal WeightedAccumulator(LayoutContext8[] contexts, int start, int end)
    {
        // Each context's zjw() value accepts this visitor, and the runs it reaches feed
        // ApplyToNode.
        for (int index = start; index <= end; ++index)
            contexts[index].zjw().Accept(this);
    }

    /// <summary>
    /// Returns the font size averaged by font-name length. For example, a size-10 run whose name
    /// has 5 characters plus a size-20 run whose name has 7 characters gives (50 + 140) / 12 ≈
    /// 15.83. With a length of 0 it divides by 1, and the sum is then also 0, so the result is 0.
    /// </summary>
    internal float Average()
    {
        return weightedSum / (Length() == 0 ? 1 : Length());
    }

    internal int StyleFlags()
    {
        return styleFlags;
    }

    internal void SetStyleFlags(int value)
    {
        styleFlags = value;
    }

    internal int Length()
    {
        return length;
    }

    internal void SetLength(int value)
    {
        length = value;
    }

    /// <summary>
    /// Each run adds its size weighted by its font-name length to the sum, and adds that same
    /// length to the total. A run whose font name is empty therefore changes neither value.
    /// </summary>
    public override void ApplyToNode(RunFormatting run)
    {
        weightedSum += run.GetFontSize() * run.GetFontName().Length;
        // When the style is Bold, bit 1 is ORed in; otherwise the flags are ORed with themselves
        // and stay unchanged. Only a style exactly equal to Bold counts, so Bold combined with
        // Italic does not set the bit.
        SetStyleFlags(StyleFlags() | (run.GetFontStyle() == FontStyle.Bold ? 1 : StyleFlags()));
        // The length grows by the same amount used as the weight on the sum, which keeps Average a
        // true weighted mean.
        SetLength(Length() + run.GetFontName().Length);
    }
}
