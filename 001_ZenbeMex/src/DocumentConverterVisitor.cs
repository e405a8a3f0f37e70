/// <summary>
/// Walks a document's sections with a visitor and turns paragraphs, runs, tables, shapes and math
/// into laid-out rows, which are stored on one page record per section in the export context.
/// ConvertNodes runs ConvertSection once per section. Each call adds a PageData, gets a node list
/// from the header/footer linker, and has every node Accept this visitor, so the Visit* callbacks
/// drive the element writer. The writer holds the rows it builds until FlushRows appends them to
/// the last page, at paragraph ends, around top-level tables and between section parts. A field
/// stack with an after-separator flag hides field-code text, two per-section flags drop repeated
/// header-run and logo paragraphs, and unsupported content raises data-loss warnings through the
/// document's warning callback.
/// </summary>
internal sealed class DocumentConverterVisitor : global::ZenbeMex.DocumentVisitor, IRenderContext
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private DocumentSavingProgress progress;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::ZenbeMex.Section currentSection;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::System.Collections.Generic.Stack<global::ZenbeMex.Fields.FieldStart> fieldStack = new global::System.Collections.Generic.Stack<global::ZenbeMex.Fields.FieldStart>();

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int sectionIndex;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isLastNode;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool logoSeen;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool headerRunSeen;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool afterSeparator;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ExportContext context;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SaveContext saveContext;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly HeaderFooterLinker2 headerFooterLinker;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ElementWriter2 writer;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly TextMeasurer textMeasurer;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private IRenderStep renderStep;

    internal DocumentConverterVisitor(SaveContext saveContext, ExportContext context, DocumentSavingProgress progress)
    {
        this.saveContext = saveContext;
        this.context = context;
        this.progress = progress;
        // The text measurer and line layout are shared by the header/footer linker and the writer,
        // so both measure text the same way.
        textMeasurer = new TextMeasurer(GetDocument());
        LineLayout layout = new LineLayout(GetDocument(), textMeasurer);
        headerFooterLinker = new HeaderFooterLinker2(layout, textMeasurer);
        writer = new ElementWriter2(GetDocument(), GetSaveOptions().DateTimeParsingMode, layout, textMeasurer, this.context);
    }

    public void ExportProperties()
    {
        // Measures the run formats of the heading and body styles and stores the metrics in the
        // export context.
        context.SetHeadingMetrics(textMeasurer.MeasureRun(context.GetStyleSource().GetHeadingStyle().GetRunFormat(), false));
        context.SetBodyMetrics(textMeasurer.MeasureRun(context.GetStyleSource().GetBodyStyle().GetRunFormat(), false));
    }

    public void ConvertNodes(global::ZenbeMex.CompositeNode root, IRenderStep step)
    {
        renderStep = step;
        sectionIndex = 0;
        // Assumes every child of root is a Section; the cast throws otherwise.
        SetCurrentSection((global::ZenbeMex.Section)root.FirstChild);
        for (; GetCurrentSection() != null; SetCurrentSection((global::ZenbeMex.Section)GetCurrentSection().NextSibling), sectionIndex++)
        {
            ConvertSection();
        }
        // Progress reporting ends here, so a second ConvertNodes call reports nothing.
        progress = null;
    }

    public override global::ZenbeMex.VisitorAction VisitParagraphStart(global::ZenbeMex.Paragraph paragraph)
    {
        // A repeated header or logo paragraph that holds only that one inline node is skipped
        // whole, children included.
        if (SkipRepeatedParagraph(paragraph))
        {
            return global::ZenbeMex.VisitorAction.SkipThisNode;
        }
        // When the writer refuses the paragraph, its runs and inline content are not visited.
        if (!writer.StartParagraph(paragraph))
        {
            return global::ZenbeMex.VisitorAction.SkipThisNode;
        }
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitParagraphEnd(global::ZenbeMex.Paragraph paragraph)
    {
        // A paragraph mark inside a field code ends no output paragraph, but progress is still
        // reported.
        if (!IsInFieldCode())
        {
            // Marks the paragraph as last only if it is the body's last paragraph and the current
            // node is the final node of the section's list.
            bool isLast = isLastNode && GetCurrentSection().Body.LastParagraph == paragraph;
            writer.EndParagraph(paragraph, isLast);
            if (writer.HasPendingRows())
            {
                // Passes no row and isSectionEnd false, so any rows built by this paragraph move
                // to the page at once.
                FlushRows(null, isSectionEnd: false);
            }
        }
        if (progress != null)
        {
            progress.ReportStart();
        }
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitRun(global::ZenbeMex.Run run)
    {
        // After the first header paragraph in a section, further header runs are passed over
        // without writing text.
        if (headerRunSeen && ListLabelHelper2.IsHeaderRun(run))
        {
            return global::ZenbeMex.VisitorAction.Continue;
        }
        if (StringHelper.IsValid(run.Text) && !IsInFieldCode())
        {
            writer.WriteText(run.Text, run.Font);
        }
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitTableStart(global::ZenbeMex.Tables.Table table)
    {
        // Only a top-level table outside any shape flushes earlier rows first, so its rows start a
        // fresh batch; nested tables and tables in shapes stay in the current batch.
        if (!writer.IsNested() && table.GetAncestor(global::ZenbeMex.NodeType.Shape) == null)
        {
            FlushPendingRows();
        }
        writer.StartTable(table);
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitTableEnd(global::ZenbeMex.Tables.Table table)
    {
        writer.EndTable(table);
        if (!writer.IsNested() && table.GetAncestor(global::ZenbeMex.NodeType.Shape) == null)
        {
            // Hands over the table's first row together with the rows the table built.
            FlushRows(table.FirstRow, isSectionEnd: false);
        }
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitRowStart(global::ZenbeMex.Tables.Row row)
    {
        writer.StartRow(row);
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitCellStart(global::ZenbeMex.Tables.Cell cell)
    {
        writer.StartCell(cell);
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitCellEnd(global::ZenbeMex.Tables.Cell cell)
    {
        writer.EndCell(cell);
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitFieldStart(global::ZenbeMex.Fields.FieldStart fieldStart)
    {
        fieldStack.Push(fieldStart);
        // A top-level field start clears the flag; a nested start keeps it, so content of a field
        // inside a result is still judged by depth.
        afterSeparator = afterSeparator && fieldStack.Count > 1;
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitFieldSeparator(global::ZenbeMex.Fields.FieldSeparator fieldSeparator)
    {
        // Only a separator of the outermost field (stack depth 1) sets the flag; a nested
        // separator leaves it as it is.
        afterSeparator = afterSeparator || fieldStack.Count <= 1;
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitFieldEnd(global::ZenbeMex.Fields.FieldEnd fieldEnd)
    {
        // Ending the outermost field clears the flag before the pop; a nested end keeps it.
        afterSeparator = afterSeparator && fieldStack.Count > 1;
        fieldStack.Pop();
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitShapeStart(global::ZenbeMex.Drawing.Shape shape)
    {
        // Only the first logo image in a section is drawn; later ones are skipped with their
        // content.
        if (logoSeen && ListLabelHelper2.IsLogoImage(shape))
        {
            return global::ZenbeMex.VisitorAction.SkipThisNode;
        }
        if (shape.IsInvisible())
        {
            return global::ZenbeMex.VisitorAction.SkipThisNode;
        }
        // Shapes the writer cannot draw get a warning and a placeholder instead of their content.
        if (writer.StartShape(shape))
        {
            return global::ZenbeMex.VisitorAction.Continue;
        }
        ReportUnsupportedShape(shape);
        return global::ZenbeMex.VisitorAction.SkipThisNode;
    }

    public override global::ZenbeMex.VisitorAction VisitShapeEnd(global::ZenbeMex.Drawing.Shape shape)
    {
        writer.EndShape(shape);
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitGroupShapeStart(global::ZenbeMex.Drawing.GroupShape groupShape)
    {
        // Group shapes are never drawn; each gets a warning and a placeholder, and its children
        // are not visited.
        ReportUnsupportedShape(groupShape);
        return global::ZenbeMex.VisitorAction.SkipThisNode;
    }

    public override global::ZenbeMex.VisitorAction VisitCommentStart(global::ZenbeMex.Comment comment)
    {
        // Comments and footnotes are skipped with their content after a data-loss warning.
        Warn(global::ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076682540), StringTable2.Lookup(-2076686049)));
        return global::ZenbeMex.VisitorAction.SkipThisNode;
    }

    public override global::ZenbeMex.VisitorAction VisitFootnoteStart(global::ZenbeMex.Notes.Footnote footnote)
    {
        Warn(global::ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076355431), StringTable2.Lookup(-2076686049)));
        return global::ZenbeMex.VisitorAction.SkipThisNode;
    }

    public override global::ZenbeMex.VisitorAction VisitFormField(global::ZenbeMex.Fields.FormField formField)
    {
        // Form fields warn but are not skipped, so their surrounding field nodes are still
        // visited.
        Warn(global::ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076686060));
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitOfficeMathStart(global::ZenbeMex.Math.OfficeMath officeMath)
    {
        // When StartMath returns true the child math nodes are skipped; when it returns false they
        // are visited.
        if (!writer.StartMath(officeMath))
        {
            return global::ZenbeMex.VisitorAction.Continue;
        }
        return global::ZenbeMex.VisitorAction.SkipThisNode;
    }

    public override global::ZenbeMex.VisitorAction VisitOfficeMathEnd(global::ZenbeMex.Math.OfficeMath officeMath)
    {
        writer.EndMath(officeMath);
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitSpecialChar(global::ZenbeMex.SpecialChar specialChar)
    {
        // Special characters, smart tags and content controls warn about data loss, but their
        // content is still visited and written.
        Warn(global::ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076685997), StringTable2.Lookup(-2076686049)));
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitSmartTagStart(global::ZenbeMex.Markup.SmartTag smartTag)
    {
        Warn(global::ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076355376), StringTable2.Lookup(-2076686049)));
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitStructuredDocumentTagStart(global::ZenbeMex.Markup.StructuredDocumentTag sdt)
    {
        Warn(global::ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076354791), StringTable2.Lookup(-2076686049)));
        return global::ZenbeMex.VisitorAction.Continue;
    }

    public override global::ZenbeMex.VisitorAction VisitStructuredDocumentTagRangeStart(global::ZenbeMex.Markup.StructuredDocumentTagRangeStart sdtRangeStart)
    {
        Warn(global::ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076354791), StringTable2.Lookup(-2076686049)));
        return global::ZenbeMex.VisitorAction.Continue;
    }

    private void ConvertSection()
    {
        // The page is added before anything else, so GetCurrentPage returns it for the rest of
        // this section.
        PageData page = new PageData(sectionIndex);
        context.GetPages().Add(page);
        logoSeen = false;
        headerRunSeen = false;
        // Gets the nodes to render for this section, which can include header, footer and body
        // nodes, in visiting order.
        global::System.Collections.Generic.List<global::ZenbeMex.Node> list = headerFooterLinker.CollectNodes(GetCurrentSection(), GetSaveOptions().SectionMode, context.GetStyleSource().GetBodyStyle().GetRunFormat());
        // Runs after the page was added, since it writes entries onto the current (last) page.
        CollectLinkedHeaders();
        GetCurrentPage().SetInfo(writer.PreparePage(list, page));
        if (renderStep != null)
        {
            renderStep.OnPageStarted();
        }
        global::ZenbeMex.Node node = null;
        global::System.Collections.Generic.List<global::ZenbeMex.Node>.Enumerator enumerator = list.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                global::ZenbeMex.Node current = enumerator.Current;
                // A Body node switches the current section to its parent, so paragraph checks
                // compare against that section's body.
                if (current.NodeType == global::ZenbeMex.NodeType.Body)
                {
                    SetCurrentSection((global::ZenbeMex.Section)current.ParentNode);
                }
                // Flushes before every non-body node and before a body that follows a non-body
                // node; consecutive bodies share one batch. For the list [header, body, body],
                // rows are flushed before the header and before the first body only.
                if (current.NodeType != global::ZenbeMex.NodeType.Body || (node != null && node.NodeType != global::ZenbeMex.NodeType.Body))
                {
                    FlushPendingRows();
                }
                // The list is non-empty here because MoveNext succeeded, so the index is valid.
                isLastNode = (current == list[list.Count - 1]);
                current.Accept(this);
                node = current;
            }
        }
        finally
        {
            enumerator.Dispose();
        }
        // Moves any rows left from the last node onto the page before the page is finished.
        FlushPendingRows();
        if (renderStep != null)
        {
            renderStep.OnPageFinished();
        }
    }

    private void CollectLinkedHeaders()
    {
        LinkedHeaderFooter[] array = headerFooterLinker.GetLinks();
        if (array != null)
        {
            // Entries line up by index with the links; a null link leaves a null entry.
            GetCurrentPage().SetEntries(new ShapeKey[array.Length]);
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null)
                {
                    GetCurrentPage().GetEntries()[i] = array[i].GetShapeKey();
                }
            }
        }
    }

    private void Warn(global::ZenbeMex.WarningType warningType, string description)
    {
        // Every warning from this visitor is tagged with the Xlsx warning source.
        Warn(warningType, global::ZenbeMex.WarningSource.Xlsx, description);
    }

    private void Warn(global::ZenbeMex.WarningType warningType, global::ZenbeMex.WarningSource source, string description)
    {
        // Without a warning callback on the document, warnings are dropped.
        if (GetDocument().WarningCallback != null)
        {
            GetDocument().WarningCallback.Warning(new global::ZenbeMex.WarningInfo(warningType, source, description));
        }
    }

    private void FlushRows(global::ZenbeMex.Tables.Row row, bool isSectionEnd)
    {
        // TakeRows returns null when there is nothing to hand over, and then neither the page nor
        // the render step is touched.
        global::System.Collections.Generic.List<LineBox> list = writer.TakeRows(isSectionEnd, row);
        if (list != null)
        {
            // The first batch becomes the page's item list and later batches are appended to it.
            if (GetCurrentPage().GetItems() == null)
            {
                GetCurrentPage().SetItems(list);
            }
            else
            {
                GetCurrentPage().GetItems().AddRange(list);
            }
            if (renderStep != null)
            {
                renderStep.OnRowsAdded();
            }
        }
    }

    private bool SkipRepeatedParagraph(global::ZenbeMex.Paragraph paragraph)
    {
        bool flag = false;
        // Header runs are checked first, so a paragraph that starts with a header run never
        // updates the logo flag.
        if (ListLabelHelper2.IsHeaderRun(paragraph.GetFirstRun()))
        {
            flag = headerRunSeen;
            headerRunSeen = true;
        }
        else if (ListLabelHelper2.IsLogoImage(paragraph.GetFirstInlineNode()))
        {
            flag = logoSeen;
            logoSeen = true;
        }
        // The paragraph is skipped only if it is a repeat and its first and last inline nodes are
        // the same, i.e. it holds nothing but the header run or logo.
        if (flag && paragraph.GetFirstInlineNode() == paragraph.GetLastInlineNode())
        {
            if (progress != null)
            {
                progress.ReportStart();
            }
            return true;
        }
        return false;
    }

    private void FlushPendingRows()
    {
        // Uses isSectionEnd true, unlike the paragraph-end flush, and passes no row.
        FlushRows(null, isSectionEnd: true);
    }

    private void ReportUnsupportedShape(global::ZenbeMex.Drawing.ShapeBase shape)
    {
        Warn(global::ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076685927));
        writer.WriteShapePlaceholder(shape);
    }

    private global::ZenbeMex.Section GetCurrentSection()
    {
        return currentSection;
    }

    private void SetCurrentSection(global::ZenbeMex.Section section)
    {
        currentSection = section;
    }

    private global::ZenbeMex.Saving.XlsxSaveOptions GetSaveOptions()
    {
        // The save options must be XlsxSaveOptions; any other type makes the cast throw
        // InvalidCastException.
        return (global::ZenbeMex.Saving.XlsxSaveOptions)saveContext.saveOptions;
    }

    internal global::ZenbeMex.Document GetDocument()
    {
        return saveContext.SourceDocument;
    }

    private bool IsInFieldCode()
    {
        // With one open field and no separator, 1 > 0 gives true and the text is hidden; after the
        // outer separator, 1 > 1 gives false and result text is written.
        return fieldStack.Count > (afterSeparator ? 1 : 0);
    }

    private PageData GetCurrentPage()
    {
        // Returns the most recently added page, or null before any page exists.
        int count = context.GetPages().Count;
        if (count <= 0)
        {
            return null;
        }
        return context.GetPages()[count - 1];
    }
}
