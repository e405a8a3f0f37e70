/*
 * Turns document content (sections, runs, paragraphs, list labels, tables, rows, fields and the
 * page background) into style attributes on the current output element returned by
 * nodeVisitor.GetRoot(). Most Write methods build a fresh PropertyBag7 from the node and the
 * HtmlSaveOptions and pass it to ApplyAttributes, which resolves it through runStyleResolver and
 * attaches it only when the result is non-empty. Some writers first attach a class name through
 * WriteClassName, and only when cssWriter.crff() is true. The indentStack field is state shared
 * across calls: WriteParagraphAttributes pushes onto it and PopIndent removes the top entry, so
 * nested paragraph offsets depend on pushes and pops pairing up.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

internal sealed class HtmlExporter3
{
    private readonly Document document;

    private readonly HtmlSaveOptions saveOptions;

    /// <summary>
    /// Every class name and style set produced by this class is written to the element returned by
    /// this visitor's GetRoot().
    /// </summary>
    [xzi]
    private readonly INodeVisitor3 nodeVisitor;

    private readonly FontNameResolver fontNameResolver;

    private readonly ColorStack colorStack;

    private readonly ChartRenderer2 chartRenderer;

    /// <summary>
    /// The constructor always assigns this, so for instances built here ApplyAttributes takes the
    /// resolver branch.
    /// </summary>
    private readonly HtmlRunStyleResolver runStyleResolver;

    private readonly CssWriter cssWriter;

    /// <summary>
    /// One entry per enclosing paragraph level, holding that paragraph's adjusted start offset plus
    /// its spacing-before; WriteParagraphAttributes pushes and reads it, PopIndent drops the last
    /// entry.
    /// </summary>
    private readonly SampleData indentStack = new SampleData();

    /// <summary>
    /// runStyleResolver and fontNameResolver are created here from the cssWriter, saveOptions and
    /// document passed in; the other collaborators are kept as given.
    /// </summary>
    internal HtmlExporter3(Document document, CssWriter cssWriter, INodeVisitor3 nodeVisitor, HtmlSaveOptions saveOptions, ColorStack colorStack, ChartRenderer2 chartRenderer)
    {
        this.document = document;
        this.cssWriter = cssWriter;
        runStyleResolver = new HtmlRunStyleResolver(cssWriter, saveOptions);
        this.saveOptions = saveOptions;
        this.nodeVisitor = nodeVisitor;
        fontNameResolver = new FontNameResolver(document, saveOptions);
        this.colorStack = colorStack;
        this.chartRenderer = chartRenderer;
    }

    /// <summary>
    /// Adds a numbered section class when page setup or margins are exported, then writes
    /// orientation and, if requested, section-start attributes.
    /// </summary>
    internal void WriteSection(Section section)
    {
        if (saveOptions.ExportPageSetup || saveOptions.ExportPageMargins)
        {
            Node node = section;
            int index;
            // The index is the section's 1-based position among its siblings: counting starts at 1
            // and adds one per previous sibling, so the third section gets 3.
            for (index = 1; node.PreviousSibling != null; index++)
            {
                node = node.PreviousSibling;
            }
            // The class name is a fixed string-table prefix followed by the index formatted by
            // FormatHelper.FormatIntCurrent.
            string className = StringTable.cgza(1247800986) + FormatHelper.FormatIntCurrent(index);
            nodeVisitor.GetRoot().ciyr(StringTable.cgza(1247103215), cssWriter.crfc(className));
        }
        PropertyBag7 attributes = new PropertyBag7();
        // Section-start attributes are requested only when section.fhgd() is false and
        // saveOptions.fibq() is true.
        WritePageSetupAttributes(section.PageSetup, attributes, !section.fhgd() && saveOptions.fibq());
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// The font class is written first, then a separate style set with the run's font properties.
    /// </summary>
    internal void WriteRun(Font font, ScriptClass scriptClass, ApplyFlags applyFlags, PropertyBag7 outerAttributes, bool handleHyperlink)
    {
        WriteFontClass(font);
        PropertyBag7 attributes = new PropertyBag7();
        // For a run with the Hyperlink style whose ffxe() owner is an IParagraphHost, properties
        // come from a Font rebuilt from that host's LinkText formatting instead of the run's own
        // font; handleHyperlink false always uses the run font.
        if (handleHyperlink && font.StyleIdentifier == StyleIdentifier.Hyperlink && (object)font.ffxe() is IParagraphHost current)
        {
            PropertyBag4 style = new PropertyBag4();
            RunFormatChecker.aejq(current, style, ContentKey.LinkText);
            Font linkFont = Font.ffwq(style, document);
            FontPropertyBuilder.ApplyFontProperties(attributes, linkFont, scriptClass, applyFlags, fontNameResolver, colorStack, saveOptions.ExportRoundtripInformation);
        }
        else
        {
            FontPropertyBuilder.ApplyFontProperties(attributes, font, scriptClass, applyFlags, fontNameResolver, colorStack, saveOptions.ExportRoundtripInformation);
        }
        // Caller-supplied attributes are merged after the font properties, so a single
        // ApplyAttributes call writes both.
        if (outerAttributes != null)
        {
            attributes.fbpi(outerAttributes);
        }
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Writes the paragraph class, then one style set combining direct formatting, spacing made
    /// relative to enclosing indents, and list-label attributes.
    /// </summary>
    internal void WriteParagraphAttributes(Paragraph paragraph, ParagraphFormat3 style, bool startNewParagraph, bool lastParagraphInSection, ParagraphFlags effectiveTableStyle, bool writeCleanCss)
    {
        WriteParagraph(paragraph);
        PropertyBag7 directFormattingAttributes = BuildParagraphAttributes(paragraph, style, effectiveTableStyle);
        LengthValue2 orientation = BorderHelper2.GetParagraphOrientation(paragraph);
        ParagraphSpacing spacing = ParagraphSpacing.FromParagraph(paragraph, startNewParagraph, saveOptions.PrettyFormat);
        // The first-line indent is handed to the root's ciyt() object before the start offset is
        // adjusted below.
        nodeVisitor.GetRoot().ciyt().ejhh(spacing.GetFirstLineIndent());
        // Every indent still on the stack is subtracted, turning the start offset into one
        // relative to the enclosing levels; with entries 36 and 18 and a raw offset of 72 the
        // result is 72 - 36 - 18 = 18.
        for (int num = 0; num < indentStack.cfch(); num++)
        {
            spacing.SetStartOffset(spacing.GetStartOffset() - indentStack[num]);
        }
        // Pushes the adjusted offset plus spacing-before; with 18 and 6 the entry is 24, which
        // each nested paragraph subtracts until PopIndent removes it.
        indentStack.cfcb(spacing.GetStartOffset() + spacing.GetSpacingBefore());
        spacing.WriteTo(directFormattingAttributes, orientation, paragraph.ParagraphFormat.Bidi);
        PropertyBag7 attributes = new PropertyBag7();
        ListLabelHelper.cvuz(attributes, paragraph, fontNameResolver, colorStack, spacing, false, lastParagraphInSection, writeCleanCss);
        // The list-label helper may add an entry under this key; it is removed when present and
        // its cssb(Value2.TextSymbol002) check is false.
        MergeResult value = attributes[StringTable.cgza(1247612072)];
        if (value != null && !value.cssb(Value2.TextSymbol002))
        {
            attributes.fbpj(StringTable.cgza(1247612072));
        }
        // List attributes are merged into the direct-formatting bag last, and the combined bag is
        // written once.
        directFormattingAttributes.fbpi(attributes);
        ApplyAttributes(directFormattingAttributes);
    }

    /// <summary>
    /// Runs the same list-label helper with no spacing and writes nothing to the output; it copies
    /// into outerAttributes only the keyed entry, and only when cssb(Value2.TextSymbol002) is
    /// false, which is the case WriteParagraphAttributes removes.
    /// </summary>
    internal void CopyParagraphAttribute(Paragraph paragraph, PropertyBag7 outerAttributes)
    {
        PropertyBag7 attributes = new PropertyBag7();
        ListLabelHelper.cvuz(attributes, paragraph, fontNameResolver, colorStack, (ParagraphSpacing)null, false, true, false);
        PropertyValue value = attributes.fbpk()[StringTable.cgza(1247612072)];
        if (value != null && !value.bmlt().cssb(Value2.TextSymbol002))
        {
            outerAttributes.fbpi(value);
        }
    }

    /// <summary>
    /// Removes the entry most recently pushed by WriteParagraphAttributes by passing index cfch() -
    /// 1 to cfce.
    /// </summary>
    internal void PopIndent()
    {
        indentStack.cfce(indentStack.cfch() - 1);
    }

    internal void WriteListLabel(Paragraph paragraph, bool isListNumbering)
    {
        double num = paragraph.ListLabel.Font.Size;
        string imgSize = null;
        Shape listLabelShape = ParagraphListInfo.evtl(paragraph).evtx();
        // An image size is computed only for a label with a picture shape and a positive font
        // size; otherwise imgSize stays null when passed to the helper.
        if (listLabelShape != null && num > 0.0)
        {
            imgSize = chartRenderer.eaec(listLabelShape, num);
        }
        PropertyBag7 attributes = ListLabelHelper.cvuz(saveOptions, paragraph, imgSize, isListNumbering);
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Writes the table style class first (see WriteTableClass), then width and spacing attributes
    /// computed from availableWidth and the configured width output mode.
    /// </summary>
    internal void WriteTable(TableScope table, double availableWidth, bool hasFloatingParent)
    {
        WriteTableClass(table.aebj());
        PropertyBag7 attributes = TableSpacing.aqgd(table, availableWidth, saveOptions.TableWidthOutputMode, hasFloatingParent, saveOptions.ExportRoundtripInformation, saveOptions.fibw());
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Starts from the row's spacing attributes; in roundtrip mode adds one fixed pair for an exact
    /// height rule and another when the row may not break across pages.
    /// </summary>
    internal void WriteRow(xai row)
    {
        PropertyBag7 attributes = TableSpacing.aqgd(row);
        if (saveOptions.ExportRoundtripInformation)
        {
            if (row.exyh().RowFormat.HeightRule == HeightRule.Exactly)
            {
                attributes.fbpi(StringTable.cgza(1247614900), StringTable.cgza(1247739742));
            }
            if (!row.exyh().RowFormat.AllowBreakAcrossPages)
            {
                attributes.fbpi(StringTable.cgza(1247612227), StringTable.cgza(1247610618));
            }
        }
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Overload driven by explicit column widths; unlike the other WriteTable it writes no table
    /// class.
    /// </summary>
    internal void WriteTable(TableScope table, CellPadding columnWidths, bool hasFloatingParent, bool lastTableInSection)
    {
        PropertyBag7 attributes = TableSpacing.aqgd(table, columnWidths, saveOptions.TableWidthOutputMode, hasFloatingParent, saveOptions.ExportRoundtripInformation, lastTableInSection, saveOptions.fibw());
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Background-shape attributes go in first; with inline CSS the Normal style's defaults are
    /// added to the same bag, so one style set carries both.
    /// </summary>
    internal void WriteBackgroundStyle()
    {
        PropertyBag7 attributes = new PropertyBag7();
        if (document.BackgroundShape != null)
        {
            PropertyBag7 backgroundAttributes = cdl.aosu(document.BackgroundShape, chartRenderer);
            attributes.fbpi(backgroundAttributes);
        }
        if (saveOptions.CssStyleSheetType == CssStyleSheetType.Inline)
        {
            WriteDefaultStyle(attributes);
        }
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Font properties use the Ascii script class and no colorStack; three fixed entries follow,
    /// one of them the font size in points and one a zero-point length.
    /// </summary>
    internal void WriteField(wpg field, double fontSize, Font font, string standalone, ApplyFlags applyFlags)
    {
        PropertyBag7 attributes = new PropertyBag7();
        if (font != null)
        {
            FontPropertyBuilder.ApplyFontProperties(attributes, font, ScriptClass.Ascii, applyFlags, fontNameResolver, null, saveOptions.ExportRoundtripInformation);
        }
        attributes.fbpi(StringTable.cgza(1247615198), StringTable.cgza(1247610247));
        attributes.fbpi(StringTable.cgza(1247139337), fontSize, LengthUnit.Pt);
        attributes.fbpi(StringTable.cgza(1247612111), 0.0, LengthUnit.Pt);
        // Roundtrip extras are written only when field.evbr() is false, and the third one only
        // when evbq() is non-zero.
        if (saveOptions.ExportRoundtripInformation && !field.evbr())
        {
            attributes.fbpi(StringTable.cgza(1247675503), CharClass.camk(field.evbo()));
            attributes.fbpi(StringTable.cgza(1247675479), field.evbp(), LengthUnit.Pt);
            if ((int)field.evbq() != 0)
            {
                attributes.fbpi(StringTable.cgza(1247675449), CharClass.camk(field.evbq()));
            }
        }
        // standalone is added only in roundtrip mode and when StringHelper.dwlf accepts it.
        if (saveOptions.ExportRoundtripInformation && StringHelper.dwlf(standalone))
        {
            attributes.fbpj(StringTable.cgza(1247739269), standalone);
        }
        ApplyAttributes(attributes);
    }

    /// <summary>
    /// Sends a bag prepared by the caller through the same resolve-and-attach path as every other
    /// writer.
    /// </summary>
    internal void WriteAttributes(PropertyBag7 outerAttributes)
    {
        ApplyAttributes(outerAttributes);
    }

    /// <summary>
    /// Wraps paragraphModels with the document styles and passes the paragraph, its right margin
    /// from fhli, its orientation and the roundtrip flag to fry.blac; WriteParagraphAttributes
    /// extends the bag returned here.
    /// </summary>
    internal PropertyBag7 BuildParagraphAttributes(Paragraph paragraph, ParagraphFormat3 paragraphModels, ParagraphFlags effectiveTableStyle)
    {
        paragraph.fhli(out double marginLeft, out double marginRight, out bool _);
        ParagraphFormat paragraphFormat = new ParagraphFormat(paragraphModels, document.Styles);
        return fry.blac(paragraph, paragraphFormat, marginRight, effectiveTableStyle, fry.blac(paragraph), fry.blad(paragraph), BorderHelper2.GetParagraphOrientation(paragraph), saveOptions.ExportRoundtripInformation);
    }

    internal void WriteParagraph(Paragraph paragraph)
    {
        if (!cssWriter.crff())
        {
            return;
        }
        int level = paragraph.fhlu().cghe();
        // Levels 0 through 6 get no class; any other value, negatives included, goes through
        // cssWriter.crfc.
        if (level >= 0 && level <= 6)
        {
            return;
        }
        WriteClassName(cssWriter.crfc(level));
    }

    /// <summary>
    /// Nothing is written unless StringHelper.dwlf accepts the name; the name goes through
    /// cssWriter.crfc again before it is stored under the class key.
    /// </summary>
    private void WriteClassName(string className)
    {
        if (StringHelper.dwlf(className))
        {
            nodeVisitor.GetRoot().ciyr(StringTable.cgza(1247103215), cssWriter.crfc(className));
        }
    }

    private void WriteFontClass(Font font)
    {
        if (!cssWriter.crff())
        {
            return;
        }
        int num = font.ffwy();
        // A value of 10 from ffwy() writes no font class.
        if (num == 10)
        {
            return;
        }
        WriteClassName(cssWriter.crfc(num));
    }

    private void WriteTableClass(Table table)
    {
        // Requires CSS classes enabled, roundtrip export, and a table style value from fiuj()
        // other than 11.
        if (cssWriter.crff() && saveOptions.ExportRoundtripInformation && table.Style.fiuj() != 11)
        {
            WriteClassName(cssWriter.crfc(table.Style.fiuj()));
        }
    }

    private void ApplyAttributes(PropertyBag7 attributes)
    {
        // With a resolver the bag is resolved against the root's ciyt() context; without one the
        // bag's raw fbpk() set is used.
        PropertyBag2 styleSet = ((runStyleResolver != null) ? runStyleResolver.BuildStyleSet(nodeVisitor.GetRoot().ciyt(), attributes) : attributes.fbpk());
        // An empty set (byxy() of 0) leaves the root untouched.
        if (styleSet.byxy() != 0)
        {
            nodeVisitor.GetRoot().ciyq(styleSet);
        }
    }

    private void WritePageSetupAttributes(PageSetup pageSetup, PropertyBag7 outerAttributes, bool writeCleanCss)
    {
        LengthValue2 orientation = BorderHelper2.ToOrientationKind(pageSetup.fhkp());
        // A non-zero orientation is written only when fibq() is false: its name under three keys
        // and the orientation attribute under a fourth.
        if ((int)orientation != 0 && !saveOptions.fibq())
        {
            string @string = BorderHelper2.ToOrientationName(orientation);
            outerAttributes.fbpi(StringTable.cgza(1247614527), @string);
            outerAttributes.fbpi(StringTable.cgza(1247799251), BorderHelper2.ToOrientationAttr(orientation));
            outerAttributes.fbpi(StringTable.cgza(1247799236), @string);
            outerAttributes.fbpi(StringTable.cgza(1247799201), @string);
        }
        // Section-start attributes depend only on the flag computed by WriteSection.
        if (writeCleanCss)
        {
            BorderHelper2.WriteSectionStart(pageSetup.SectionStart, outerAttributes);
        }
    }

    /// <summary>
    /// Builds CSS from the Normal style's paragraph and run properties, then appends only a
    /// selected subset of keys to cssDocStyleAttributes.
    /// </summary>
    private void WriteDefaultStyle(PropertyBag7 cssDocStyleAttributes)
    {
        Style style = document.Styles.fiwt(StyleIdentifier.Normal, true);
        ParagraphFormat3 paragraphFormat = new ParagraphFormat3();
        style.fiuf(paragraphFormat, (MeasureUnit2)65);
        PropertyBag4 runProperties = new PropertyBag4();
        style.fiuf(runProperties, (ContentKey)33);
        PropertyBag7 active = PropertyWriter3.WriteParagraph(paragraphFormat, true, saveOptions.ExportRoundtripInformation);
        PropertyWriter3.WriteRun(runProperties, active, true, fontNameResolver, colorStack, document.fcrz(), saveOptions.ExportRoundtripInformation);
        PropertyBag2 properties = active.fbpk();
        AttributeBuilder builder = new AttributeBuilder();
        // Only these nine keys are carried over; AttributeBuilder collects their values in this
        // order before they are merged.
        string[] array = new string[9]
        {
            StringTable.cgza(1247614536),
            StringTable.cgza(1247103138),
            StringTable.cgza(1247103544),
            StringTable.cgza(1247207591),
            StringTable.cgza(1247207573),
            StringTable.cgza(1247103116),
            StringTable.cgza(1247612093),
            StringTable.cgza(1247612304),
            StringTable.cgza(1247139333)
        };
        foreach (string key in array)
        {
            builder.crpy(properties[key]);
        }
        foreach (PropertyValue item in builder)
        {
            cssDocStyleAttributes.fbpi(item);
        }
    }
}
