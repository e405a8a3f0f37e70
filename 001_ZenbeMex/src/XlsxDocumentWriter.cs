/*
 * Writes a spreadsheet package. Save builds a compressed archive, writes the workbook part with
 * its shared strings and styles, then writes core properties and further metadata, and saves
 * everything to the output stream. Output always goes to the current SheetXmlWriter, which is held
 * on a stack: creating a child part pushes a new writer, and popping returns to the enclosing one
 * so its open elements can continue. The IPhaseHandler Begin, Process and End callbacks create one
 * sheet part each, and End writes that sheet's entry back into the enclosing writer. Per-sheet
 * data comes from the last entry in the layout's entry list, and media are deduplicated by content
 * digest across the whole save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Properties;
using ZenbeMex.Saving;

internal sealed class XlsxDocumentWriter : IPhaseHandler, IResourceResolver, AttributeWriter2, IWarningSink2
{
    private readonly SaveContext2 saveContext;
    private readonly LayoutState5 layout;
    private readonly INodeApplier nodeApplier;
    /// <summary>
    /// Created fresh by each Save. Its folder, if any, is attached to child parts made in
    /// CreateWriterForPart, and it is cleaned up in Save's finally block.
    /// </summary>
    private TempFileStore tempStore;
    /// <summary>
    /// The target of every Write helper. It is null until the first PushWriter and again after the
    /// final PopWriter.
    /// </summary>
    private SheetXmlWriter currentWriter;
    /// <summary>
    /// Set by Begin and read by End, so it holds the relationship id of only one sheet at a time.
    /// </summary>
    private string sheetRelationshipId;
    /// <summary>
    /// Increases only when new content is registered, so a repeated image reuses its earlier name.
    /// For example, the first distinct image gets suffix 1, a second distinct one gets 2, and the
    /// first image again gets no new part.
    /// </summary>
    private int mediaCount;
    private readonly DocumentHtmlWriter drawingWriter;
    /// <summary>
    /// Created lazily by IResourceResolver.GetUsedNames and shared with any caller that adds to it.
    /// </summary>
    private List<string> usedNames;
    /// <summary>
    /// This initial instance is replaced in Save by an archive configured with the option's
    /// compression level.
    /// </summary>
    private AssemblyModel package = new ResourceArchive();
    /// <summary>
    /// Each entry is the writer that was current before a push. The bottom entry is null when the
    /// first push happened with no current writer.
    /// </summary>
    private readonly Stack<SheetXmlWriter> writerStack = new Stack<SheetXmlWriter>();
    /// <summary>
    /// Maps content digests to package part names, so identical bytes are stored once per save.
    /// </summary>
    private readonly ByteArrayDictionary<string> mediaNames = new ByteArrayDictionary<string>();
    /// <summary>
    /// Index 0, 1 and 2 of a header/footer shape array give the section letters L, C and R used in
    /// shape ids.
    /// </summary>
    private readonly char[] headerFooterSections = new char[] { 'L', 'C', 'R' };

    internal XlsxDocumentWriter(SaveContext2 saveContext, LayoutState5 layout, INodeApplier nodeApplier)
    {
        this.saveContext = saveContext;
        this.layout = layout;
        this.nodeApplier = nodeApplier;
        // The drawing writer receives this instance, so the drawing exports can reach
        // RegisterMedia, the relationship helpers and the current writer.
        drawingWriter = new DocumentHtmlWriter(this);
    }

    public void Warn(WarningType type, string description)
    {
        RaiseWarning(type, WarningSource.Xlsx, description);
    }

    /// <summary>
    /// The callback is read from the document on every call. When none is set, the warning is
    /// dropped.
    /// </summary>
    public void RaiseWarning(WarningType type, WarningSource source, string description)
    {
        if (GetWarningCallback() != null)
            GetWarningCallback().Warning(new WarningInfo(type, source, description));
    }

    /// <summary>
    /// Order matters. The workbook part, with its shared strings and styles, is written first, and
    /// the sheets are produced while the workbook's sheets element is still open. The temporary
    /// store is cleaned up after the package has been saved to the output stream, or when writing fails.
    /// </summary>
    internal void Save()
    {
        package = new ResourceArchive(new PartNameComparer(), ToCompressionLevel(GetSaveOptions().CompressionLevel), CompressionMethod.Default);
        // Created before the try block so the finally block can always call Cleanup on it.
        tempStore = new TempFileStore(GetSaveOptions().TempFolder);
        try
        {
            WriteWorkbookPart();
            SheetPartsWriter.Write(this);
            WriteCoreProperties();
            ModuleDocumentExporter.Export(package, IsPrettyFormat());
            // The cast only succeeds because Save assigned a ResourceArchive to package above.
            MetadataExporter.ExportMetadata((ResourceArchive)package, IsPrettyFormat());
            package.SaveTo(saveContext.OutputStream);
        }
        finally
        {
            // Runs after SaveTo on success, and also when any earlier step throws.
            tempStore.Cleanup();
        }
    }

    /// <summary>
    /// Writes one run-properties element. Each boolean style becomes an empty flag child, and the
    /// other values are written only when they differ from their defaults. The font name is always
    /// written. Children go in a fixed order: flags, size, color, underline, font name, family,
    /// charset, script position.
    /// </summary>
    internal void WriteSectionProperties(ReferenceTarget target, string elementName, string fontElementName)
    {
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteStartElement(elementName);
        if (target.IsBold())
            writer.Open(StringTable.Get(1247037710));
        if (target.IsItalic())
            writer.Open(StringTable.Get(1247037702));
        if (target.IsStrikeThrough())
            writer.Open(StringTable.Get(1247593119));
        if (target.IsOutline())
            writer.Open(StringTable.Get(1246932902));
        if (target.IsShadow())
            writer.Open(StringTable.Get(1246911448));
        // Sizes within 0.01 of zero count as unset. A size of 0.005 writes nothing, while 11
        // writes an element with 11.
        if (!MathUtil.IsClose(target.GetSize(), 0d, 0.01))
            writer.WriteDoubleElement(StringTable.Get(1246911457), target.GetSize());
        if (target.GetColor() != null && !target.GetColor().IsEmpty())
            WriteFormatAttribute(target.GetColor(), StringTable.Get(1247139333));
        if (target.GetUnderline() != UnderlineKind.None)
            writer.WriteValElement(StringTable.Get(1247024137), XlsxValueMapper.ToXlsxValue(target.GetUnderline()));
        writer.WriteValElement(fontElementName, target.GetFontName());
        if (target.GetFamily() != FontFamilyKind.Auto)
            writer.WriteDoubleElement(StringTable.Get(1247652639), (int)target.GetFamily());
        // A charset of zero or below is omitted.
        if (target.GetCharset() > 0)
            writer.WriteDoubleElement(StringTable.Get(1247592992), target.GetCharset());
        if (target.GetScriptPosition() != ScriptPositionKind.Baseline)
            writer.WriteValElement(StringTable.Get(1247160829), FormatMapper.FormatScriptPosition(target.GetScriptPosition()));
        writer.WriteEndElement(elementName);
    }

    internal void WriteFormatAttribute(ColorValue color, string elementName)
    {
        // Writes to whatever writer is current, so it must be called while the intended part's
        // writer is on top.
        CurrentWriter().WriteEmptyElement(elementName, new object[] { StringTable.Get(1247614688), SheetXmlWriter.FormatColor(color) });
    }

    /// <summary>
    /// Returns a relationship id from the current part to a media part, creating the part only the
    /// first time its content digest is seen. The key is computed from the bytes as passed in,
    /// before any OLE wrapping, so duplicates are matched on the raw input.
    /// </summary>
    internal string RegisterMedia(byte[] data, BlockKind3 kind)
    {
        CacheKey3 key = DigestHelper.ComputeKey(data);
        string partName = mediaNames[key];
        if (partName == null)
        {
            // Unknown kinds are resolved by inspecting the bytes before the OLE check, so detected
            // OLE data is wrapped too.
            if (kind == BlockKind3.Unknown)
                kind = ByteTransform.DetectKind(data);
            if (kind == BlockKind3.OleObject)
                data = ValueFormatter.BuildCompoundFile(data);
            mediaCount++;
            // The name is the table prefix followed by the running count. For example, the third
            // distinct media item gets suffix 3.
            string mediaName = StringTable.Get(1247374374) + mediaCount.ToString();
            DocumentSource3 part = WriteContext.CreateMediaPart(kind, data, mediaName);
            GetPackage().GetParts().Add(part);
            partName = part.GetPartName();
            mediaNames.Add(key, partName);
        }
        // AddRelationship is called even for cached media, so every part that references the media
        // gets a relationship from its own part.
        return CurrentWriter().GetPart().GetRelationships().AddRelationship(StringTable.Get(1246916088), partName, false);
    }

    /// <summary>
    /// Creates a part at the package root without pushing the writer. The caller uses the returned
    /// writer directly, as WriteCoreProperties does.
    /// </summary>
    internal SheetXmlWriter CreateWriter(string partName, string contentType, string relationshipType)
    {
        return new SheetXmlWriter(package.CreatePart(null, partName, contentType, relationshipType), IsPrettyFormat(), GetWarningCallback());
    }

    internal void PushWriter(SheetXmlWriter writer)
    {
        // Saves the previous writer so that PopWriter can resume writing the enclosing part.
        writerStack.Push(currentWriter);
        currentWriter = writer;
    }

    internal void PopWriter()
    {
        // Each push must be matched by exactly one pop. Stack<T>.Pop throws
        // InvalidOperationException when the stack is empty.
        currentWriter = writerStack.Pop();
    }

    /// <summary>
    /// Creates a child of the current part and makes its writer current. It returns the parent's
    /// relationship id for the child, and the caller must later call PopWriter.
    /// </summary>
    internal string WriteTempPart(string partName, string contentType, string relationshipType)
    {
        return CreateWriterForPart(CurrentWriter().GetPart(), partName, contentType, relationshipType);
    }

    private string CreateWriterForPart(DocumentSource3 parent, string partName, string contentType, string relationshipType)
    {
        string relationshipId;
        DocumentSource3 part = GetPackage().CreatePart(parent, partName, contentType, relationshipType, out relationshipId);
        // Parts are only given a temp folder when the store actually has one.
        if (tempStore.HasFolder())
            part.SetTempFolder(tempStore.GetFolder());
        PushWriter(new SheetXmlWriter(part, GetSaveOptions().PrettyFormat, GetWarningCallback()));
        return relationshipId;
    }

    /// <summary>
    /// Makes the workbook writer current while the workbook XML, shared strings and styles are
    /// written. The shared strings part is created while the workbook part's writer is on top, so
    /// it becomes a child of the workbook part. The final pop restores the previous current writer.
    /// </summary>
    private void WriteWorkbookPart()
    {
        DocumentSource3 part = CreateWorkbookPart();
        PushWriter(new SheetXmlWriter(part, GetSaveOptions().PrettyFormat, GetWarningCallback()));
        WriteWorkbook();
        WriteSharedStrings();
        StylesWriter.Write(this, layout.GetHelper());
        PopWriter();
    }

    /// <summary>
    /// The sheets element stays open while nodeApplier runs with this instance. Any sheet entries
    /// written through End while this writer is current therefore land inside that element.
    /// </summary>
    private void WriteWorkbook()
    {
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteRoot(StringTable.Get(1247374344));
        if (GetSaveOptions().ExportGeneratorName)
            writer.WriteComment(string.Format(StringTable.Get(1247641093), StringTable.Get(1247641068)));
        WriteBookViews();
        writer.WriteStartElement(StringTable.Get(1247372281));
        nodeApplier.ApplyTo(GetDocument(), this);
        writer.WriteEndElement(StringTable.Get(1247372281));
        // Finishing the document does not pop the writer. WriteSharedStrings can still use its
        // part as the parent of the shared strings part.
        writer.FinishDocument();
    }

    /// <summary>
    /// Writes a single book-view element whose attributes are all fixed table values.
    /// </summary>
    private void WriteBookViews()
    {
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteStartElement(StringTable.Get(1247372276));
        writer.WriteEmptyElement(StringTable.Get(1247372260), new object[]
        {
            StringTable.Get(1247372233), StringTable.Get(1247081335),
            StringTable.Get(1247372219), StringTable.Get(1247081335),
            StringTable.Get(1247372213), StringTable.Get(1247372187),
            StringTable.Get(1247372183), StringTable.Get(1247372164)
        });
        writer.WriteEndElement(StringTable.Get(1247372276));
    }

    /// <summary>
    /// Both count attributes get the same number, the size of the layout's extras list, because
    /// each list entry is written exactly once by WriteSharedString.
    /// </summary>
    private void WriteSharedStrings()
    {
        WriteTempPart(StringTable.Get(1247372144), StringTable.Get(1247372120), StringTable.Get(1247372044));
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteRootStart(StringTable.Get(1247371956));
        writer.WriteStringAttribute(StringTable.Get(1247149411), XmlNamespaces.MainNamespace());
        writer.WriteIntAttribute(StringTable.Get(1247038741), layout.GetExtras().Count);
        writer.WriteIntAttribute(StringTable.Get(1247371938), layout.GetExtras().Count);
        foreach (Paragraph2 sharedString in layout.GetExtras())
            WriteSharedString(sharedString);
        CurrentWriter().FinishDocument();
        // Pops the shared strings writer so the workbook writer is current again for StylesWriter.
        PopWriter();
    }

    /// <summary>
    /// Always writes the wrapper element, even when every run is skipped. This keeps one element
    /// per list entry, so positions still match the list.
    /// </summary>
    private void WriteSharedString(Paragraph2 sharedString)
    {
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteStartElement(StringTable.Get(1247371920));
        foreach (NamedReference run in sharedString.GetRuns())
        {
            string text = writer.EscapeText(run.GetName());
            // The emptiness test runs on the escaped text, so a run is dropped only when escaping
            // leaves nothing HasText accepts.
            if (!StringHelper.HasText(text))
                continue;

            writer.WriteStartElement(StringTable.Get(1247024161));
            WriteSectionProperties(run.GetReference(), StringTable.Get(1247595861), StringTable.Get(1247371919));
            writer.WriteStartElement(StringTable.Get(1247024145));
            // A first or last character at or below the space character, such as a space, tab or
            // newline, adds the attribute. For example, " total" gets it and "total" does not.
            if (text[0] <= ' ' || text[text.Length - 1] <= ' ')
                writer.WriteStringAttribute(StringTable.Get(1247190620), StringTable.Get(1247190604));
            // Seek receives text that EscapeText has already processed.
            writer.Seek(text);
            writer.WriteEndElement(StringTable.Get(1247024145));
            writer.WriteEndElement(StringTable.Get(1247024161));
        }
        writer.WriteEndElement(StringTable.Get(1247371920));
    }

    /// <summary>
    /// The first attribute gets a value only for bidi tables and null otherwise. The second gets
    /// one value for the sheet at index 0 and another for every later sheet.
    /// </summary>
    private void WriteSheetViews()
    {
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteStartElement(StringTable.Get(1247371899));
        writer.WriteEmptyElement(StringTable.Get(1247371882), new object[]
        {
            StringTable.Get(1247371866), GetCurrentSheet().GetTable().IsBidi() ? StringTable.Get(1247029289) : null,
            StringTable.Get(1247371848), GetCurrentSheet().GetIndex() == 0 ? StringTable.Get(1247029289) : StringTable.Get(1247081335),
            StringTable.Get(1247371838), StringTable.Get(1247081335)
        });
        writer.WriteEndElement(StringTable.Get(1247371899));
    }

    private void WriteSheetFormat()
    {
        // Writes the layout's OffsetY value in invariant formatting as the sheet's default row
        // setting.
        CurrentWriter().WriteEmptyElement(StringTable.Get(1247371809), new object[] { StringTable.Get(1247371797), FormatHelper.FormatDoubleInvariant(layout.GetOffsetY()) });
    }

    /// <summary>
    /// Writes one element per column, using the 1-based column number as both range bounds. The
    /// column-width list must have at least GetColumnCount entries. Every column gets the default
    /// style index.
    /// </summary>
    private void WriteColumns(SheetXmlWriter writer)
    {
        writer.WriteStartElement(StringTable.Get(1247738953));
        for (int i = 0; i < GetCurrentSheet().GetColumnCount(); i++)
        {
            string columnNumber = (i + 1).ToString();
            double width = ToColumnWidth(GetCurrentSheet().GetTable().GetColumnWidths()[i]);
            writer.WriteEmptyElement(StringTable.Get(1247160540), new object[]
            {
                StringTable.Get(1247136070), columnNumber,
                StringTable.Get(1247136072), columnNumber,
                StringTable.Get(1247139337), FormatHelper.FormatDoubleRounded(width, 4),
                StringTable.Get(1247103895), layout.GetHelper().GetDefaultStyleIndex()
            });
        }
        writer.WriteEndElement(StringTable.Get(1247738953));
    }

    private double ToColumnWidth(double width)
    {
        // Scales by 2.6523 and divides by the layout's OffsetX. For example, width 100 with
        // OffsetX 5.3046 gives 50. An OffsetX of zero yields infinity or NaN.
        return 2.6523 * width / layout.GetOffsetX();
    }

    /// <summary>
    /// The merged-cell list is filled by AddMergedCell while rows are written, so this only has
    /// data when it runs after Process. End calls it in that order.
    /// </summary>
    private void WriteMergeCells()
    {
        if (GetCurrentSheet().GetMergedCells().Count == 0)
            return;

        SheetXmlWriter writer = CurrentWriter();
        writer.WriteStartElement(StringTable.Get(1247371774));
        writer.WriteIntAttribute(StringTable.Get(1247038741), GetCurrentSheet().GetMergedCells().Count);
        foreach (string range in GetCurrentSheet().GetMergedCells())
            writer.WriteEmptyElement(StringTable.Get(1247371757), new object[] { StringTable.Get(1246900671), range });
        writer.WriteEndElement(StringTable.Get(1247371774));
    }

    /// <summary>
    /// Clamps every margin to zero or more. It then grows the top and bottom margins so they hold
    /// the header or footer distance plus that content's height. Any growth that would pass a third
    /// of the page height is capped there, unless the original margin was already larger.
    /// </summary>
    private void WritePageMargins()
    {
        PageSetup pageSetup = GetCurrentSheet().GetPageSetup();
        SheetXmlWriter writer = CurrentWriter();
        double headerHeight = GetHeaderFooterHeight(true);
        double footerHeight = GetHeaderFooterHeight(false);
        double maxMargin = 0.33 * pageSetup.PageHeight;
        double top = Math.Max(pageSetup.TopMargin, 0d);
        double bottom = Math.Max(pageSetup.BottomMargin, 0d);
        double left = Math.Max(pageSetup.LeftMargin, 0d);
        double right = Math.Max(pageSetup.RightMargin, 0d);
        double header = Math.Max(pageSetup.HeaderDistance, 0d);
        double footer = Math.Max(pageSetup.FooterDistance, 0d);

        // For example, with page height 792 the cap is 261.36. Top 36, header distance 20 and
        // header height 58 give top 78. A header height of 300 would give 320, which is over the
        // cap, so top becomes max(36, 261.36) = 261.36.
        if (!MathUtil.IsEqual(headerHeight, 0d) && top < header + headerHeight)
        {
            top = header + headerHeight;
            if (top > maxMargin)
                top = Math.Max(pageSetup.TopMargin, maxMargin);
        }

        if (!MathUtil.IsEqual(footerHeight, 0d) && bottom < footer + footerHeight)
        {
            bottom = footer + footerHeight;
            if (bottom > maxMargin)
                bottom = Math.Max(pageSetup.BottomMargin, maxMargin);
        }

        writer.WriteStartElement(StringTable.Get(1247371741));
        writer.WriteDoubleAttribute(StringTable.Get(1247104941), UnitConverter4.ToInches(left));
        writer.WriteDoubleAttribute(StringTable.Get(1247259727), UnitConverter4.ToInches(right));
        writer.WriteDoubleAttribute(StringTable.Get(1247104922), UnitConverter4.ToInches(top));
        writer.WriteDoubleAttribute(StringTable.Get(1247259707), UnitConverter4.ToInches(bottom));
        writer.WriteDoubleAttribute(StringTable.Get(1246944153), UnitConverter4.ToInches(header));
        writer.WriteDoubleAttribute(StringTable.Get(1246944174), UnitConverter4.ToInches(footer));
        writer.WriteEndElement(StringTable.Get(1247371741));
    }

    /// <summary>
    /// Writes a single element whose reference is every ignored range joined by spaces.
    /// </summary>
    private void WriteIgnoredErrors()
    {
        if (GetCurrentSheet().GetIgnoredRanges().Count == 0)
            return;

        CurrentWriter().WriteStartElement(StringTable.Get(1247371715));
        CurrentWriter().WriteEmptyElement(StringTable.Get(1247371703), new object[]
        {
            StringTable.Get(1247371684), GetIgnoredRangesReference(),
            StringTable.Get(1247371664), StringTable.Get(1247029289)
        });
        CurrentWriter().WriteEndElement(StringTable.Get(1247371715));
    }

    /// <summary>
    /// The array index is cast to HeaderFooterType, so array positions must match the enum values.
    /// Any index beyond the six handled types makes IsHeader throw. It returns the tallest matching
    /// item plus 8, or 0 when none has height. For example, headers of 20 and 35 give 43.
    /// </summary>
    private double GetHeaderFooterHeight(bool header)
    {
        if (GetHeadersFooters() == null)
            return 0d;

        double height = 0d;
        for (int i = 0; i < GetHeadersFooters().Length; i++)
        {
            HeaderFooterContent item = GetHeadersFooters()[i];
            if (item != null && IsHeader((HeaderFooterType)i) == header && item.GetHeight() > height)
                height = item.GetHeight();
        }
        return height + (!MathUtil.IsEqual(height, 0d) ? 8d : 0d);
    }

    private static bool IsHeader(HeaderFooterType type)
    {
        switch (type)
        {
            case HeaderFooterType.HeaderEven:
            case HeaderFooterType.HeaderPrimary:
            case HeaderFooterType.HeaderFirst:
                return true;
            case HeaderFooterType.FooterEven:
            case HeaderFooterType.FooterPrimary:
            case HeaderFooterType.FooterFirst:
                return false;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Landscape is chosen only when width is strictly greater than height, so a square page gets
    /// the second value. Custom sizes are written as explicit dimensions, and known sizes as the
    /// numeric paper code.
    /// </summary>
    private void WritePageSetup()
    {
        PageSetup pageSetup = GetCurrentSheet().GetPageSetup();
        PaperSizeKind paperSize = GetPaperSize(pageSetup.PageWidth, pageSetup.PageHeight);
        string orientation = pageSetup.PageWidth > pageSetup.PageHeight ? StringTable.Get(1247606364) : StringTable.Get(1247606348);

        if (paperSize == PaperSizeKind.Custom)
        {
            CurrentWriter().WriteEmptyElement(StringTable.Get(1247371647), new object[]
            {
                StringTable.Get(1247371631), FormatHelper.FormatDoubleTwoPlaces(pageSetup.PageWidth) + StringTable.Get(1247037521),
                StringTable.Get(1247371614), FormatHelper.FormatDoubleTwoPlaces(pageSetup.PageHeight) + StringTable.Get(1247037521),
                StringTable.Get(1247136060), orientation
            });
            return;
        }

        CurrentWriter().WriteEmptyElement(StringTable.Get(1247371647), new object[]
        {
            StringTable.Get(1247371596), ((int)paperSize).ToString(),
            StringTable.Get(1247136060), orientation
        });
    }

    /// <summary>
    /// Puts the shorter side first, so 842 by 595 is looked up as 595 by 842 and orientation does
    /// not affect the paper match.
    /// </summary>
    private static PaperSizeKind GetPaperSize(double width, double height)
    {
        if (width > height)
        {
            double swap = width;
            width = height;
            height = swap;
        }
        return XlsxValueMapper.GetPaperSize(width, height);
    }

    /// <summary>
    /// Joins the range references with single spaces and no trailing separator. Two ranges give
    /// "ref1 ref2".
    /// </summary>
    private string GetIgnoredRangesReference()
    {
        StringBuilder builder = new StringBuilder();
        foreach (CellRange range in GetCurrentSheet().GetIgnoredRanges())
        {
            if (builder.Length > 0)
                builder.Append(' ');
            builder.Append(range.GetReference());
        }
        return builder.ToString();
    }

    private void WriteDrawing()
    {
        if (GetCurrentSheet().GetDrawings().Count == 0)
            return;

        // ExportBlocks returns the relationship id that the drawing element points to. Nothing is
        // written for sheets without drawings.
        string relationshipId = drawingWriter.ExportBlocks(GetCurrentSheet().GetDrawings());
        CurrentWriter().WriteEmptyElement(StringTable.Get(1247597308), new object[] { StringTable.Get(1247590912), relationshipId });
    }

    /// <summary>
    /// Writes nothing when every slot is null or the shared empty instance. A missing primary
    /// header or footer is replaced by the empty instance so the comparisons have a value. Even and
    /// first content is kept only when it differs from the primary. In that case a flag attribute
    /// is written first, while the start element can still take attributes.
    /// </summary>
    private void WriteHeaderFooter()
    {
        if (GetHeadersFooters() == null || AreHeadersFootersEmpty())
            return;

        HeaderFooterContent primaryHeader = GetHeadersFooters()[(int)HeaderFooterType.HeaderPrimary] ?? HeaderFooterContent.GetEmpty();
        HeaderFooterContent primaryFooter = GetHeadersFooters()[(int)HeaderFooterType.FooterPrimary] ?? HeaderFooterContent.GetEmpty();
        HeaderFooterContent firstHeader = GetHeadersFooters()[(int)HeaderFooterType.HeaderFirst];
        HeaderFooterContent firstFooter = GetHeadersFooters()[(int)HeaderFooterType.FooterFirst];
        HeaderFooterContent evenHeader = GetHeadersFooters()[(int)HeaderFooterType.HeaderEven];
        HeaderFooterContent evenFooter = GetHeadersFooters()[(int)HeaderFooterType.FooterEven];

        CurrentWriter().WriteStartElement(StringTable.Get(1247371580));

        // For example, an even header that differs and an even footer that is null make the first
        // test false. The flag is written, the even header is written, and the null footer is
        // skipped.
        if (IsSameAsPrimary(evenHeader, primaryHeader) && IsSameAsPrimary(evenFooter, primaryFooter))
        {
            evenHeader = null;
            evenFooter = null;
        }
        else
        {
            CurrentWriter().WriteBoolAttribute(StringTable.Get(1247371553), true);
        }

        if (IsSameAsPrimary(firstHeader, primaryHeader) && IsSameAsPrimary(firstFooter, primaryFooter))
        {
            firstHeader = null;
            firstFooter = null;
        }
        else
        {
            CurrentWriter().WriteBoolAttribute(StringTable.Get(1247371530), true);
        }

        // Children are written in a fixed order: primary, then even, then first. Slots that are
        // null or the empty instance write nothing.
        WriteHeaderFooterItem(HeaderFooterType.HeaderPrimary, primaryHeader);
        WriteHeaderFooterItem(HeaderFooterType.FooterPrimary, primaryFooter);
        WriteHeaderFooterItem(HeaderFooterType.HeaderEven, evenHeader);
        WriteHeaderFooterItem(HeaderFooterType.FooterEven, evenFooter);
        WriteHeaderFooterItem(HeaderFooterType.HeaderFirst, firstHeader);
        WriteHeaderFooterItem(HeaderFooterType.FooterFirst, firstFooter);
        CurrentWriter().WriteEndElement(StringTable.Get(1247371580));
    }

    private static bool IsSameAsPrimary(HeaderFooterContent item, HeaderFooterContent primary)
    {
        // A null item counts as the same as the primary. Otherwise equality is decided by the
        // content's own Equals.
        return item == null || item.Equals((object)primary);
    }

    private void WriteHeaderFooterItem(HeaderFooterType type, HeaderFooterContent item)
    {
        // The test uses reference identity, so content that is empty but is a distinct instance
        // from GetEmpty is still written.
        if (item == null || ReferenceEquals(item, HeaderFooterContent.GetEmpty()))
            return;

        string elementName = GetHeaderFooterElementName(type);
        CurrentWriter().WriteStartElement(elementName);
        CurrentWriter().Seek(item.GetText());
        CurrentWriter().WriteEndElement(elementName);
    }

    /// <summary>
    /// Like WriteHeaderFooterItem, this treats only null and the GetEmpty instance itself as empty.
    /// </summary>
    private bool AreHeadersFootersEmpty()
    {
        foreach (HeaderFooterContent item in GetHeadersFooters())
        {
            if (item != null && !ReferenceEquals(item, HeaderFooterContent.GetEmpty()))
                return false;
        }
        return true;
    }

    private static string GetHeaderFooterElementName(HeaderFooterType type)
    {
        switch (type)
        {
            case HeaderFooterType.HeaderEven:
                return StringTable.Get(1247371517);
            case HeaderFooterType.HeaderPrimary:
                return StringTable.Get(1247371500);
            case HeaderFooterType.FooterEven:
                return StringTable.Get(1247371484);
            case HeaderFooterType.FooterPrimary:
                return StringTable.Get(1247371459);
            case HeaderFooterType.HeaderFirst:
                return StringTable.Get(1247371443);
            case HeaderFooterType.FooterFirst:
                return StringTable.Get(1247371425);
            default:
                // Reached only for values outside the six header and footer types.
                throw new InvalidOperationException(StringTable.Get(1247371415));
        }
    }

    /// <summary>
    /// Collects every non-null shape from all header and footer slots, tagging each with an id
    /// built from its slot and its position. The legacy drawing element is written only when at
    /// least one shape exists.
    /// </summary>
    private void WriteLegacyDrawingHeaderFooter()
    {
        if (GetHeadersFooters() == null)
            return;

        List<ShapeTag> shapes = new List<ShapeTag>();
        for (int i = 0; i < GetHeadersFooters().Length; i++)
        {
            HeaderFooterContent item = GetHeadersFooters()[i];
            if (item == null || item.GetShapes() == null)
                continue;

            for (int j = 0; j < item.GetShapes().Length; j++)
            {
                ShapeBase shape = item.GetShapes()[j];
                if (shape != null)
                    shapes.Add(new ShapeTag(shape, GetHeaderFooterShapeId((HeaderFooterType)i, j)));
            }
        }

        if (shapes.Count == 0)
            return;

        string relationshipId = drawingWriter.ExportShapes(shapes);
        CurrentWriter().WriteEmptyElement(StringTable.Get(1247371380), new object[] { StringTable.Get(1247590912), relationshipId });
    }

    /// <summary>
    /// Combines the section letter for the shape's position, H or F, and an optional suffix for
    /// first-page or even-page slots. For example, shape 1 in the primary footer gives "CF", and
    /// shape 0 in the primary header gives "LH".
    /// </summary>
    private string GetHeaderFooterShapeId(HeaderFooterType type, int section)
    {
        bool isHeader = IsHeader(type);
        bool isFirst = type == HeaderFooterType.HeaderFirst || type == HeaderFooterType.FooterFirst;
        bool isEven = type == HeaderFooterType.HeaderEven || type == HeaderFooterType.FooterEven;
        return headerFooterSections[section].ToString()
            + (isHeader ? "H" : "F")
            + (isFirst ? StringTable.Get(1247371358) : string.Empty)
            + (isEven ? StringTable.Get(1247371338) : string.Empty);
    }

    /// <summary>
    /// Uses the 1-based sheet number both in the formatted sheet name and as its id. End calls this
    /// after PopWriter, so the entry goes into the enclosing writer.
    /// </summary>
    private void WriteSheetEntry(string relationshipId)
    {
        int sheetNumber = GetCurrentSheet().GetIndex() + 1;
        CurrentWriter().WriteEmptyElement(StringTable.Get(1247371335), new object[]
        {
            StringTable.Get(1247144043), string.Format(StringTable.Get(1247371315), sheetNumber.ToString()),
            StringTable.Get(1247371308), sheetNumber.ToString(),
            StringTable.Get(1247590912), relationshipId
        });
    }

    /// <summary>
    /// Maps the public option to the archive's level. Any value not listed throws.
    /// </summary>
    private static CompressionLevel3 ToCompressionLevel(CompressionLevel level)
    {
        switch (level)
        {
            case CompressionLevel.SuperFast:
                return CompressionLevel3.BestSpeed;
            case CompressionLevel.Fast:
                return CompressionLevel3.Fast;
            case CompressionLevel.Normal:
                return CompressionLevel3.Normal;
            case CompressionLevel.Maximum:
                return CompressionLevel3.Best;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private DocumentSource3 CreateWorkbookPart()
    {
        return GetPackage().CreatePart(null, StringTable.Get(1247371294), StringTable.Get(1247371271), StringTable.Get(1246918236));
    }

    /// <summary>
    /// Uses a 1-based part number and creates the part as a child of whichever part is current,
    /// pushing its writer.
    /// </summary>
    private string CreateSheetPart()
    {
        string partName = string.Format(StringTable.Get(1247373238), GetCurrentSheet().GetIndex() + 1);
        return WriteTempPart(partName, StringTable.Get(1247373200), StringTable.Get(1247373120));
    }

    /// <summary>
    /// The writer is created at the package root and never pushed, so the current writer is
    /// unaffected. The last two values are custom-indexed properties converted with ToString.
    /// </summary>
    private void WriteCoreProperties()
    {
        SheetXmlWriter writer = CreateWriter(StringTable.Get(1247203472), StringTable.Get(1247203455), StringTable.Get(1247206934));
        BuiltInDocumentProperties properties = GetDocument().BuiltInDocumentProperties;
        CertificateWriter.WriteCertificateInfo(
            (XmlDocumentWriter)writer,
            properties.Title,
            properties.Subject,
            properties.Author,
            properties.Keywords,
            properties.Comments,
            properties.LastSavedBy,
            properties.RevisionNumber.ToString(),
            properties.LastPrinted,
            properties.CreatedTime,
            properties.LastSavedTime,
            properties.Category,
            properties.ContentStatus,
            properties[StringTable.Get(1247608371)].Value.ToString(),
            properties[StringTable.Get(1247608393)].Value.ToString());
    }

    /// <summary>
    /// Opens a new row element whenever the row, taken from GetKind, changes, and closes the
    /// previous one first. Cells of one row must therefore be adjacent. An empty list writes no
    /// rows. Row heights are indexed by that row number.
    /// </summary>
    private void WriteRows(List<ListLevel4> cells)
    {
        int currentRow = -1;
        foreach (ListLevel4 cell in cells)
        {
            if (cell.GetKind() != currentRow)
            {
                if (currentRow >= 0)
                    EndRow();
                currentRow = cell.GetKind();
                double rowHeight = GetCurrentSheet().GetRowHeights()[currentRow];
                StartRow(currentRow, rowHeight);
            }
            WriteCell(cell);
        }
        if (currentRow >= 0)
            EndRow();
    }

    /// <summary>
    /// A negative start skips the cell. Locked cells are added to the ignored ranges. Hidden cells
    /// only write styled placeholders across GetLevel columns. Cells spanning more than one row
    /// (GetStep) or column (GetLevel) are recorded as merges. The GetSize value is used as the
    /// style index and is omitted when it equals the default.
    /// </summary>
    private void WriteCell(ListLevel4 cell)
    {
        if (cell.GetStart() < 0)
            return;

        if (cell.GetIsLocked())
            AddIgnoredCell(cell.GetKind(), cell.GetStart());

        if (cell.GetIsHidden())
        {
            WriteSpannedCells(cell.GetKind(), cell.GetStart(), cell.GetLevel(), cell.GetSize());
            return;
        }

        if (cell.GetStep() > 1 || cell.GetLevel() > 1)
            AddMergedCell(cell.GetKind(), cell.GetStart(), cell.GetStep(), cell.GetLevel());

        SheetXmlWriter writer = CurrentWriter();
        writer.WriteStartElement(StringTable.Get(1247031683));
        writer.WriteStringAttribute(StringTable.Get(1247024161), CellReferenceHelper.GetCellName(cell.GetKind(), cell.GetStart()));
        if (cell.GetLabel() != null)
            writer.WriteStringAttribute(StringTable.Get(1247024145), cell.GetLabel());
        if (cell.GetSize() != layout.GetHelper().GetDefaultStyleIndex())
            writer.WriteIntAttribute(StringTable.Get(1247024153), cell.GetSize());
        if (cell.GetDescription() != null)
            writer.WriteElement(StringTable.Get(1247024129), cell.GetDescription());
        writer.WriteEndElement(StringTable.Get(1247031683));

        // For example, a cell at row 2, column 3 with level 3 and style 5 is merged across columns
        // 3 to 5, and placeholders with style 5 are written at columns 4 and 5.
        if (cell.GetLevel() > 1)
            WriteSpannedCells(cell.GetKind(), cell.GetStart() + 1, cell.GetLevel() - 1, cell.GetSize());
    }

    /// <summary>
    /// Placeholders carry only a reference and a style. With the default style they would add
    /// nothing, so none are written. A count of zero or less writes nothing.
    /// </summary>
    private void WriteSpannedCells(int row, int column, int count, int style)
    {
        if (style == layout.GetHelper().GetDefaultStyleIndex())
            return;

        for (int i = 0; i < count; i++)
        {
            CurrentWriter().WriteEmptyElement(StringTable.Get(1247031683), new object[]
            {
                StringTable.Get(1247024161), CellReferenceHelper.GetCellName(row, column + i),
                StringTable.Get(1247024153), style.ToString()
            });
        }
    }

    /// <summary>
    /// Checks the last ten ranges, newest first. A range is extended down when it is one column
    /// wide and ends just above the cell, or right when it is one row high and ends just left of
    /// it. Otherwise a new one-cell range is added. For example, a 1x1 range at row 4, column 2
    /// followed by the cell at row 4, column 3 becomes one row by two columns.
    /// </summary>
    private void AddIgnoredCell(int row, int column)
    {
        int count = GetCurrentSheet().GetIgnoredRanges().Count;
        for (int i = count - 1; i >= Math.Max(count - 10, 0); i--)
        {
            CellRange range = GetCurrentSheet().GetIgnoredRanges()[i];
            if (range.GetRow() + range.GetRowCount() == row && range.GetColumn() == column && range.GetColumnCount() == 1)
            {
                range.SetRowCount(range.GetRowCount() + 1);
                return;
            }
            if (range.GetColumn() + range.GetColumnCount() == column && range.GetRow() == row && range.GetRowCount() == 1)
            {
                range.SetColumnCount(range.GetColumnCount() + 1);
                return;
            }
        }
        GetCurrentSheet().GetIgnoredRanges().Add(new CellRange(row, column));
    }

    private void AddMergedCell(int row, int column, int rowSpan, int columnSpan)
    {
        // Converts spans to inclusive end coordinates. Row span 2 and column span 3 at (0,0) give
        // (0,0) to (1,2).
        string range = CellRange.FormatRange(row, column, row + rowSpan - 1, column + columnSpan - 1);
        GetCurrentSheet().GetMergedCells().Add(range);
    }

    /// <summary>
    /// Writes the 1-based row number. A NaN height means no height and no second flag attribute are
    /// written.
    /// </summary>
    private void StartRow(int row, double height)
    {
        CurrentWriter().WriteStartElement(StringTable.Get(1247160550));
        CurrentWriter().WriteIntAttribute(StringTable.Get(1247024161), row + 1);
        if (!double.IsNaN(height))
        {
            CurrentWriter().WriteDoubleAttribute(StringTable.Get(1247373044), height);
            CurrentWriter().WriteStringAttribute(StringTable.Get(1247373027), StringTable.Get(1247029289));
        }
    }

    private void EndRow()
    {
        CurrentWriter().WriteEndElement(StringTable.Get(1247160550));
    }

    /// <summary>
    /// Creates the sheet part as a child of the current part and makes its writer current. It then
    /// writes views, format and columns, and leaves the sheet data element open for Process.
    /// </summary>
    void IPhaseHandler.Begin()
    {
        sheetRelationshipId = CreateSheetPart();
        SheetXmlWriter writer = CurrentWriter();
        writer.WriteRoot(StringTable.Get(1247373008));
        WriteSheetViews();
        WriteSheetFormat();
        WriteColumns(writer);
        writer.WriteStartElement(StringTable.Get(1247372992));
    }

    void IPhaseHandler.Process()
    {
        // Merged and ignored ranges collected while writing rows are what End later writes. The
        // cells are then cleared from the sheet state.
        WriteRows(GetCurrentSheet().GetCells());
        GetCurrentSheet().SetCells(null);
    }

    /// <summary>
    /// Closes sheet data and writes the trailing sections in a fixed order. It then finishes and
    /// pops the sheet writer before writing the sheet entry into the enclosing writer.
    /// </summary>
    void IPhaseHandler.End()
    {
        CurrentWriter().WriteEndElement(StringTable.Get(1247372992));
        WriteMergeCells();
        WritePageMargins();
        WritePageSetup();
        WriteHeaderFooter();
        WriteIgnoredErrors();
        WriteDrawing();
        WriteLegacyDrawingHeaderFooter();
        CurrentWriter().FinishDocument();
        PopWriter();
        WriteSheetEntry(sheetRelationshipId);
    }

    IList<string> IResourceResolver.GetUsedNames()
    {
        if (usedNames == null)
            usedNames = new List<string>();
        return usedNames;
    }

    public bool IsEnabled()
    {
        return false;
    }

    public string GetImageReference(byte[] data)
    {
        // Passes Unknown so the media kind is detected from the bytes.
        return RegisterMedia(data, BlockKind3.Unknown);
    }

    public string GetEscapedText(string url)
    {
        // Adds a relationship, with the third argument true, to the normalized URL from the
        // current part and returns its id.
        return CurrentWriter().GetPart().GetRelationships().AddRelationship(StringTable.Get(1246916088), UrlHelper.NormalizeUrl(url), true);
    }

    /// <summary>
    /// Returns the named color, or null. When the color has no name, a formatting-loss warning is
    /// raised with its hex value. The alpha is first replaced by its complement, so alpha 0 is
    /// shown as 255 and 255 as 0.
    /// </summary>
    string IResourceResolver.ResolveColor(ColorValue color)
    {
        string colorName = NumericConverter.ToColorName(color);
        if (colorName == null)
        {
            ColorValue opaqueColor = new ColorValue(~color.GetAlpha() & 255, color);
            string hex = FormatHelper.FormatIntWidthF(opaqueColor.ToArgb());
            string message = string.Format(StringTable.Get(1247639175), StringTable.Get(1247374549), StringTable.Get(1247192155) + hex);
            Warn(WarningType.MajorFormattingLoss, message);
        }
        return colorName;
    }

    string IResourceResolver.ResolveStyleName(int index)
    {
        return null;
    }

    SaveContext2 IResourceResolver.GetContext()
    {
        return GetSaveContext();
    }

    string IResourceResolver.GetIdPrefix()
    {
        return StringTable.Get(1247372976);
    }

    string IResourceResolver.GetNamePrefix()
    {
        return StringTable.Get(1247378753);
    }

    bool IResourceResolver.IsStrict()
    {
        return false;
    }

    string AttributeWriter2.GetHyperlinkReference(string url)
    {
        // The third argument is true unless the URL is a local path. The relationship is added to
        // the current part.
        return CurrentWriter().GetPart().GetRelationships().AddRelationship(StringTable.Get(1246915680), url, !UrlHelper.IsLocalPath(url));
    }

    public ElementWriter4 GetSettings()
    {
        // Returns the current writer, so callers see whichever part is on top of the stack.
        return CurrentWriter();
    }

    public ExportMode3 GetWarningInfo()
    {
        return ExportMode3.Xlsx;
    }

    public int GetWarningCount()
    {
        return 0;
    }

    void IWarningSink2.Subscribe(PropertyBag4 properties)
    {
    }

    public SheetXmlWriter CurrentWriter()
    {
        return currentWriter;
    }

    internal AssemblyModel GetPackage()
    {
        return package;
    }

    internal Document GetDocument()
    {
        return saveContext.Document;
    }

    internal SaveContext2 GetSaveContext()
    {
        return saveContext;
    }

    private bool IsPrettyFormat()
    {
        return GetSaveOptions().PrettyFormat;
    }

    internal IWarningCallback GetWarningCallback()
    {
        return saveContext.Document.WarningCallback;
    }

    private XlsxSaveOptions GetSaveOptions()
    {
        // Throws InvalidCastException if the context holds options of a different type.
        return (XlsxSaveOptions)saveContext.SaveOptions;
    }

    /// <summary>
    /// The sheet being written is taken to be the last layout entry. It is null when there are no
    /// entries.
    /// </summary>
    private WorksheetState GetCurrentSheet()
    {
        int count = layout.GetEntries().Count;
        if (count <= 0)
            return null;
        return layout.GetEntries()[count - 1];
    }

    private HeaderFooterContent[] GetHeadersFooters()
    {
        // Each call goes through GetCurrentSheet, so it always reflects the sheet that is last at
        // that moment.
        return GetCurrentSheet().GetHeadersFooters();
    }
}
