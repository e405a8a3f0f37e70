/// <summary>
/// Writes a workbook report's style definitions as markup through a MarkupWriter, using the
/// ReportDataBuilder given at construction as the source of every list, the workbook and the
/// options. WriteSheet first writes a block of style entries, then opens a wrapping element in
/// which WriteSheetContent emits row, column, worksheet, cell, conditional, font and chart text-box
/// styles, in that fixed order, before the element is closed. The writer field is shared state:
/// every helper writes through it, and each entry point reassigns it, so one instance serves one
/// writer at a time. Each thj call opens an element that a later thh call closes. Cell, conditional
/// and chart styles all reuse WriteCellProperties, WriteParagraphProperties and
/// WriteTextProperties, so a change to those helpers affects every kind of style.
/// </summary>
internal sealed class SheetXmlWriter2
{
    /// <summary>
    /// The two-argument constructor, WriteSheet or WriteSheetContent must assign this before
    /// WriteCells or WriteCell runs, because those helpers dereference it directly.
    /// </summary>
    private MarkupWriter writer;

    /// <summary>
    /// Provides styleEntries, definedNames, blte, cellRefs, sheetParts, the workbook, the options
    /// that choose element names and sharedStringWriter for condition text.
    /// </summary>
    private ReportDataBuilder builder;

    /// <summary>
    /// Leaves writer unassigned, so callers must go through WriteSheet or WriteSheetContent, which
    /// set it.
    /// </summary>
    public SheetXmlWriter2(ReportDataBuilder builder)
    {
        this.builder = builder;
    }

    /// <summary>
    /// Presets the writer so that internal callers can invoke WriteCells or WriteCell without going
    /// through WriteSheet.
    /// </summary>
    internal SheetXmlWriter2(ReportDataBuilder builder, MarkupWriter writer)
    {
        this.builder = builder;
        this.writer = writer;
    }

    internal void WriteSheet(MarkupWriter markupWriter)
    {
        // The field is assigned first because WriteStyleEntries reads it rather than the
        // parameter.
        writer = markupWriter;
        // Style entries go out before the wrapping element opens, so they sit ahead of it and not
        // inside it.
        WriteStyleEntries();
        markupWriter.thj(StringPool.Lookup(-187956475));
        // The field now holds the same instance as markupWriter, so the content is written inside
        // the element opened just above.
        WriteSheetContent(writer);
        // Closes the wrapping element opened before the content was written.
        markupWriter.thh();
    }

    internal void WriteSheetContent(MarkupWriter markupWriter)
    {
        // Reassigning here lets WriteSheetContent be called on its own, without WriteSheet. The
        // order of the calls below sets the order of the style elements in the output.
        writer = markupWriter;
        WriteRowStyles();
        WriteColumnStyles();
        WriteWorksheetStyles();
        WriteCells();
        WriteConditionalStyles();
        WriteFontStyles();
        WriteChartStyles();
    }

    [ToggleAttribute(true)]
    private void WriteStyleEntries()
    {
        // A single wrapping element surrounds all the entries. It is written even when
        // styleEntries is empty, which leaves an empty element.
        writer.thj(StringPool.Lookup(-187936088));
        foreach (DefinedName2 entry in builder.styleEntries)
        {
            WriteStyleEntry(entry);
        }
        writer.thh();
    }

    private void WriteRowStyles()
    {
        // Each DataTable2 in builder.definedNames produces one style element through
        // WriteRowStyle, in list order.
        foreach (DataTable2 row in builder.definedNames)
        {
            WriteRowStyle(row);
        }
    }

    private void WriteColumnStyles()
    {
        // Each Column2 in builder.blte produces one style element through WriteColumnStyle.
        foreach (Column2 column in builder.blte)
        {
            WriteColumnStyle(column);
        }
    }

    private void WriteWorksheetStyles()
    {
        // One style is written per worksheet, in the order apnn() returns them.
        foreach (Worksheet3 sheet in builder.workbook.apnn())
        {
            WriteWorksheetStyle(sheet);
        }
    }

    internal void WriteCells()
    {
        foreach (Cell3 cell in builder.cellRefs)
        {
            // Only cells whose format's bmjq() string is null get a style here. Cells that carry a
            // bmjq() value are skipped by this loop.
            if (cell.aiyv.bmjq() == null)
            {
                WriteCell(cell);
            }
        }
    }

    /// <summary>
    /// Walks every worksheet (i) and every RangeGroup of osm() (j), gathers the xf index of each
    /// cell the group covers, and passes each index to WriteConditionalStyle. That method uses the
    /// hashtable to write one style per distinct name. The indices i and j become part of the
    /// generated style names.
    /// </summary>
    private void WriteConditionalStyles()
    {
        for (int i = 0; i < builder.workbook.apnn().Count; i++)
        {
            Worksheet3 sheet = builder.workbook.apnn()[i];
            for (int j = 0; j < sheet.osm().Count; j++)
            {
                RangeGroup group = sheet.osm()[j];
                // Groups with no spans, or for which NoneFlagged() is false, produce no output.
                // WriteConditionalStyle repeats the NoneFlagged check itself.
                if (group.spans.ajxm() == 0 || !group.NoneFlagged())
                {
                    continue;
                }
                // A fresh table is created for each group. The generated names also embed the
                // sheet and group indices, so they cannot collide across groups anyway.
                global::System.Collections.Hashtable hashtable = new global::System.Collections.Hashtable();
                // The start position of the first span (bhlw, bhly) becomes the base position for
                // every cell reached through enumeration below.
                CellRange6 firstRange = group.spans.ajxf();
                foreach (CellRange6 item in group.spans)
                {
                    // When bhmb(65535) is true, the span is handled through per-index entries and
                    // cell enumeration rather than through the row-by-column double loop further
                    // down.
                    if (item.bhmb(65535))
                    {
                        // Visits bhly through bhlz inclusive. Each aihl()[k].aark() supplies an xf
                        // index, which is written with row 0 and column k.
                        for (int k = item.bhly; k <= item.bhlz; k++)
                        {
                            int xfIndex = sheet.opj().aihl()[k].aark();
                            WriteConditionalStyle(hashtable, xfIndex, i, j, group, 0, k);
                        }
                        // Every enumerated cell reports its xf index, and all of these cells share
                        // the first span's start position as their base cell.
                        global::System.Collections.IEnumerator enumerator2 = new CellRange4(item, sheet.opj()).EnumerateCells();
                        while (enumerator2.MoveNext())
                        {
                            CellEditor editor = (CellEditor)enumerator2.Current;
                            WriteConditionalStyle(hashtable, editor.GetXfIndex(), i, j, group, firstRange.bhlw, firstRange.bhly);
                        }
                        // Skips the double loop, because this span has already been handled.
                        continue;
                    }
                    // Visits rows bhlw..bhlx and columns bhly..bhlz, both inclusive. For example,
                    // bhlw=2, bhlx=3, bhly=0, bhlz=1 visits (2,0), (2,1), (3,0) and (3,1). That
                    // makes four calls, but cells that share an xf index yield only one style.
                    for (int l = item.bhlw; l <= item.bhlx; l++)
                    {
                        for (int m = item.bhly; m <= item.bhlz; m++)
                        {
                            int xfIndex2 = sheet.opj().aihb(l, m);
                            WriteConditionalStyle(hashtable, xfIndex2, i, j, group, l, m);
                        }
                    }
                }
            }
        }
    }

    private void WriteFontStyles()
    {
        // Each font in the collection is written under the index its own tjo() reports, not under
        // its position in the loop.
        NodeCollection fonts = builder.workbook.apnn().bcxb();
        for (int i = 0; i < fonts.Count; i++)
        {
            FontSpec font = fonts[i];
            WriteFontStyle(font.tjo(), font);
        }
    }

    private void WriteChartStyles()
    {
        // A null or empty sheetParts list writes nothing at all.
        if (builder.sheetParts != null && builder.sheetParts.Count > 0)
        {
            // Every item is cast to Chart. WriteChartShapeStyles then returns early for null
            // entries.
            foreach (Chart chart in builder.sheetParts)
            {
                WriteChartShapeStyles(chart);
            }
        }
    }

    [ToggleAttribute(true)]
    private void WriteStyleEntry(DefinedName2 entry)
    {
        writer.thj(StringPool.Lookup(-187936113));
        // The same qub() value is written under two different prefix and name pairs.
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, entry.qub());
        writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187869725), null, entry.qub());
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteRowStyle(DataTable2 row)
    {
        // Writes an outer style element named by zam(), with a fixed type attribute, and an inner
        // property element that holds a measurement and a formatted zan() value.
        writer.thj(StringPool.Lookup(-187955273));
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, row.zam());
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187955535));
        // The inner element's name depends on the document format: Sxc takes one pooled name, and
        // every other format takes another. The column, worksheet and cell property elements
        // follow the same pattern.
        writer.thj((builder.options.basg() == DocumentFormat.Sxc) ? StringPool.Lookup(-187956165) : StringPool.Lookup(-187935387));
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187936345), null, FormulaNames.ayga(row.zan()));
        // zal() is formatted through FormatDoubleInvariant, and a pooled unit suffix is appended.
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187936310), null, FormatConverter.FormatDoubleInvariant(row.zal()) + StringPool.Lookup(-187799993));
        // The first thh closes the inner property element and the second closes the outer style
        // element.
        writer.thh();
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteColumnStyle(Column2 column)
    {
        writer.thj(StringPool.Lookup(-187955273));
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, column.lzf());
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187955582));
        writer.thj((builder.options.basg() == DocumentFormat.Sxc) ? StringPool.Lookup(-187956165) : StringPool.Lookup(-187935423));
        // Dividing by the double 20.0 keeps fractions before UnitConverter3.mtg converts the
        // value. For example, lzg() 310 gives 15.5, where integer division would give 15.
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187936363), null, FormatConverter.FormatDoubleInvariant(UnitConverter3.mtg((double)column.lzg() / 20.0)) + StringPool.Lookup(-187799993));
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187936345), null, FormulaNames.ayga(column.lzi()));
        // The boolean lzh() is written as text through BooleanToFlagText.
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187936668), null, FormatConverter.BooleanToFlagText(column.lzh()));
        writer.thh();
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteWorksheetStyle(Worksheet3 sheet)
    {
        writer.thj(StringPool.Lookup(-187955273));
        // The name suffix is orp() plus one, so an orp() of 0 gives the suffix 1.
        int num = sheet.orp() + 1;
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, StringPool.Lookup(-187821517) + num.ToString());
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187890222));
        // Cell3.aizd combines hasHeader with the sheet's opo(), and the result is appended to a
        // pooled prefix for a separate attribute.
        string value = Cell3.aizd(builder.hasHeader, sheet.opo());
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187936405), null, StringPool.Lookup(-187937341) + value);
        writer.thj((builder.options.basg() == DocumentFormat.Sxc) ? StringPool.Lookup(-187956165) : StringPool.Lookup(-187935456));
        // oqv() and opy() each choose between two pooled values for their own attribute.
        writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187870512), null, sheet.oqv() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187844197), null, sheet.opy() ? StringPool.Lookup(-187930911) : StringPool.Lookup(-187930891));
        writer.thh();
        writer.thh();
    }

    [ToggleAttribute(true)]
    internal void WriteCell(Cell3 cell)
    {
        // Writes a style element named by aizd(). The two string attributes appear only when their
        // values are non-empty, the property block only when one of four flags is set, and text
        // properties only when aiyr exists.
        writer.thj(StringPool.Lookup(-187955273));
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, cell.aizd());
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187951071));
        if (!string.IsNullOrEmpty(cell.aize()))
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187933037), null, cell.aize());
        }
        if (!string.IsNullOrEmpty(cell.aiyq))
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187950550), null, cell.aiyq);
        }
        // Any one of the four flags triggers WriteCellProperties, which then checks each flag
        // again to decide which parts to emit.
        if (cell.aiyz || cell.aiyy || cell.aiyx || cell.aiyw)
        {
            WriteCellProperties(cell, cell.aiyv);
        }
        if (cell.aiyr != null)
        {
            // Passes true so that the font name is always written, whatever the font flags say.
            WriteTextProperties(cell.aiyr, true);
        }
        writer.thh();
    }

    private void WriteConditionalStyle(global::System.Collections.Hashtable written, int xfIndex, int sheetIndex, int groupIndex, RangeGroup group, int row, int column)
    {
        // Returns without writing when NoneFlagged() is false, repeating the caller's check.
        if (!group.NoneFlagged())
        {
            return;
        }
        // An xf index that is zero, negative or 15 gets the bare pooled prefix, and any other
        // index is appended to it. For example, xf 7 on sheet 1, group 2 gives
        // prefix+"7"+sep+"1"+sep+"2", while 0, -1 and 15 all give prefix+sep+"1"+sep+"2".
        string text = (xfIndex <= 0 || xfIndex == 15) ? StringPool.Lookup(-187954586) : (StringPool.Lookup(-187954586) + xfIndex);
        text = text + StringPool.Lookup(-187701736) + sheetIndex + StringPool.Lookup(-187701736) + groupIndex;
        // The Hashtable indexer returns null for a missing key, so the first occurrence passes.
        // Later calls that build the same name return before writing anything.
        if (written[text] != null)
        {
            return;
        }
        written.Add(text, text);
        global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
        // Builds the base cell text from the sheet reference (formatted from opo()), a '.', and
        // the row and column formatted by DateConverter3.bbyy.
        ReferenceFormatter.bhpd(stringBuilder, builder.workbook.apnn()[sheetIndex].opo(), null);
        stringBuilder.Append('.');
        DateConverter3.bbyy(stringBuilder, row, column);
        string baseCell = stringBuilder.ToString();
        // cellRefs is indexed directly by xf index. An index of zero or below gives no cell, and
        // the element then holds only the fixed attributes and the condition maps. An index of 15
        // still looks up its cell, even though its name is the shared one.
        Cell3 cell = ((xfIndex <= 0) ? null : ((Cell3)builder.cellRefs[xfIndex]));
        writer.thj(StringPool.Lookup(-187955273));
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, text);
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187951071));
        // Writes a fixed pooled value where WriteCell writes aize(). The same constant is the
        // fallback target in WriteConditionMap.
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187933037), null, StringPool.Lookup(-187695573));
        if (cell != null)
        {
            if (!string.IsNullOrEmpty(cell.aiyq))
            {
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187950550), null, cell.aiyq);
            }
            if (cell.aiyz || cell.aiyy || cell.aiyx || cell.aiyw)
            {
                WriteCellProperties(cell, cell.aiyv);
            }
            if (cell.aiyr != null)
            {
                WriteTextProperties(cell.aiyr, true);
            }
        }
        // Writes one map per group entry. WriteConditionMap drops any condition for which
        // BuildCondition returns null.
        for (int k = 0; k < group.EntryCount(); k++)
        {
            Cell4 condition = group[k];
            WriteConditionMap(condition, baseCell, row, column);
        }
        writer.thh();
    }

    private string BuildCondition(Cell4 condition, int row, int column)
    {
        // Formula conditions are built from arqt() and two values that FormatCellValue produces,
        // first with false and then with true. The Bounds, MinMax and Shared kinds yield no text.
        switch (condition.arqz())
        {
            case CellKind7.Formula:
                return FormulaBuilder.btop(StringPool.Lookup(-187953637), condition.arqt(), HtmlSheetRenderer.FormatCellValue(builder.workbook, condition, false, row, column), HtmlSheetRenderer.FormatCellValue(builder.workbook, condition, true, row, column));
            case CellKind7.Bounds:
            case CellKind7.MinMax:
            case CellKind7.Shared:
                return null;
        }
        // Without an arqm() value there is nothing to render, so no map is written.
        if (condition.arqm() == null)
        {
            return null;
        }
        // sharedStringWriter.aycx renders arqm() for the given row and column, with -1 and true as
        // its other arguments.
        string text = builder.sharedStringWriter.aycx(-1, condition.arqm(), row, column, true);
        // A null or empty rendering yields null, so WriteConditionMap writes nothing for this
        // condition.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        // Drops the first character of the rendering and wraps the rest in a pooled prefix and
        // suffix. A one-character rendering therefore leaves nothing between them.
        return StringPool.Lookup(-187953420) + text.Substring(1) + StringPool.Lookup(-187749573);
    }

    private void WriteConditionMap(Cell4 condition, string baseCell, int row, int column)
    {
        string text = BuildCondition(condition, row, column);
        if (text != null)
        {
            writer.thj(StringPool.Lookup(-187935481));
            // Uses the two-argument thh overload to write the condition text, the target style and
            // the base cell.
            writer.thh(StringPool.Lookup(-187935465), text);
            // A non-negative arqw() of 3 gives the pooled prefix followed by "3". A negative
            // arqw() falls back to the same constant that WriteConditionalStyle writes.
            writer.thh(StringPool.Lookup(-187935251), (condition.arqw() >= 0) ? (StringPool.Lookup(-187954583) + condition.arqw()) : StringPool.Lookup(-187695573));
            writer.thh(StringPool.Lookup(-187935296), baseCell);
            writer.thh();
        }
    }

    [ToggleAttribute(true)]
    private void WriteFontStyle(int index, FontSpec font)
    {
        writer.thj(StringPool.Lookup(-187955273));
        // The style is named by a pooled prefix plus the font's own index, for example prefix+"4"
        // for index 4.
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, StringPool.Lookup(-187808454) + index);
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187815716));
        // Passes false, so the font name is written only under the conditions checked in
        // WriteTextProperties.
        WriteTextProperties(new LegView(font), false);
        writer.thh();
    }

    private void WriteChartShapeStyles(Chart chart)
    {
        if (chart == null)
        {
            return;
        }
        // auhn may return null here, and that case is checked before iterating.
        RuleList entries = chart.azcm.auhn(ObjectKind.TextBox);
        if (entries != null && entries.Count > 0)
        {
            foreach (ObjectEntry item in entries)
            {
                // bdoo is cast to TextMetrics. Any other runtime type would throw
                // InvalidCastException.
                TextMetrics metrics = (TextMetrics)item.bdoo;
                writer.thj(StringPool.Lookup(-187955273));
                string text = StringPool.Lookup(-187799587);
                // The name is a pooled prefix, azbp.orp(), a separator, and the shape's position
                // plus one. For example, orp() 2 and position 0 give prefix+"2"+sep+"1". The
                // variable num is reused for the second number.
                int num = chart.azbp.orp();
                string text2 = num + StringPool.Lookup(-187701736);
                num = metrics.bdbe.FindIndexInOwner() + 1;
                string name = text + text2 + num;
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, name);
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187936432));
                WriteGraphicProperties(metrics);
                if (metrics.bdbe.GetKind() != ShapeKind4.Group)
                {
                    // Paragraph properties come from the text frame's bicx() alignment and a
                    // CellFormat7 built from the shape's presentation.
                    WriteParagraphProperties(metrics.bdbe.GetTextFrame().bicx(), new CellFormat7(metrics.bdbe.GetPresentation()));
                }
                if (metrics.bdbe.HasLinkedTextFrame())
                {
                    // Builds a temporary FontSpec from the text run list by copying four values
                    // (akgd, akgk, akge, akgf) into it. It is then wrapped in a LegView, the same
                    // way WriteFontStyle does.
                    FontSpec font = new FontSpec(builder.workbook.apnn(), null, false);
                    font.tje(metrics.bdbe.GetTextRunList().akgd());
                    font.tit(metrics.bdbe.GetTextRunList().akgk());
                    font.tip(metrics.bdbe.GetTextRunList().akge());
                    font.tig(metrics.bdbe.GetTextRunList().akgf());
                    LegView view = new LegView(font);
                    WriteTextProperties(view, false);
                }
                writer.thh();
            }
        }
    }

    private void WriteGraphicProperties(TextMetrics metrics)
    {
        if (metrics == null)
        {
            return;
        }
        CellData shape = metrics.bdbe;
        // This element is opened for every shape and closed at the end. For group shapes it stays
        // empty.
        writer.thj(StringPool.Lookup(-187928673));
        ShapeKind4 kind = shape.GetKind();
        // The text body attributes are skipped for the Group, Text and All kinds.
        if (kind != ShapeKind4.Group && kind != ShapeKind4.Text && kind != ShapeKind4.All)
        {
            TextBodyProperties bodyProperties = shape.GetTextFrame().bibu;
            if (bodyProperties != null)
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187936645), null, FormatConverter.BooleanToKeyword(bodyProperties.GetLockText()));
                // The two alignment attributes are written only when GetLockText() is true,
                // following the lock attribute itself.
                if (bodyProperties.GetLockText())
                {
                    writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187936521), null, FormatConverter.AlignmentToKeyword(bodyProperties.GetVerticalAlignment()));
                    writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187936555), null, FormatConverter.AlignmentToHorizontalKeyword(bodyProperties.GetHorizontalAlignment()));
                }
            }
        }
        if (shape.GetKind() != ShapeKind4.Group)
        {
            FillFormatCore fill = shape.GetFill();
            // When picture data is present, the picture branch runs instead of the fill-type
            // switch.
            if (fill.GetPictureData() != null)
            {
                if (fill.GetFillType() == FillKind2.Texture)
                {
                    writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187748302), null, StringPool.Lookup(-187934666));
                }
                // The picture number is the document's orp() plus the shape's position plus one.
                // For example, 3 + 0 + 1 = 4.
                int num = shape.GetDocument().orp() + shape.FindIndexInOwner() + 1;
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187935882), null, StringPool.Lookup(-187799626) + num);
                // This attribute is written only when the shape is not flipped horizontally.
                if (!shape.IsFlipHorizontal())
                {
                    writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955925), null, StringPool.Lookup(-187954008));
                }
            }
            else
            {
                // Only the None and Solid fill types write attributes. Every other fill type
                // writes nothing here.
                switch (fill.GetFillType())
                {
                    case FillKind2.None:
                        writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187748302), null, StringPool.Lookup(-187703450));
                        break;
                    case FillKind2.Solid:
                        {
                            writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187748302), null, StringPool.Lookup(-187748145));
                            string value = FormatConverter.ToRgbaHexString(fill.GetSolidFill().ajjo());
                            writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187952233), null, value);
                            // The value written is 1.0 minus ajjt(). For example, an ajjt() of
                            // 0.25 is passed to FormatPercentage as 0.75.
                            writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187954817), null, FormatConverter.FormatPercentage(1.0 - fill.GetSolidFill().ajjt()));
                            break;
                        }
                }
            }
            TextLayout4 layout = new TextLayout4(shape.GetStyleFormatting().aggu());
            // When blhm() is true, four attributes are written. Otherwise a single attribute gets
            // the same pooled value that the None fill writes.
            if (layout.blhm())
            {
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187826404), null, StringPool.Lookup(-187748145));
                // msv() is passed as a double, and blhu() is truncated to an int before
                // FormatScaledLength receives it.
                writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187826178), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)layout.blhu()));
                writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187952528), null, FormatConverter.ToRgbaHexString(layout.blhp()));
                writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187826205), null, FormatConverter.FormatPercentage(layout.blht()));
            }
            else
            {
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187826404), null, StringPool.Lookup(-187703450));
            }
            ItemWrapper placement = shape.LegacyTextAlignment;
            // The offset, size and two fixed attributes are written only when IsVisible() returns
            // false. Each measurement goes through FormatPointsAsInches.
            if (!placement.IsVisible())
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187936683), null, FormatConverter.FormatPointsAsInches(placement.GetOffsetX()));
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187936729), null, FormatConverter.FormatPointsAsInches(placement.GetOffsetY()));
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869426), null, FormatConverter.FormatPointsAsInches(placement.GetWidth()));
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869390), null, FormatConverter.FormatPointsAsInches(placement.GetHeight()));
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187935924), null, StringPool.Lookup(-187809341));
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187936587), null, StringPool.Lookup(-187809341));
            }
            // GetFillFormatNew() is called again for each value. The block is written only when it
            // returns non-null and allg() is true.
            if (shape.GetFillFormatNew() != null && shape.GetFillFormatNew().allg())
            {
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187935971), null, StringPool.Lookup(-187886468));
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187935910), null, FormatConverter.FormatPointsAsInches(shape.GetFillFormatNew().alkt()));
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187935952), null, FormatConverter.FormatPointsAsInches(shape.GetFillFormatNew().alku()));
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187936742), null, FormatConverter.ToRgbaHexString(shape.GetFillFormatNew().alkq()));
                writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187936718), null, FormatConverter.FormatPercentage(shape.GetFillFormatNew().alks()));
            }
        }
        // Closes the graphic element whichever branches ran.
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteCellProperties(Cell3 cell, CellFormat7 format)
    {
        // Borders are written when aiyy is set, attribute pairs from the workbook table when
        // bmjq() is non-empty, rotation and alignment when aiyz is set, background when aiyw is
        // set and a further flag-driven attribute when aiyx is set. A paragraph element follows
        // after this element closes.
        writer.thj((builder.options.basg() == DocumentFormat.Sxc) ? StringPool.Lookup(-187956165) : StringPool.Lookup(-187935322));
        if (cell.aiyy)
        {
            // When bmkc() is true, all six sides go through WriteDimension, which skips any side
            // whose style is 0. Otherwise a single attribute gets the pooled none value.
            if (format.bmkc())
            {
                WriteDimension(format.bmju()[BorderSide.LeftBorder], StringPool.Lookup(-187818209), StringPool.Lookup(-187867193));
                WriteDimension(format.bmju()[BorderSide.RightBorder], StringPool.Lookup(-187818209), StringPool.Lookup(-187867362));
                WriteDimension(format.bmju()[BorderSide.TopBorder], StringPool.Lookup(-187818209), StringPool.Lookup(-187867377));
                WriteDimension(format.bmju()[BorderSide.BottomBorder], StringPool.Lookup(-187818209), StringPool.Lookup(-187867157));
                WriteDimension(format.bmju()[BorderSide.DiagonalUp], StringPool.Lookup(-187747897), StringPool.Lookup(-187935827));
                WriteDimension(format.bmju()[BorderSide.DiagonalDown], StringPool.Lookup(-187747897), StringPool.Lookup(-187935816));
            }
            else
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187867603), null, StringPool.Lookup(-187703450));
            }
        }
        if (!string.IsNullOrEmpty(format.bmjq()))
        {
            // apne may be null. A lookup result that is not an ArrayList becomes null through the
            // as cast.
            global::System.Collections.ArrayList arrayList = (builder.workbook.apne == null) ? null : (builder.workbook.apne.bcbs[format.bmjq()] as global::System.Collections.ArrayList);
            if (arrayList != null)
            {
                // The list is read as name and value pairs at even and odd positions, so four
                // items give two attributes. It must hold an even count, or the last i + 1 read
                // fails.
                for (int i = 0; i < arrayList.Count; i += 2)
                {
                    writer.thg(StringPool.Lookup(-187818209), (string)arrayList[i], null, (string)arrayList[i + 1]);
                }
            }
        }
        // Horizontal alignment is read before the flag check because WriteParagraphProperties
        // needs it after this element closes.
        Alignment8 value = format.bmkr();
        if (cell.aiyz)
        {
            int num = format.bmkq();
            string text = null;
            string text2 = StringPool.Lookup(-187844478);
            // A rotation of 0 writes none of the three attributes. A value of 255 writes fixed
            // pooled texts. A negative value has 360 added, so -45 becomes "315". A positive value
            // is written as it is, so 90 becomes "90".
            if (num != 0)
            {
                if (num == 255)
                {
                    text2 = StringPool.Lookup(-187956208);
                    text = StringPool.Lookup(-187721598);
                }
                else if (num < 0)
                {
                    num = 360 + num;
                    text = "" + num;
                }
                else
                {
                    text = "" + num;
                }
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187949542), null, text);
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935360), null, StringPool.Lookup(-187703450));
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187949513), null, text2);
            }
            if (format.bmle())
            {
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935791), null, StringPool.Lookup(-187809282));
            }
            if (format.bmkt())
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187936645), null, StringPool.Lookup(-187938558));
            }
            string text3 = null;
            Alignment8 verticalAlignment = format.bmks();
            // Only Bottom, Top and Center map to a value. Any other vertical alignment writes no
            // attribute.
            switch (verticalAlignment)
            {
                case Alignment8.Bottom:
                    text3 = StringPool.Lookup(-187747483);
                    break;
                case Alignment8.Top:
                    text3 = StringPool.Lookup(-187748209);
                    break;
                case Alignment8.Center:
                    text3 = StringPool.Lookup(-187867472);
                    break;
                default:
                    text3 = null;
                    break;
            }
            if (text3 != null)
            {
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187869401), null, text3);
            }
            // Fill adds one more attribute here. WriteParagraphProperties then treats Fill like
            // Left.
            if (value == Alignment8.Fill)
            {
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935849), null, StringPool.Lookup(-187809282));
            }
        }
        if (cell.aiyw)
        {
            // When aiza is set, a color is written only if the CellShading flag is present, and an
            // empty color writes the pooled fallback. When aiza is not set, the pattern style
            // decides which color is used.
            if (cell.aiza)
            {
                if (format.bmjm(BorderFlags3.CellShading))
                {
                    global::System.Drawing.Color color = format.bmjy();
                    writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870941), null, color.IsEmpty ? StringPool.Lookup(-187955854) : FormatConverter.ToRgbaHexString(color));
                }
            }
            else
            {
                global::System.Drawing.Color color2 = format.bmka();
                // A pattern that is neither 0 nor Solid takes bmjy() in place of bmka().
                if (format.bmjs() != 0 && format.bmjs() != BorderStyle4.Solid)
                {
                    color2 = format.bmjy();
                }
                // A pattern of 0 or an empty color writes the same pooled fallback instead of a
                // hex value.
                if (format.bmjs() != 0 && !color2.IsEmpty)
                {
                    string value2 = FormatConverter.ToRgbaHexString(color2);
                    writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870941), null, value2);
                }
                else
                {
                    writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870941), null, StringPool.Lookup(-187955854));
                }
            }
        }
        if (cell.aiyx)
        {
            // Runs only when bmjq() is null or bmkl() is true. The four combinations of bmld() and
            // bmkx() choose one of four pooled values for the same attribute.
            if (format.bmjq() == null || format.bmkl())
            {
                if (format.bmld())
                {
                    if (format.bmkx())
                    {
                        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935804), null, StringPool.Lookup(-187936180));
                    }
                    else
                    {
                        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935804), null, StringPool.Lookup(-187936254));
                    }
                }
                else if (format.bmkx())
                {
                    writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935804), null, StringPool.Lookup(-187955469));
                }
                else
                {
                    writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935804), null, StringPool.Lookup(-187703450));
                }
            }
        }
        // Closing here makes the paragraph element a sibling of the cell properties, not a child.
        writer.thh();
        if (cell.aiyz)
        {
            WriteParagraphProperties(value, format);
        }
    }

    internal void WriteDimension(BorderLine line, string prefix, string name)
    {
        // A style of 0 writes nothing. Otherwise the keyword comes from the style and
        // options.ahaj(), and the color hex is appended unless uvt.anij() is true.
        if (line.uwb() != 0)
        {
            string text = FormatConverter.ToBorderKeyword(line.uwb(), builder.options.ahaj());
            if (!line.uvt.anij())
            {
                text += FormatConverter.ToRgbaHexString(line.uvx());
            }
            writer.thg(prefix, name, null, text);
        }
    }

    [ToggleAttribute(true)]
    private void WriteParagraphProperties(Alignment8 alignment, CellFormat7 format)
    {
        // The element is always written, and it is empty when the alignment maps to nothing.
        writer.thj(StringPool.Lookup(-187935329));
        string text = null;
        // Left and Fill share one value, Distributed and Justify share one, CenterAcross and
        // Center share one, and any other alignment leaves text null.
        switch (alignment)
        {
            case Alignment8.Left:
            case Alignment8.Fill:
                text = StringPool.Lookup(-187848515);
                break;
            case Alignment8.Right:
                text = StringPool.Lookup(-187832685);
                break;
            case Alignment8.Distributed:
            case Alignment8.Justify:
                text = StringPool.Lookup(-187773972);
                break;
            case Alignment8.CenterAcross:
            case Alignment8.Center:
                text = StringPool.Lookup(-187710533);
                break;
        }
        string text2 = null;
        if (alignment == Alignment8.Left)
        {
            // The indent is set only for Left, not for Fill. It is bmkm() times 0.353 with a
            // pooled unit appended, so bmkm() 2 gives "0.706" plus the unit.
            text2 = FormatConverter.FormatDoubleInvariant((double)format.bmkm() * 0.353) + StringPool.Lookup(-187847069);
        }
        if (text2 != null)
        {
            // The alignment attribute is written before the indent whenever both are present.
            if (text != null)
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869880), null, text);
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869935), null, text2);
            }
            else
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869935), null, text2);
            }
        }
        else if (text != null)
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869880), null, text);
        }
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteTextProperties(LegView view, bool forceFontName)
    {
        TextAlignment position = view.besb();
        // The two flag-driven groups each write the same value under three prefix and name pairs,
        // so the element always carries explicit values for them.
        writer.thj(StringPool.Lookup(-187955327));
        // The conditional branch writes the name only when it is non-empty, and only under the
        // first pair of attributes. Callers that pass true always take the else branch, which
        // writes berz() even when it is empty.
        if (!forceFontName && !view.berr.tjn() && (string.IsNullOrEmpty(view.berz()) || !view.berr.tig(BorderFlags3.FontName)))
        {
            if (!string.IsNullOrEmpty(view.berz()))
            {
                writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869725), null, view.berz());
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935618), null, view.berz());
            }
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955772), null, view.berz());
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955612), null, view.berz());
        }
        // beru() picks between two pooled values. The off value written here is the same one
        // written for berv() below.
        if (view.beru())
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870310), null, StringPool.Lookup(-187747496));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955598), null, StringPool.Lookup(-187747496));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955638), null, StringPool.Lookup(-187747496));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870310), null, StringPool.Lookup(-187848371));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955598), null, StringPool.Lookup(-187848371));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955638), null, StringPool.Lookup(-187848371));
        }
        if (view.berv())
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870280), null, StringPool.Lookup(-187747539));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955668), null, StringPool.Lookup(-187747539));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955707), null, StringPool.Lookup(-187747539));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870280), null, StringPool.Lookup(-187848371));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955668), null, StringPool.Lookup(-187848371));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955707), null, StringPool.Lookup(-187848371));
        }
        if (view.berw())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955756), null, StringPool.Lookup(-187748145));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955756), null, StringPool.Lookup(-187703450));
        }
        // A size of 0.0 writes no size attributes. Any other size is formatted once and written
        // three times with a pooled suffix.
        if (view.besa() != 0.0)
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869832), null, FormatConverter.FormatDouble(view.besa()) + StringPool.Lookup(-187822018));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187929035), null, FormatConverter.FormatDouble(view.besa()) + StringPool.Lookup(-187822018));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187929085), null, FormatConverter.FormatDouble(view.besa()) + StringPool.Lookup(-187822018));
        }
        // When bers is false, the hex color from bert() is written. When it is true, a different
        // attribute is set to a fixed value and no color is written.
        if (!view.bers)
        {
            string value = FormatConverter.ToRgbaHexString(view.bert());
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187747500), null, value);
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187935776), null, StringPool.Lookup(-187809282));
        }
        // Both subscript kinds share one pair of values, and both superscript kinds share another.
        // Any other position writes only the first attribute, set to the none value.
        if (position == TextAlignment.Subscript || position == TextAlignment.SubscriptScaled)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187870626), null, StringPool.Lookup(-187748145));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955798), null, StringPool.Lookup(-187816304));
        }
        else if (position == TextAlignment.Superscript || position == TextAlignment.SuperscriptScaled)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187870626), null, StringPool.Lookup(-187748145));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955798), null, StringPool.Lookup(-187867513));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187870626), null, StringPool.Lookup(-187703450));
        }
        // bery() and berx() write the same attribute name. When both are true it is written twice,
        // and berx()'s value comes last.
        if (view.bery())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955828), null, StringPool.Lookup(-187955684));
        }
        if (view.berx())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955828), null, StringPool.Lookup(-187955486));
        }
        writer.thh();
    }
}
