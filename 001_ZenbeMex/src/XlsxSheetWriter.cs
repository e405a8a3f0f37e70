/*
 * Builds a package archive of XML parts from the document, with renderContext driving page output
 * through the IRenderStep callbacks. WriteWorkbook creates the archive, writes the workbook part
 * with its shared strings and styles, then summary and core properties, runs LayoutUpdater and
 * FieldUpdater over the archive and writes it to the output stream. Parts created with
 * ResolveRelation or AddPart push their writer onto writerStack and become current; a matching
 * PopWriter returns to the parent, so pushes and pops must stay balanced. Per-page state such as
 * merged ranges, conditional ranges and header/footer entries lives in the last PageData of
 * exportContext.
 */
using System;
using System.Text;
using ZenbeMex;

/// <summary>
/// Exports a ZenbeMex document in Xlsx workbook format.
/// </summary>
internal sealed class XlsxSheetWriter : IRenderStep, ITextSource, IDocumentContext2, IWarningSink
{
    /// <summary>
    /// Exports the document to the output stream in Xlsx workbook format.
    /// </summary>
    internal void WriteWorkbook()
    {
        // Replaces the field's default archive with one whose compression level comes from the
        // Xlsx options; ToArchiveLevel throws for an unmapped level before any part is written.
        archive = new PackageArchive(new StringOrderTable(), ToArchiveLevel(GetXlsxOptions().CompressionLevel), EntryNameMapper.None);
        // tempOptions must be set before WriteWorkbookPart, because AddPart reads it for every
        // child part.
        tempOptions = new ExportOptions2(GetXlsxOptions().TempFolder);

        try
        {
            // The workbook part and its children must be complete before the updaters run and the
            // archive is written, which is why these steps come in this order.
            WriteWorkbookPart();

            SummaryInfoWriter.WriteSummary(this);
            WriteCoreProperties();

            LayoutUpdater.Update(archive, IsPrettyFormat());
            FieldUpdater.Update((PackageArchive)archive, IsPrettyFormat());
            archive.WriteArchive(saveContext.outputStream);
        }
        finally
        {
            // Temporary files are removed whether the export succeeds or throws.
            tempOptions.Cleanup();
        }
    }

    /// <summary>
    /// Writes one font element named by the width argument. Each set style flag adds a line, and
    /// the size, color, underline, family, font index and locale are written only when non-zero or
    /// non-empty. The size is skipped when MathUtil.AreClose treats it as 0 with tolerance 0.01.
    /// </summary>
    internal void WriteFontStyle(FontKey format, string width, string space)
    {
        ReportWriter writer = CurrentWriter();
        writer.WriteStartElement(width);

        if (format.IsBold())
            writer.WriteRawLine(StringTable2.Lookup(-2076873746));
        if (format.IsItalic())
            writer.WriteRawLine(StringTable2.Lookup(-2076873754));
        if (format.IsStrikethrough())
            writer.WriteRawLine(StringTable2.Lookup(-2076316669));
        if (format.IsOutline())
            writer.WriteRawLine(StringTable2.Lookup(-2076997581));
        if (format.IsShadow())
            writer.WriteRawLine(StringTable2.Lookup(-2077014539));
        if (!MathUtil.AreClose(format.GetSize(), (double)0, 0.01))
            writer.WriteNumber(StringTable2.Lookup(-2077014530), format.GetSize());

        if (format.GetColor() != null && !format.GetColor().IsEmpty())
            WriteColorElement(format.GetColor(), StringTable2.Lookup(-2076904382));

        if (format.GetUnderline() != 0)
            writer.WriteValueElement(StringTable2.Lookup(-2076887466), MessageLookup.GetMessage(format.GetUnderline()));
        // The font name goes under the element named by space and is written for every font, even
        // when all other properties are omitted.
        writer.WriteValueElement(space, format.GetName());
        if (format.GetFamily() != 0)
            writer.WriteNumber(StringTable2.Lookup(-2076404349), (double)format.GetFamily());

        if (format.GetFontIndex() > 0)
            writer.WriteNumber(StringTable2.Lookup(-2076316524), format.GetFontIndex());

        if (format.GetLocale() != 0)
            writer.WriteValueElement(StringTable2.Lookup(-2076764274), EnumTextMapper.FormatScriptPosition(format.GetLocale()));

        writer.WriteFullEndElementNamed(width);
    }

    /// <summary>
    /// Writes the element with a single attribute whose value is ReportWriter.FormatRgb(color).
    /// </summary>
    internal void WriteColorElement(ColorValue2 color, string name)
    {
        CurrentWriter().WriteElement(name, StringTable2.Lookup(-2076429868), ReportWriter.FormatRgb(color));
    }

    /// <summary>
    /// Deduplicates images by a hash of their bytes. A blob seen for the first time is stored in
    /// the archive under a numbered name and cached; every call then adds a relationship from the
    /// current part to that name and returns what AddRelationship returns.
    /// </summary>
    internal string RegisterImage(byte[] data, ImageFormat3 type)
    {
        ShapeContext2 digest = BlobHasher.Compute(data);
        var link = imageCache[digest];
        if (link == null)
        {
            // When no type is given (0), the format is detected from the data itself.
            if (type == 0)
                type = ImageCodecHelper.DetectFormat(data);
            // Dib data gets a header built by UnitFormatter.BuildFileHeader before storing; the
            // digest was taken earlier, so the cache key is the hash of the original bytes.
            if (type == ImageFormat3.Dib)
                data = UnitFormatter.BuildFileHeader(data);

            // imageCount grows only for new images, so names are numbered 1, 2, 3 in first-seen
            // order.
            imageCount++;
            string name = StringTable2.Lookup(-2076685912) + imageCount;
            var image = ChartContext3.CreateImageEntry(type, data, name);

            GetWorkbook().GetEntries().Add(image);

            link = image.GetName();
            imageCache.Add(digest, link);
        }
        // Runs for cached images too, so two parts that use the same image each get their own
        // relationship to one shared entry.
        var mediaFile = CurrentWriter().GetSource().GetRelationships().AddRelationship(StringTable2.Lookup(-2077013035), link, false);

        return mediaFile;
    }

    /// <summary>
    /// Creates a writer on a new entry with no parent and does not push it, so it never becomes
    /// CurrentWriter; the caller owns it.
    /// </summary>
    internal ReportWriter CreateWriter(string format, string put, string mar)
    {
        return new ReportWriter(archive.CreateEntry(null, format, put, mar), IsPrettyFormat(), GetWarningCallback());
    }

    /// <summary>
    /// Saves the current writer, which is null on the first push, so PopWriter can restore it.
    /// </summary>
    internal void PushWriter(ReportWriter zipPart)
    {
        writerStack.Push(currentWriter);
        currentWriter = zipPart;
    }

    internal void PopWriter()
    {
        // Must pair with an earlier PushWriter; Stack.Pop throws InvalidOperationException when
        // the stack is empty.
        currentWriter = writerStack.Pop();
    }

    /// <summary>
    /// Adds a child of the current part and makes its writer current, so the caller must call
    /// PopWriter when done; returns the file name from CreateEntry.
    /// </summary>
    internal string ResolveRelation(string format, string put, string mar)
    {
        return AddPart(CurrentWriter().GetSource(), format, put, mar);
    }

    private string AddPart(ArchiveEntry parent, string format, string put, string mar)
    {
        string fileName;
        var part = GetWorkbook().CreateEntry(parent, format, put, mar, out fileName);

        // Only parts created here get the temp folder; the workbook entry and CreateWriter entries
        // do not.
        if (tempOptions.IsUsingTempFolder())
            part.SetTempFolder(tempOptions.GetTempFolder());

        PushWriter(new ReportWriter(part, GetXlsxOptions().PrettyFormat, GetWarningCallback()));

        return fileName;
    }

    /// <summary>
    /// The workbook writer stays current while WriteWorkbookContent converts the pages. Each sheet
    /// part is pushed on top of it in StartPage and popped in EndPage, so AddSheet writes into the
    /// workbook part.
    /// </summary>
    private void WriteWorkbookPart()
    {
        ArchiveEntry workbookPart = CreateWorkbookEntry();

        PushWriter(new ReportWriter(workbookPart, GetXlsxOptions().PrettyFormat, GetWarningCallback()));

        WriteWorkbookContent();
        // Shared strings are read from exportContext only after the pages have been converted.
        WriteSharedStrings();
        StylesWriter.Write(this, exportContext.GetStyles());

        // Restores the writer that was current before this method, null at the top level.
        PopWriter();
    }

    private void WriteWorkbookContent()
    {
        var writer = CurrentWriter();
        writer.WritePart(StringTable2.Lookup(-2076685870));

        // The generator comment is written only when ExportGeneratorName is set.
        if (GetXlsxOptions().ExportGeneratorName)
            writer.WriteComment(string.Format(StringTable2.Lookup(-2076419927), StringTable2.Lookup(-2076419888)));

        WriteWorkbookProperties();

        writer.WriteStartElement(StringTable2.Lookup(-2076685885));
        // Each page's StartPage, WriteContent and EndPage run inside this call, so every AddSheet
        // entry lands inside this element.
        renderContext.ConvertNodes(GetDocument(), this);
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685885));

        writer.EndDocument();
    }

    private void WriteWorkbookProperties()
    {
        var writer = CurrentWriter();

        writer.WriteStartElement(StringTable2.Lookup(-2076685826));
        writer.WriteElement(StringTable2.Lookup(-2076685842),
                         StringTable2.Lookup(-2076686317), StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076686323), StringTable2.Lookup(-2076847721),
                         StringTable2.Lookup(-2076686273), StringTable2.Lookup(-2076686291), StringTable2.Lookup(-2076686247), StringTable2.Lookup(-2076686258));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685826));
    }

    private void WriteSharedStrings()
    {
        // ResolveRelation pushes the new part's writer, so CurrentWriter below is the
        // shared-strings part, and the PopWriter at the end returns to the workbook writer.
        ResolveRelation(StringTable2.Lookup(-2076686214), StringTable2.Lookup(-2076686238), StringTable2.Lookup(-2076686122));

        var writer = CurrentWriter();
        writer.WriteStartDocument(StringTable2.Lookup(-2076685506));
        writer.WriteStringAttribute(StringTable2.Lookup(-2076910360), ContentTypes.GetMainNamespace());
        // The same count is written to two attributes.
        writer.WriteIntAttribute(StringTable2.Lookup(-2076872715), exportContext.GetSharedStrings().Count);
        writer.WriteIntAttribute(StringTable2.Lookup(-2076685516), exportContext.GetSharedStrings().Count);

        foreach (IBuildContext font in exportContext.GetSharedStrings())
            WriteSharedString(font);

        CurrentWriter().EndDocument();

        PopWriter();
    }

    /// <summary>
    /// Writes one string item with one run per run node. A run whose escaped text fails
    /// StringHelper.IsValid is skipped entirely, so an item can end up with no runs.
    /// </summary>
    private void WriteSharedString(IBuildContext font)
    {
        var writer = CurrentWriter();

        writer.WriteStartElement(StringTable2.Lookup(-2076685478));

        foreach (IRunNode property in font.GetRuns())
        {
            string fontName = writer.EscapeText(property.GetText());

            if (StringHelper.IsValid(fontName))
            {
                writer.WriteStartElement(StringTable2.Lookup(-2076887506));
                WriteFontStyle(property.GetFont(), StringTable2.Lookup(-2076316807), StringTable2.Lookup(-2076685487));
                writer.WriteStartElement(StringTable2.Lookup(-2076887458));

                // Only text whose first or last character is at or below ' ' (spaces, tabs,
                // newlines, control characters) gets the extra attribute.
                if (fontName[0] <= ' ' || fontName[fontName.Length - 1] <= ' ')
                    writer.WriteStringAttribute(StringTable2.Lookup(-2076722233), StringTable2.Lookup(-2076722185));

                // The text was already escaped by EscapeText above.
                writer.WriteEscapedString(fontName);
                writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076887458));
                writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076887506));
            }
        }

        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685478));
    }

    private void WriteSheetViews()
    {
        var writer = CurrentWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076685491));

        // The first attribute gets null unless the page is right-to-left; the second takes one of
        // two values depending on whether this is the first sheet (GetCount() == 0, which AddSheet
        // numbers as sheet 1).
        writer.WriteElement(StringTable2.Lookup(-2076685444),
            StringTable2.Lookup(-2076685460), GetCurrentPage().GetInfo().IsRightToLeft() ? StringTable2.Lookup(-2076898735) : null,
            StringTable2.Lookup(-2076685422), (GetCurrentPage().GetCount() == 0) ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076685440), StringTable2.Lookup(-2076847721));

        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685491));
    }

    private void WriteSheetFormat()
    {
        CurrentWriter().WriteElement(StringTable2.Lookup(-2076685397),
            StringTable2.Lookup(-2076685345), NumberFormatter3.FormatDouble(exportContext.GetDefaultRowHeight()));
    }

    /// <summary>
    /// Writes one column element per index below GetPageCount(). Each element covers a single
    /// 1-based column, with the number passed twice, a width from ToColumnWidth rounded to 4
    /// decimals, and the default style index.
    /// </summary>
    private void WriteColumns(ReportWriter writer)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076190655));

        for (int i = 0; i < GetCurrentPage().GetPageCount(); i++)
        {
            int columnNumber = i + 1;
            string columnNo = columnNumber.ToString();

            double columnSize = ToColumnWidth(GetCurrentPage().GetInfo().GetColumnWidths()[i]);

            writer.WriteElement(StringTable2.Lookup(-2076764499),
                StringTable2.Lookup(-2076906749), columnNo,
                StringTable2.Lookup(-2076906731), columnNo,
                StringTable2.Lookup(-2076904362), NumberFormatter3.FormatDouble(columnSize, 4),
                StringTable2.Lookup(-2076937115), exportContext.GetStyles().GetDefaultStyleIndex());
        }

        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076190655));
    }

    private double ToColumnWidth(double value)
    {
        // Scales a stored width by 2.6523 and divides by the context's character width; e.g. 100
        // with a character width of 7 gives 2.6523*100/7 ≈ 37.89.
        return 2.6523*value / exportContext.GetCharWidth();
    }

    /// <summary>
    /// Writes the ranges that AddMergedRange collected while the rows were written; EndPage calls
    /// this after the rows close, and nothing is written when none were collected.
    /// </summary>
    private void WriteMergeCells()
    {
        if (GetCurrentPage().GetNames().Count == 0)
            return;

        var writer = CurrentWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076685376));
        writer.WriteIntAttribute(StringTable2.Lookup(-2076872715), GetCurrentPage().GetNames().Count);

        foreach (string ref_ in GetCurrentPage().GetNames())
            writer.WriteElement(StringTable2.Lookup(-2076685321), StringTable2.Lookup(-2077024447), ref_);

        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685376));
    }

    /// <summary>
    /// Clamps negative margins to 0 and, when a header or footer exists, grows the top or bottom
    /// margin to fit its distance plus height. Example: header distance 36, height 30 and top
    /// margin 20 give 66; on a 792-point page the cap is 261.36, so 66 stands.
    /// </summary>
    private void WritePageMargins()
    {
        ZenbeMex.PageSetup pageSetup = GetCurrentPage().GetPageSetup();
        ReportWriter writer = CurrentWriter();

        double headerHeight = GetHeaderFooterHeight(true);
        double footerHeight = GetHeaderFooterHeight(false);
        // If the grown margin passes this cap, it falls back to the larger of the set margin and
        // the cap, so a set margin that was already bigger is kept.
        double max = 0.33 * pageSetup.PageHeight;

        double topMargin = System.Math.Max(pageSetup.TopMargin, 0);
        double bottomMargin = System.Math.Max(pageSetup.BottomMargin, 0);

        double leftMargin = System.Math.Max(pageSetup.LeftMargin, 0);
        double rightMargin = System.Math.Max(pageSetup.RightMargin, 0);
        double headerMargin = System.Math.Max(pageSetup.HeaderDistance, 0);
        double footerMargin = System.Math.Max(pageSetup.FooterDistance, 0);

        if (!MathUtil.AreEqual(headerHeight, 0) && topMargin < headerMargin + headerHeight)
        {
            topMargin = headerMargin + headerHeight;
            if (topMargin > max)
                topMargin = System.Math.Max(pageSetup.TopMargin, max);
        }

        if (!MathUtil.AreEqual(footerHeight, 0) && bottomMargin < footerMargin + footerHeight)
        {
            bottomMargin = footerMargin + footerHeight;
            if (bottomMargin > max)
                bottomMargin = System.Math.Max(pageSetup.BottomMargin, max);
        }

        // Margins are held in points and converted to inches only when written.
        writer.WriteStartElement(StringTable2.Lookup(-2076685337));
        writer.WriteDoubleAttribute(StringTable2.Lookup(-2076939395), UnitConverter.PointsToInches(leftMargin));
        writer.WriteDoubleAttribute(StringTable2.Lookup(-2076799633), UnitConverter.PointsToInches(rightMargin));
        writer.WriteDoubleAttribute(StringTable2.Lookup(-2076939414), UnitConverter.PointsToInches(topMargin));
        writer.WriteDoubleAttribute(StringTable2.Lookup(-2076799589), UnitConverter.PointsToInches(bottomMargin));
        writer.WriteDoubleAttribute(StringTable2.Lookup(-2076982218), UnitConverter.PointsToInches(headerMargin));
        writer.WriteDoubleAttribute(StringTable2.Lookup(-2076982213), UnitConverter.PointsToInches(footerMargin));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685337));
    }

    /// <summary>
    /// All collected ranges go into one rule as a single space-separated list from
    /// GetConditionalRanges; nothing is written when the list is empty.
    /// </summary>
    private void WriteConditionalFormatting()
    {
        if (GetCurrentPage().GetRecords().Count == 0)
            return;

        var writer = CurrentWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076685803));
        writer.WriteElement(StringTable2.Lookup(-2076685767),
            StringTable2.Lookup(-2076685778), GetConditionalRanges(),
            StringTable2.Lookup(-2076685734), StringTable2.Lookup(-2076898735));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076685803));
    }

    /// <summary>
    /// Takes the largest Scale() among the non-null header entries (or footer entries) and adds 8
    /// when that maximum is non-zero; e.g. heights 20 and 35 give 43, and none gives 0. An array
    /// index that is not one of the six known types makes IsHeader throw.
    /// </summary>
    private double GetHeaderFooterHeight(bool header)
    {
        if (GetHeaderFooters() == null)
            return 0;

        double result = 0;

        for (int type = 0; type < GetHeaderFooters().Length; type++)
        {
            if (GetHeaderFooters()[type] != null &&
                IsHeader((ZenbeMex.HeaderFooterType)type) == header &&
                GetHeaderFooters()[type].Scale() > result)
                result = GetHeaderFooters()[type].Scale();
        }

        return result + (!MathUtil.AreEqual(result, 0) ? 8 : 0);
    }

    private static bool IsHeader(ZenbeMex.HeaderFooterType type)
    {
        switch (type)
        {
            case ZenbeMex.HeaderFooterType.HeaderEven:
            case ZenbeMex.HeaderFooterType.HeaderPrimary:
            case ZenbeMex.HeaderFooterType.HeaderFirst:
                return true;

            case ZenbeMex.HeaderFooterType.FooterEven:
            case ZenbeMex.HeaderFooterType.FooterPrimary:
            case ZenbeMex.HeaderFooterType.FooterFirst:
                return false;

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// A recognized paper size is written as its code. Otherwise width and height are written as
    /// custom values with a unit suffix. Orientation in both branches comes from width &gt; height,
    /// so a square page takes the second value.
    /// </summary>
    private void WritePageSetup()
    {
        ZenbeMex.PageSetup pageSetup = GetCurrentPage().GetPageSetup();
        PointCode paperSize = GetPaperSize(pageSetup.PageWidth, pageSetup.PageHeight);

        if (paperSize == 0)
        {
            CurrentWriter().WriteElement(StringTable2.Lookup(-2076685759),
                StringTable2.Lookup(-2076685711), NumberFormatter3.FormatInvariant(pageSetup.PageWidth) + StringTable2.Lookup(-2076874063),
                StringTable2.Lookup(-2076685728), NumberFormatter3.FormatInvariant(pageSetup.PageHeight) + StringTable2.Lookup(-2076874063),
                StringTable2.Lookup(-2076906695), pageSetup.PageWidth > pageSetup.PageHeight ? StringTable2.Lookup(-2076323776) : StringTable2.Lookup(-2076323728));
        }
        else
        {
            CurrentWriter().WriteElement(StringTable2.Lookup(-2076685759),
                StringTable2.Lookup(-2076685674), ((int)paperSize).ToString(),
                StringTable2.Lookup(-2076906695), pageSetup.PageWidth > pageSetup.PageHeight ? StringTable2.Lookup(-2076323776) : StringTable2.Lookup(-2076323728));
        }
    }

    /// <summary>
    /// Swaps the sides so the lookup always sees the shorter one first, e.g. 842x595 and 595x842
    /// give the same code; WritePageSetup treats 0 as no match.
    /// </summary>
    private static PointCode GetPaperSize(double width, double height)
    {
        if (width > height)
        {
            double temp = width;
            width = height;
            height = temp;
        }

        return MessageLookup.LookupPointCode(width, height);
    }

    private string GetConditionalRanges()
    {
        var builder = new System.Text.StringBuilder();
        foreach (CellRangeRef range in GetCurrentPage().GetRecords())
        {
            if (builder.Length > 0)
                builder.Append(' ');
            builder.Append(range.ToReference());
        }

        return builder.ToString();
    }

    private void WriteDrawing()
    {
        // No element is written for a page with no marks; otherwise shapeExporter renders the
        // marks and its result becomes the element's attribute value.
        if (GetCurrentPage().GetMarks().Count == 0)
            return;

        string data = shapeExporter.WriteItems(GetCurrentPage().GetMarks());
        CurrentWriter().WriteElement(StringTable2.Lookup(-2076312160), StringTable2.Lookup(-2076318540), data);
    }

    /// <summary>
    /// Primary entries default to the shared empty ShapeKey. The even pair and the first pair are
    /// each written, and their flag attribute set, only when at least one side differs from the
    /// primary; otherwise both are nulled so WriteHeaderFooterItem skips them.
    /// </summary>
    private void WriteHeaderFooter()
    {
        if (GetHeaderFooters() == null || IsHeaderFooterEmpty())
            return;

        ShapeKey primaryHeader = GetHeaderFooters()[(int)ZenbeMex.HeaderFooterType.HeaderPrimary] ?? ShapeKey.GetEmpty();
        ShapeKey primaryFooter = GetHeaderFooters()[(int)ZenbeMex.HeaderFooterType.FooterPrimary] ?? ShapeKey.GetEmpty();

        var firstHeader = GetHeaderFooters()[(int)ZenbeMex.HeaderFooterType.HeaderFirst];
        var firstFooter = GetHeaderFooters()[(int)ZenbeMex.HeaderFooterType.FooterFirst];
        var evenHeader = GetHeaderFooters()[(int)ZenbeMex.HeaderFooterType.HeaderEven];
        var evenFooter = GetHeaderFooters()[(int)ZenbeMex.HeaderFooterType.FooterEven];

        CurrentWriter().WriteStartElement(StringTable2.Lookup(-2076685690));

        // E.g. an even header equal to the primary and an even footer that is null write no flag
        // and no even elements.
        if ((evenHeader == null || evenHeader.Equals(primaryHeader)) &&
            (evenFooter == null || evenFooter.Equals(primaryFooter)))
        {
            evenHeader = null;
            evenFooter = null;
        }
        else
        {
            CurrentWriter().WriteBoolAttribute(StringTable2.Lookup(-2076685653), true);
        }

        if ((firstHeader == null || firstHeader.Equals(primaryHeader)) &&
            (firstFooter == null || firstFooter.Equals(primaryFooter)))
        {
            firstHeader = null;
            firstFooter = null;
        }
        else
        {
            CurrentWriter().WriteBoolAttribute(StringTable2.Lookup(-2076685604), true);
        }

        WriteHeaderFooterItem(ZenbeMex.HeaderFooterType.HeaderPrimary, primaryHeader);
        WriteHeaderFooterItem(ZenbeMex.HeaderFooterType.FooterPrimary, primaryFooter);
        WriteHeaderFooterItem(ZenbeMex.HeaderFooterType.HeaderEven, evenHeader);
        WriteHeaderFooterItem(ZenbeMex.HeaderFooterType.FooterEven, evenFooter);
        WriteHeaderFooterItem(ZenbeMex.HeaderFooterType.HeaderFirst, firstHeader);
        WriteHeaderFooterItem(ZenbeMex.HeaderFooterType.FooterFirst, firstFooter);

        CurrentWriter().WriteFullEndElementNamed(StringTable2.Lookup(-2076685690));
    }

    private void WriteHeaderFooterItem(ZenbeMex.HeaderFooterType type, ShapeKey content)
    {
        // Skips null and the shared empty instance, compared by reference, so a defaulted primary
        // writes nothing.
        if (content == null || ReferenceEquals(content, ShapeKey.GetEmpty()))
            return;

        string element = GetHeaderFooterElement(type);
        CurrentWriter().WriteStartElement(element);
        CurrentWriter().WriteEscapedString(content.Name());
        CurrentWriter().WriteFullEndElementNamed(element);
    }

    /// <summary>
    /// True when every slot is null or the shared empty instance, which lets WriteHeaderFooter skip
    /// the whole element.
    /// </summary>
    private bool IsHeaderFooterEmpty()
    {
        foreach (ShapeKey content in GetHeaderFooters())
            if (content != null && !ReferenceEquals(content, ShapeKey.GetEmpty()))
                return false;

        return true;
    }

    /// <summary>
    /// Maps each of the six types to its element name and throws for any other value.
    /// </summary>
    private static string GetHeaderFooterElement(ZenbeMex.HeaderFooterType type)
    {
        switch (type)
        {
            case ZenbeMex.HeaderFooterType.HeaderEven: return StringTable2.Lookup(-2076685625);
            case ZenbeMex.HeaderFooterType.HeaderPrimary: return StringTable2.Lookup(-2076685578);
            case ZenbeMex.HeaderFooterType.FooterEven: return StringTable2.Lookup(-2076685594);
            case ZenbeMex.HeaderFooterType.FooterPrimary: return StringTable2.Lookup(-2076685035);
            case ZenbeMex.HeaderFooterType.HeaderFirst: return StringTable2.Lookup(-2076685051);
            case ZenbeMex.HeaderFooterType.FooterFirst: return StringTable2.Lookup(-2076685013);

            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076684967));
        }
    }

    /// <summary>
    /// Collects shapes from every header/footer slot, each tagged with GetShapeId, and writes a
    /// single element only when at least one shape exists.
    /// </summary>
    private void WriteLegacyDrawing()
    {
        if (GetHeaderFooters() == null)
            return;

        System.Collections.Generic.List<ShapeRecord2> shapeContainer = new System.Collections.Generic.List<ShapeRecord2>();

        for (int type = 0; type < GetHeaderFooters().Length; type++)
        {
            var hf = GetHeaderFooters()[type];
            var hfType = (ZenbeMex.HeaderFooterType)type;
            if (hf == null || hf.Shapes() == null)
                continue;

            for (int pos = 0; pos < hf.Shapes().Length; pos++)
            {
                var shape = hf.Shapes()[pos];

                if (shape == null)
                    continue;

                string ref_ = GetShapeId(hfType, pos);
                shapeContainer.Add(new ShapeRecord2(shape, ref_));
            }
        }

        if (shapeContainer.Count == 0)
            return;

        string data = shapeExporter.WriteShapeList(shapeContainer);
        CurrentWriter().WriteElement(StringTable2.Lookup(-2076684930), StringTable2.Lookup(-2076318540), data);
    }

    /// <summary>
    /// Builds the id from a position letter (L, C or R by pos), then H or F, then an optional first
    /// or even suffix; e.g. HeaderPrimary at pos 2 gives "RH". A pos outside 0 to 2 throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string GetShapeId(ZenbeMex.HeaderFooterType type, int pos)
    {
        var hfType = type;
        bool isHeader = IsHeader(type);
        bool isFirst = hfType == ZenbeMex.HeaderFooterType.HeaderFirst ||
                       hfType == ZenbeMex.HeaderFooterType.FooterFirst;
        bool isEven = hfType == ZenbeMex.HeaderFooterType.HeaderEven ||
            hfType == ZenbeMex.HeaderFooterType.FooterEven;

        return alignmentChars[pos].ToString() + (isHeader ? 'H' : 'F') +
            (isFirst ? StringTable2.Lookup(-2076684960) : string.Empty) +
            (isEven ? StringTable2.Lookup(-2076684900) : string.Empty);
    }

    /// <summary>
    /// Runs in EndPage after PopWriter, so the entry goes into the workbook part. The number is
    /// GetCount()+1, the same expression CreateSheetPart uses for the part name; e.g. a count of 0
    /// gives sheet 1.
    /// </summary>
    private void AddSheet(string image)
    {
        int pageNumber = GetCurrentPage().GetCount() + 1;

        CurrentWriter().WriteElement(StringTable2.Lookup(-2076684919),
            StringTable2.Lookup(-2076914704), string.Format(StringTable2.Lookup(-2076684923), pageNumber.ToString()),
            StringTable2.Lookup(-2076684874), pageNumber.ToString(),
            StringTable2.Lookup(-2076318540), image);
    }

    private static ArchiveLevel ToArchiveLevel(ZenbeMex.Saving.CompressionLevel compressionLevel)
    {
        // Maps each of the four compression levels to an archive level and throws
        // ArgumentOutOfRangeException for any other value.
        switch (compressionLevel)
        {
            case ZenbeMex.Saving.CompressionLevel.SuperFast:
                return ArchiveLevel.BestSpeed;

            case ZenbeMex.Saving.CompressionLevel.Fast:
                return ArchiveLevel.Fast;

            case ZenbeMex.Saving.CompressionLevel.Normal:
                return ArchiveLevel.Normal;

            case ZenbeMex.Saving.CompressionLevel.Maximum:
                return ArchiveLevel.BestCompression;

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private ArchiveEntry CreateWorkbookEntry()
    {
        // Created with no parent, as the archive's top-level workbook entry.
        return GetWorkbook().CreateEntry(null, StringTable2.Lookup(-2076684896), StringTable2.Lookup(-2076684855), StringTable2.Lookup(-2077011095));
    }

    private string CreateSheetPart()
    {
        // The part name uses GetCount()+1; ResolveRelation pushes the sheet writer, which stays
        // current until EndPage pops it.
        string format = string.Format(StringTable2.Lookup(-2076685256), (GetCurrentPage().GetCount()+1));
        return ResolveRelation(format, StringTable2.Lookup(-2076685222), StringTable2.Lookup(-2076685174));
    }

    private void WriteCoreProperties()
    {
        // Uses CreateWriter, which does not push, so CurrentWriter is unchanged by writing these
        // properties.
        var docPropsWriter = CreateWriter(
            StringTable2.Lookup(-2076708421),
            StringTable2.Lookup(-2076708446),
            StringTable2.Lookup(-2076706247));

        var props = GetDocument().BuiltInDocumentProperties;
        CorePropertiesWriter.Write(docPropsWriter,
            props.Title,
            props.Subject,
            props.Author,
            props.Keywords,
            props.Comments,
            props.LastSavedBy,
            props.RevisionNumber.ToString(),
            props.LastPrinted,
            props.CreatedTime,
            props.LastSavedTime,
            props.Category,
            props.ContentStatus,
            props[StringTable2.Lookup(-2076321689)].Value.ToString(),
            props[StringTable2.Lookup(-2076321667)].Value.ToString());
    }

    /// <summary>
    /// Ranges must arrive grouped by row, since a new row element begins whenever the row changes;
    /// an empty list writes no row at all.
    /// </summary>
    private void WriteRows(System.Collections.Generic.List<LineBox> mergedRanges)
    {
        int prevRow = -1;
        double prevHeight = Double.NaN;
        foreach (var mergedRange in mergedRanges)
        {
            // A new row closes the previous one, if any, and opens the next with its height taken
            // from the page's heights list.
            if (mergedRange.GetRow() != prevRow)
            {
                if (prevRow >= 0)
                    EndRow();

                prevRow = mergedRange.GetRow();
                prevHeight = GetCurrentPage().GetHeights()[prevRow];
                StartRow(prevRow, prevHeight);
            }

            WriteCell(mergedRange);
        }

        if (prevRow >= 0)
            EndRow();
    }

    /// <summary>
    /// Entries with a negative column write nothing, not even a highlight. The highlight is
    /// recorded before the style-only branch, so style-only cells can still be highlighted.
    /// </summary>
    private void WriteCell(LineBox mergedRange)
    {
        if (mergedRange.GetColumn() < 0)
            return;

        if (mergedRange.IsHighlighted())
            AddConditionalCell(mergedRange.GetRow(), mergedRange.GetColumn());

        if (mergedRange.IsStyleOnly())
        {
            WriteStyledCells(mergedRange.GetRow(), mergedRange.GetColumn(), mergedRange.GetColumnSpan(), mergedRange.GetStyleIndex());
            return;
        }

        // Spans over 1 are recorded for the merge list written in EndPage; the value goes only
        // into the top-left cell.
        if (mergedRange.GetRowSpan() > 1 || mergedRange.GetColumnSpan() > 1)
            AddMergedRange(mergedRange.GetRow(), mergedRange.GetColumn(), mergedRange.GetRowSpan(), mergedRange.GetColumnSpan());

        CurrentWriter().WriteStartElement(StringTable2.Lookup(-2076896413));
        CurrentWriter().WriteStringAttribute(StringTable2.Lookup(-2076887506), CellReferenceHelper.GetReference(mergedRange.GetRow(), mergedRange.GetColumn()));

        if (mergedRange.GetValueType() != null)
            CurrentWriter().WriteStringAttribute(StringTable2.Lookup(-2076887458), mergedRange.GetValueType());

        // The style attribute is left out when it is the default style.
        if (mergedRange.GetStyleIndex() != exportContext.GetStyles().GetDefaultStyleIndex())
            CurrentWriter().WriteIntAttribute(StringTable2.Lookup(-2076887514), mergedRange.GetStyleIndex());
        if (mergedRange.GetValue() != null)
            CurrentWriter().WriteElementString(StringTable2.Lookup(-2076887474),  mergedRange.GetValue());

        CurrentWriter().WriteFullEndElementNamed(StringTable2.Lookup(-2076896413));

        // The rest of the first row of a multi-column span is written as styled empty cells, e.g.
        // column 2 with span 3 adds columns 3 and 4.
        if (mergedRange.GetColumnSpan() > 1)
            WriteStyledCells(mergedRange.GetRow(), mergedRange.GetColumn() + 1, mergedRange.GetColumnSpan() - 1, mergedRange.GetStyleIndex());
    }

    /// <summary>
    /// Writes colSpan empty cells from col carrying only the style index, and nothing at all when
    /// xf is the default style.
    /// </summary>
    private void WriteStyledCells(int row, int col, int colSpan, int xf)
    {
        if (xf == exportContext.GetStyles().GetDefaultStyleIndex())
            return;

        for (int i = 0; i < colSpan; i++)
        {
            CurrentWriter().WriteElement(StringTable2.Lookup(-2076896413),
                StringTable2.Lookup(-2076887506), CellReferenceHelper.GetReference(row, col +i),
                StringTable2.Lookup(-2076887514), xf.ToString());
        }
    }

    /// <summary>
    /// Tries to extend one of the last ten recorded ranges before adding a new single cell. A
    /// one-column range ending just above this cell gains a row, and a one-row range ending just
    /// left of it gains a column; e.g. a range at row 4, column 2 with one row absorbs row 5,
    /// column 2. Adjacent ranges older than the last ten are not extended.
    /// </summary>
    private void AddConditionalCell(int row, int col)
    {
        int count = GetCurrentPage().GetRecords().Count;

        for (int i = count - 1; i >= System.Math.Max(count - 10, 0); i--)
        {
            CellRangeRef existingRange = GetCurrentPage().GetRecords()[i];

            if (existingRange.GetRow() + existingRange.GetRowCount() == row &&
                existingRange.GetColumn() == col && existingRange.GetColumnCount() == 1)
            {
                existingRange.SetRowCount(existingRange.GetRowCount() + 1);
                return;
            }

            if (existingRange.GetColumn() + existingRange.GetColumnCount() == col &&
                existingRange.GetRow() == row && existingRange.GetRowCount() == 1)
            {
                existingRange.SetColumnCount(existingRange.GetColumnCount() + 1);
                return;
            }
        }

        GetCurrentPage().GetRecords().Add(new CellRangeRef(row, col));
    }

    private void AddMergedRange(int row, int col, int rowSpan, int colSpan)
    {
        // Bounds are inclusive: row 3, column 1 with row span 2 and column span 3 covers rows 3 to
        // 4 and columns 1 to 3.
        var mergedRange = CellRangeRef.FormatReference(row, col, row + rowSpan - 1, col + colSpan - 1);
        GetCurrentPage().GetNames().Add(mergedRange);
    }

    private void StartRow(int row, double height)
    {
        CurrentWriter().WriteStartElement(StringTable2.Lookup(-2076764489));
        // Rows are written 1-based; the height and its companion attribute are added only when the
        // height is not NaN.
        CurrentWriter().WriteIntAttribute(StringTable2.Lookup(-2076887506), row + 1);

        if (!Double.IsNaN(height))
        {
            CurrentWriter().WriteDoubleAttribute(StringTable2.Lookup(-2076685058), height);
            CurrentWriter().WriteStringAttribute(StringTable2.Lookup(-2076685067), StringTable2.Lookup(-2076898735));
        }
    }

    private void EndRow()
    {
        CurrentWriter().WriteFullEndElementNamed(StringTable2.Lookup(-2076764489));
    }

    /// <summary>
    /// Pushes the sheet part's writer and leaves an element open for rows, which EndPage closes, so
    /// WriteContent must run between them.
    /// </summary>
    void IRenderStep.StartPage()
    {
        sheetPartName = CreateSheetPart();
        ReportWriter writer = CurrentWriter();
        writer.WritePart(StringTable2.Lookup(-2076684518));
        WriteSheetViews();
        WriteSheetFormat();
        WriteColumns(writer);
        writer.WriteStartElement(StringTable2.Lookup(-2076684534));
    }

    void IRenderStep.WriteContent()
    {
        WriteRows(GetCurrentPage().GetItems());
        // The page's items are set to null once their rows are written.
        GetCurrentPage().SetItems(null);
    }

    /// <summary>
    /// Closes the rows element, writes the trailing sections in a fixed order, ends the document,
    /// pops back to the workbook writer and adds the sheet entry there.
    /// </summary>
    void IRenderStep.EndPage()
    {
        CurrentWriter().WriteFullEndElementNamed(StringTable2.Lookup(-2076684534));
        WriteMergeCells();
        WritePageMargins();
        WritePageSetup();
        WriteHeaderFooter();
        WriteConditionalFormatting();
        WriteDrawing();
        WriteLegacyDrawing();
        CurrentWriter().EndDocument();

        PopWriter();

        AddSheet(sheetPartName);
    }

    System.Collections.Generic.IList<string> ITextSource.GetUsedNames()
    {
        // The list is created on first request and the same instance is returned afterwards.
        if (usedNames == null)
            usedNames = new System.Collections.Generic.List<string>();

        return usedNames;
    }

    public bool IsPartialExport()
    {
        return false;
    }

    public string EncodeBytes(byte[] data)
    {
        // Passing type 0 makes RegisterImage detect the format from the bytes.
        return RegisterImage(data, 0);
    }

    public string EncodeText(string url)
    {
        return CurrentWriter().GetSource().GetRelationships().AddRelationship(StringTable2.Lookup(-2077013035), UriPathHelper.EscapeIfNeeded(url), true);
    }

    /// <summary>
    /// When SpecifierCodec returns no code, null is returned and a warning carries the color in
    /// hex. Its alpha becomes ~alpha &amp; 0xFF, e.g. 0x00 gives 0xFF and 0x40 gives 0xBF.
    /// </summary>
    string ITextSource.FormatColor(ColorValue2 cellColor)
    {
        string style = SpecifierCodec.FormatCode(cellColor);
        if (style == null)
        {
            ColorValue2 c = new ColorValue2((int) (~cellColor.GetAlpha() & 0x00FF), cellColor);
            string color = NumberFormatter3.ToHex(c.ToArgb());
            string message = string.Format(
                    StringTable2.Lookup(-2076422101),
                    StringTable2.Lookup(-2076686049),
                    StringTable2.Lookup(-2076736050) + color);
            RaiseWarning(WarningType.MajorFormattingLoss, message);
        }

        return style;
    }

    string ITextSource.GetDrawingName(int docDiagramDrawing)
    {
        return null;
    }

    SaveContext ITextSource.GetSaveOptions()
    {
        return GetExportContext();
    }

    string ITextSource.GetTypeName()
    {
        return StringTable2.Lookup(-2076684486);
    }

    string ITextSource.GetContentTypeName()
    {
        return StringTable2.Lookup(-2076662133);
    }

    bool ITextSource.IsFixedLayout()
    {
        return false;
    }

    string IDocumentContext2.Normalize(string url)
    {
        // The last argument is true only when the url is not a prefixed path according to
        // UriPathHelper.
        string relationship = CurrentWriter().GetSource().GetRelationships().AddRelationship(StringTable2.Lookup(-2077012611), url, !UriPathHelper.IsPrefixedPath(url));
        return relationship;
    }

    public ElementWriter3 GetLoader()
    {
        return CurrentWriter();
    }

    public CompatMode GetResolver()
    {
        return CompatMode.Standard;
    }

    public int NextId()
    {
        return 0;
    }

    void IWarningSink.ApplyFontProperties(FontProperties old)
    {
    }

    public ReportWriter CurrentWriter()
    {
        return currentWriter;
    }

    internal ArchiveBase GetWorkbook()
    {
        return archive;
    }

    internal ZenbeMex.Document GetDocument()
    {
        return saveContext.SourceDocument;
    }

    internal SaveContext GetExportContext()
    {
        return saveContext;
    }

    private bool IsPrettyFormat()
    {
        return GetXlsxOptions().PrettyFormat;
    }

    internal ZenbeMex.IWarningCallback GetWarningCallback()
    {
        return saveContext.SourceDocument.WarningCallback;
    }

    private ZenbeMex.Saving.XlsxSaveOptions GetXlsxOptions()
    {
        return (ZenbeMex.Saving.XlsxSaveOptions)saveContext.saveOptions;
    }

    /// <summary>
    /// Returns the most recently added page, or null when exportContext has none.
    /// </summary>
    private PageData GetCurrentPage()
    {
        int count = exportContext.GetPages().Count;
        if (count <= 0)
            return null;

        return exportContext.GetPages()[count - 1];
    }

    /// <summary>
    /// The array is indexed by HeaderFooterType cast to int.
    /// </summary>
    private ShapeKey[] GetHeaderFooters()
    {
        return GetCurrentPage().GetEntries();
    }

    public void RaiseWarning(WarningType type, string description)
    {
        ReportWarning(type, WarningSource.Xlsx, description);
    }

    /// <summary>
    /// Warnings are dropped when the document has no callback.
    /// </summary>
    public void ReportWarning(ZenbeMex.WarningType warningType, WarningSource source, string description)
    {
        if (GetWarningCallback() != null)
            GetWarningCallback().Warning(new ZenbeMex.WarningInfo(warningType, source, description));
    }

    private readonly SaveContext saveContext;
    private readonly ExportContext exportContext;
    private readonly IRenderContext renderContext;
    internal XlsxSheetWriter(SaveContext context, ExportContext exportContext, IRenderContext renderContext)
    {
        saveContext = context;
        this.exportContext = exportContext;
        this.renderContext = renderContext;
        // shapeExporter gets this writer so that shape output can call back into it.
        shapeExporter = new ShapeHtmlExporter(this);
    }

    /// <summary>
    /// Holds the writers of the parent parts while a child part is being written; PushWriter and
    /// PopWriter must stay balanced.
    /// </summary>
    private readonly System.Collections.Generic.Stack<ReportWriter> writerStack = new System.Collections.Generic.Stack<ReportWriter>();
    private ReportWriter currentWriter;
    private ExportOptions2 tempOptions;
    private string sheetPartName;
    private int imageCount;
    private ArchiveBase archive = new PackageArchive();
    private readonly ShapeHtmlExporter shapeExporter;
    private System.Collections.Generic.List<string> usedNames;
    /// <summary>
    /// Maps the hash of an image's bytes to its archive name, so each distinct image is stored
    /// once.
    /// </summary>
    private readonly EncodedImageCache<string> imageCache = new EncodedImageCache<string>();
    /// <summary>
    /// Indexed by a shape's position within a header or footer to form the first letter of its id.
    /// </summary>
    private readonly char[] alignmentChars = new char[] { 'L', 'C', 'R' };
}
