/*
 * Serializes a document tree into one XML document stream. The public entry point, SaveHtml,
 * builds the helper objects in a fixed order, writes the root element and the document-level
 * parts, and then walks each section body as a DocumentVisitor. Each Visit*Start/Visit*End pair
 * opens and closes matching elements on the shared WordMlWriter2. Several counters and caches live
 * on the instance across the whole save: nextId (bookmark, revision and mapped ids),
 * binaryPartCounter (binary part names) and encodedImages (one part per distinct image byte
 * content). Because of that state, an instance serves a single save; SaveHtml must run before any
 * other member is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed class WordMlWriter : DocumentVisitor, ISaveOptionsResolver, IDocumentContext, IWarningSink, ITextSource
{
    /// <summary>
    /// Built lazily by ITextSource.GetShapeNameByHash on first use and never rebuilt, so shapes
    /// added after that call are not indexed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IndexedList<string> shapeNames;
    /// <summary>
    /// Created lazily by ITextSource.GetUsedNames; it stays null until something asks for it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<string> usedNames;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private InlineRenderer inlineRenderer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldTracker fieldTracker;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageRegistry imageRegistry;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WordMlWriter2 writer;
    /// <summary>
    /// Last paragraph of the section being written; WriteParagraphProperties compares against it to
    /// embed the section properties of a non-final section.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Paragraph lastParagraph;
    /// <summary>
    /// Set by WriteSection before its body is visited and read during paragraph writing, so it
    /// always refers to the section that owns the paragraph being written.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Section currentSection;
    /// <summary>
    /// Maps bookmark names to the ids assigned in VisitBookmarkStart so VisitBookmarkEnd can emit
    /// the same id.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BookmarkIds bookmarkIds;
    /// <summary>
    /// Holds only column bookmarks, keyed by name, so the matching end can repeat the first and
    /// last column.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LookupTable2<BookmarkStart> bookmarkStarts;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Document document;
    /// <summary>
    /// Shared id counter that starts at 0; NextId post-increments it for bookmarks, revision marks
    /// and MapId, so these ids never repeat within one save.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int nextId;
    /// <summary>
    /// Non-null only while ShadingWriter2.TryWrite runs inside WriteParagraphProperties; exposed
    /// through GetListLabelText.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string listLabelText;
    /// <summary>
    /// Same lifetime as listLabelText; exposed through GetListLabelFont.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string listLabelFont;
    /// <summary>
    /// Set in VisitShapeStart when a shape is temporarily given ShapeType.Image; VisitShapeEnd
    /// reads it to restore ShapeType.OleControl.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isOleControlImage;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IWarningCallback warningCallback;
    /// <summary>
    /// Only read to decide whether WriteDocument emits one extra root attribute; SetSecondaryPass
    /// must be called before SaveHtml for it to have an effect.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool secondaryPass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SaveContext saveContext;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool inCellContext;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FontProperties defaultFontProperties;
    /// <summary>
    /// Keyed by the hash of the image bytes and holding part names, so identical image data is
    /// written once and then referenced by name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal EncodedImageCache<string> encodedImages = new EncodedImageCache<string>();
    /// <summary>
    /// Starts at 1 and grows by one per binary part, which gives each part a distinct counter in
    /// its name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int binaryPartCounter = 1;
    /// <summary>
    /// Translates source ids of comments, comment ranges and editable ranges into ids from NextId.
    /// All three kinds share this table, so equal source ids map to the same output id.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ChangeList mappedIds = new ChangeList();

    public WordMlWriter()
    {
    }

    /// <summary>
    /// Order matters here. The writer must exist before ImageRegistry, and the renderer before
    /// FieldTracker, because each constructor receives the earlier object. Default font names are
    /// copied and theme-resolved before WriteDocument so that WriteStyle can fill gaps from them.
    /// </summary>
    SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext context)
    {
        saveContext = context;
        // Z-order is assigned for every shape before anything is written.
        context.AssignZOrderAll();
        document = context.SourceDocument;
        // May be null; RaiseWarning checks for null before it reports anything.
        warningCallback = context.SourceDocument.WarningCallback;
        writer = new WordMlWriter2(context.outputStream, context.saveOptions.PrettyFormat, warningCallback);
        imageRegistry = new ImageRegistry(context, writer);
        inlineRenderer = new InlineRenderer(this);
        fieldTracker = new FieldTracker(this, inlineRenderer);
        bookmarkStarts = new LookupTable2<BookmarkStart>(false);
        bookmarkIds = new BookmarkIds(false);
        // Default run properties go through the revision-tag writer; each revision kind present in
        // them consumes one id from NextId.
        WriteStylePropertyTags(document.Styles.GetDefaultRunProperties());
        defaultFontProperties = new FontProperties();
        // Only the font-name keys are moved into a fresh FontProperties, so the defaults hold
        // fonts and nothing else.
        document.Styles.GetDefaultFontProperties().MoveKeysTo(defaultFontProperties, FontProperties.FontNameKeys);
        ResolveThemeFonts(defaultFontProperties);
        WriteDocument();
        return new SaveOutputParameters(StringTable2.Lookup(-2076875390));
    }

    /// <summary>
    /// Wraps the description with the WordML warning source. When no callback is set, the warning
    /// is silently dropped.
    /// </summary>
    public void RaiseWarning(WarningType warningType, string description)
    {
        if (warningCallback != null)
        {
            warningCallback.Warning(new WarningInfo(warningType, WarningSource.WordML, description));
        }
    }

    internal void ReportUnexpectedContent(string description)
    {
        RaiseWarning(WarningType.UnexpectedContent, description);
    }

    /// <summary>
    /// The order of parts here is the order in the output stream. The root element and its
    /// attributes come first, then the document-level parts, and the body with one element per
    /// section last. EndDocument finishes the stream after the body element is closed.
    /// </summary>
    private void WriteDocument()
    {
        writer.WriteXmlDeclaration(true);
        writer.WriteProcessingInstruction(StringTable2.Lookup(-2076935597), StringTable2.Lookup(-2076935611));
        writer.WriteStartElement(StringTable2.Lookup(-2076662905));
        writer.WriteAttribute(StringTable2.Lookup(-2076262998), StringTable2.Lookup(-2076660332));
        writer.WriteAttribute(StringTable2.Lookup(-2076263064), StringTable2.Lookup(-2076985880));
        writer.WriteAttribute(StringTable2.Lookup(-2076262982), StringTable2.Lookup(-2076986274));
        writer.WriteAttribute(StringTable2.Lookup(-2076262585), StringTable2.Lookup(-2076660401));
        writer.WriteAttribute(StringTable2.Lookup(-2076662870), StringTable2.Lookup(-2076661067));
        writer.WriteAttribute(StringTable2.Lookup(-2076662822), StringTable2.Lookup(-2076661005));
        writer.WriteAttribute(StringTable2.Lookup(-2076260293), StringTable2.Lookup(-2076986356));
        writer.WriteAttribute(StringTable2.Lookup(-2076662837), StringTable2.Lookup(-2076660417));
        // The extended namespace declaration is emitted only when the save options request it.
        if (GetImageRegistry().GetSaveOptions().UsesExtendedNamespace())
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076662844), StringTable2.Lookup(-2076660271));
        }
        if (IsSecondaryPassEnabled())
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076340302), StringTable2.Lookup(-2076986262));
        }
        // Namespace declarations must be written while the root start tag is still open, so
        // smart-tag namespaces come before any child element.
        WriteSmartTagNamespaces();
        // These three root attributes each take one of two fixed values, chosen by macro data,
        // pending binary items and the comments flag, in that order.
        writer.WriteAttribute(StringTable2.Lookup(-2076662796), HasMacroData(document) ? StringTable2.Lookup(-2076432507) : StringTable2.Lookup(-2076874054));
        writer.WriteAttribute(StringTable2.Lookup(-2076663266), saveContext.HasPendingItems() ? StringTable2.Lookup(-2076432507) : StringTable2.Lookup(-2076874054));
        writer.WriteAttribute(StringTable2.Lookup(-2076663237), saveContext.includeComments ? StringTable2.Lookup(-2076432507) : StringTable2.Lookup(-2076874054));
        writer.WriteAttribute(StringTable2.Lookup(-2076722233), StringTable2.Lookup(-2076722185));
        if (imageRegistry.GetSaveOptions().ExportGeneratorName)
        {
            // The generator comment is optional and controlled by ExportGeneratorName.
            writer.WriteComment(string.Format(StringTable2.Lookup(-2076419927), StringTable2.Lookup(-2076419888)));
        }
        WriteSmartTagTypes();
        DocumentPropertiesExporter.WriteProperties(document, writer, false);
        FontsWriter.Write(document, writer);
        FramesetWriter.WriteFrameset(document, writer, false, string.Empty);
        WriteLists();
        WriteStyles();
        if (saveContext.useCompatibility)
        {
            PackageWriter.Write(document, writer);
        }
        // Pending binary data is written before macro data and before the body. The root attribute
        // at the pending-items check reflects the same HasPendingItems test.
        WritePendingBinaryData();
        WriteMacroData();
        WriteBackground(document.BackgroundShape, writer, this);
        DocumentSettingsWriter.Write(this);
        StyleWriter.Write(GetLoader(), saveContext, false);
        writer.WriteStartElement(StringTable2.Lookup(-2076419852));
        // Every top-level child is cast to Section; any other node type here would throw
        // InvalidCastException.
        for (Node node = document.FirstChild; node != null; node = node.NextSibling)
        {
            WriteSection((Section)node);
        }
        writer.EndElement();
        writer.EndDocument();
    }

    /// <summary>
    /// Each entry maps a namespace URI to an index. boolFlags at that index picks one of two
    /// prefixes, and the attribute name is formatted from the prefix and the index, e.g. index 2
    /// with its flag set gives the first prefix with 2. QualifySmartTagName uses the same rule, so
    /// element prefixes match these declarations.
    /// </summary>
    private void WriteSmartTagNamespaces()
    {
        foreach (KeyValuePair<string, int> entry in saveContext.pageNumbers)
        {
            string uri = entry.Key;
            int index = entry.Value;
            string prefix = saveContext.boolFlags[index] ? StringTable2.Lookup(-2076945409) : StringTable2.Lookup(-2076428668);
            writer.WriteAttribute(string.Format(StringTable2.Lookup(-2076663256), prefix, index), uri);
        }
    }

    /// <summary>
    /// Writes one element per registered smart tag; Uri and Element are optional attributes and are
    /// omitted when absent.
    /// </summary>
    private void WriteSmartTagTypes()
    {
        foreach (SmartTag smartTag in saveContext.smartTags.Values)
        {
            writer.WriteStartElement(StringTable2.Lookup(-2076663203));
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076663232), smartTag.Uri);
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076663189), smartTag.Element);
            writer.EndElement();
        }
    }

    /// <summary>
    /// The last section writes its properties after the body. Every other section gets them from
    /// WriteParagraphProperties inside its final paragraph, which is why lastParagraph is captured
    /// before the body is visited.
    /// </summary>
    private void WriteSection(Section section)
    {
        currentSection = section;
        lastParagraph = section.Body.LastParagraph;
        writer.WriteStartElement(StringTable2.Lookup(-2076663194));
        section.Body.Accept(this);
        if (currentSection.IsLastSection())
        {
            SectionPropertiesWriter.Write(currentSection, this);
        }
        writer.EndElement();
    }

    /// <summary>
    /// Table-level properties come from the first row's row properties. PrepareGrid has to run
    /// before the grid is written because the grid writer reads the prepared columns.
    /// </summary>
    public override VisitorAction VisitTableStart(Table table)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076419162));
        TableXmlWriter.WriteTable(table.FirstRow.GetRowProperties(), true, false, this);
        table.PrepareGrid();
        TableGridHelper.WriteTableGrid(writer, table);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableEnd(Table table)
    {
        writer.EndElement();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Row properties are written with the table-level flag false, which distinguishes them from
    /// the table pass in VisitTableStart.
    /// </summary>
    public override VisitorAction VisitRowStart(Row row)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076419118));
        TableXmlWriter.WriteTable(row.GetRowProperties(), false, false, this);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowEnd(Row row)
    {
        writer.EndElement();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellStart(Cell cell)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076419091));
        CellPropertiesWriter.Write(cell.GetCellProperties(), this);
        return VisitorAction.Continue;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
    {
        // The start call writes the math object with its properties; VisitOfficeMathEnd makes the
        // closing call on the writer.
        ContentWriter.WriteMath(officeMath.GetMathObject(), (IValidatable)officeMath.GetMathProperties(), this);
        return VisitorAction.Continue;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override VisitorAction VisitOfficeMathEnd(OfficeMath officeMath)
    {
        ContentWriter.WriteMath(writer);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellEnd(Cell cell)
    {
        writer.EndElement();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// The paragraph element stays open across the paragraph's children and is closed by
    /// VisitParagraphEnd.
    /// </summary>
    public override VisitorAction VisitParagraphStart(Paragraph paragraph)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076419558));
        WriteParagraphProperties(paragraph);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
    {
        writer.EndElement();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Field start, separator and end are all handed to FieldTracker, which decides what is written
    /// and whether VisitRun skips content.
    /// </summary>
    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        fieldTracker.Track(fieldStart);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        fieldTracker.Track(fieldSeparator);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        fieldTracker.Track(fieldEnd);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Takes a fresh id from NextId and records it under the bookmark name, so the end marker can
    /// emit the same id. Column bookmarks also store their start node, because the end needs the
    /// column range again.
    /// </summary>
    public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
    {
        int id = NextId();
        bookmarkIds.Add(bookmarkStart.Name, id);
        writer.WriteStartElement(StringTable2.Lookup(-2076659913));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076659856), id);
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), StringTable2.Lookup(-2076658958));
        writer.WriteAttribute(StringTable2.Lookup(-2076419453), bookmarkStart.Name);
        if (bookmarkStart.IsColumn())
        {
            bookmarkStarts.Set(bookmarkStart.Name, bookmarkStart);
            writer.WriteValueAttribute(StringTable2.Lookup(-2076663152), bookmarkStart.GetFirstColumn());
            writer.WriteValueAttribute(StringTable2.Lookup(-2076663162), bookmarkStart.GetLastColumn());
        }
        writer.EndElement();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
    {
        // An end whose name has no recorded start yields the unset sentinel and throws
        // InvalidOperationException carrying the bookmark name. Starts must therefore be visited
        // before their ends.
        int id = bookmarkIds[bookmarkEnd.Name];
        if (BookmarkIds.IsUnset(id))
        {
            throw new InvalidOperationException(bookmarkEnd.Name);
        }
        writer.WriteStartElement(StringTable2.Lookup(-2076659913));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076659856), id);
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), StringTable2.Lookup(-2076658408));
        // Non-null only for column bookmarks stored by VisitBookmarkStart; plain bookmarks get no
        // column attributes on the end marker.
        BookmarkStart bookmarkStart = bookmarkStarts[bookmarkEnd.Name];
        if (bookmarkStart != null)
        {
            writer.WriteValueAttribute(StringTable2.Lookup(-2076663152), bookmarkStart.GetFirstColumn());
            writer.WriteValueAttribute(StringTable2.Lookup(-2076663162), bookmarkStart.GetLastColumn());
        }
        writer.EndElement();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// The output id comes from MapId, so the start and end of one range share an id. The element
    /// is closed with an explicit full end tag instead of being self-closed.
    /// </summary>
    public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076419391));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076401022), MapId(editableRangeStart.Id));
        if (editableRangeStart.IsColumnRange())
        {
            writer.WriteValueAttribute(StringTable2.Lookup(-2076663152), editableRangeStart.GetFirstColumn());
            writer.WriteValueAttribute(StringTable2.Lookup(-2076663162), editableRangeStart.GetLastColumn());
        }
        // The single-user and editor-group attributes are optional and omitted when there is no
        // value.
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076419337), editableRangeStart.GetSingleUser());
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076419348), SettingsValueMaps.FormatEditorType(editableRangeStart.GetEditorGroup()));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076419391));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076418786));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076401022), MapId(editableRangeEnd.Id));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076418786));
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Special characters bypass the revision tags and go straight to the inline renderer.
    /// </summary>
    public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
    {
        inlineRenderer.Visit(specialChar);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Only top-level group shapes are wrapped in a run; nested groups write their VML directly
    /// inside the parent.
    /// </summary>
    public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
    {
        if (groupShape.IsTopLevel)
        {
            BeginShapeRun(groupShape);
        }
        VmlShapeWriter.WriteShapeStart(groupShape, writer, this);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Closes the VML shape and then the element left open by the shape writer. The run is closed
    /// last, mirroring the order in VisitGroupShapeStart.
    /// </summary>
    public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
    {
        VmlShapeWriter.WriteShapeEnd(groupShape, writer);
        writer.EndElement();
        if (groupShape.IsTopLevel)
        {
            EndShapeRun(groupShape);
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// The revision tags opened first here are closed by CloseStylePropertyTags at the very end of
    /// VisitShapeEnd, so the two calls bracket the whole shape.
    /// </summary>
    public override VisitorAction VisitShapeStart(Shape shape)
    {
        WriteStylePropertyTags(shape.GetFontProperties());
        // A shape rendered as an image is switched to ShapeType.Image while it is written; the
        // flag lets VisitShapeEnd switch it back to OleControl.
        if (shape.IsRenderedAsImage())
        {
            isOleControlImage = true;
            shape.SetShapeType(ShapeType.Image);
        }
        else
        {
            isOleControlImage = false;
        }
        if (shape.IsFieldContainer())
        {
            fieldTracker.Track(shape);
        }
        if (shape.IsTopLevel)
        {
            BeginShapeRun(shape);
        }
        // ActiveX-style controls skip the VML start and end. Their content is written by
        // WriteOleControl from VisitShapeEnd instead.
        if (!IsActiveXControl(shape))
        {
            VmlShapeWriter.WriteShapeStart(shape, writer, this);
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// This runs in the reverse order of VisitShapeStart. For a shape with children two more
    /// elements are closed first, then the VML end, then any OLE data, the run and the field
    /// container, and the revision tags last.
    /// </summary>
    public override VisitorAction VisitShapeEnd(Shape shape)
    {
        if (shape.HasChildNodes)
        {
            writer.EndElement();
            writer.EndElement();
        }
        if (!IsActiveXControl(shape))
        {
            VmlShapeWriter.WriteShapeEnd(shape, writer);
            writer.EndElement();
        }
        // OLE data follows the closed VML shape but is still inside the run opened for top-level
        // shapes.
        if (shape.HasOlePart())
        {
            WriteOleData(shape);
        }
        if (shape.IsTopLevel)
        {
            EndShapeRun(shape);
        }
        if (shape.IsFieldContainer())
        {
            fieldTracker.EndShape();
        }
        if (isOleControlImage)
        {
            shape.SetShapeType(ShapeType.OleControl);
        }
        CloseStylePropertyTags(shape.GetFontProperties());
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Runs that FieldTracker marks as skipped produce no output at all, not even revision tags.
    /// </summary>
    public override VisitorAction VisitRun(Run run)
    {
        if (fieldTracker.IsSkippingContent())
        {
            return VisitorAction.Continue;
        }
        // Revision tags bracket the run so that revision blocks open before the run and close
        // after it.
        WriteStylePropertyTags(run.GetFontProperties());
        inlineRenderer.Visit(run);
        CloseStylePropertyTags(run.GetFontProperties());
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSubDocument(SubDocument subDocument)
    {
        // Only the source name is written; the element is always closed with a full end tag.
        writer.WriteStartElement(StringTable2.Lookup(-2076418593));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076417512), subDocument.GetSourceName());
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076418593));
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Opens, in order, the revision tags, a run, the comment element with its mapped id and
    /// attributes, and one inner element. VisitCommentEnd closes the two elements, then the run,
    /// then the tags.
    /// </summary>
    public override VisitorAction VisitCommentStart(Comment comment)
    {
        WriteStylePropertyTags(comment.GetFontProperties());
        inlineRenderer.WriteRun(comment.GetFontProperties(), comment.GetFontProperties(), false);
        writer.WriteStartElement(StringTable2.Lookup(-2076659913));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076659856), MapId(comment.Id));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076659869), comment.Author);
        // DateTime.MinValue means no date, and then the date value is omitted.
        if (comment.GetDate() != DateTime.MinValue)
        {
            writer.WriteValue(StringTable2.Lookup(-2076659822), comment.GetDate(), DateTimeKind.Unspecified);
        }
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), StringTable2.Lookup(-2076271460));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076400933), comment.Initial);
        writer.WriteStartElement(StringTable2.Lookup(-2076659967));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentEnd(Comment comment)
    {
        writer.EndElement();
        writer.EndElement();
        inlineRenderer.EndInline(comment.GetFontProperties());
        CloseStylePropertyTags(comment.GetFontProperties());
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076659913));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076659856), MapId(commentRangeStart.Id));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), StringTable2.Lookup(-2076658432));
        writer.EndElement();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076659913));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076659856), MapId(commentRangeEnd.Id));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), StringTable2.Lookup(-2076658385));
        writer.EndElement();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Returns a stable output id for a source id. The first call for source id 7 might take 3 from
    /// NextId and store it, and every later call for 7 returns 3. The unset sentinel from
    /// ChangeList marks ids that have not been seen yet.
    /// </summary>
    private int MapId(int id)
    {
        int mapped = mappedIds[id];
        if (!ChangeList.IsUnset(mapped))
        {
            return mapped;
        }
        mapped = NextId();
        mappedIds[id] = mapped;
        return mapped;
    }

    /// <summary>
    /// The note type is set on the renderer before its element opens. Any value other than Footnote
    /// or Endnote throws InvalidOperationException, so only those two kinds can be written.
    /// </summary>
    public override VisitorAction VisitFootnoteStart(Footnote footnote)
    {
        WriteStylePropertyTags(footnote.GetFontProperties());
        inlineRenderer.WriteRun(footnote.GetFontProperties(), footnote.GetFontProperties(), false);
        switch (footnote.FootnoteType)
        {
            case FootnoteType.Footnote:
                inlineRenderer.SetNoteType(FootnoteType.Footnote);
                writer.WriteStartElement(StringTable2.Lookup(-2076423393));
                break;
            case FootnoteType.Endnote:
                inlineRenderer.SetNoteType(FootnoteType.Endnote);
                writer.WriteStartElement(StringTable2.Lookup(-2076423410));
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076993562));
        }
        // The written flag is the inverse of IsAuto, so it is true for notes with a custom mark.
        writer.WriteBoolValue(StringTable2.Lookup(-2076663115), !footnote.IsAuto);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// After the note element is closed, a custom mark is written only for notes that are not
    /// auto-numbered. The run and revision tags are then closed in reverse order.
    /// </summary>
    public override VisitorAction VisitFootnoteEnd(Footnote footnote)
    {
        writer.EndElement();
        if (!footnote.IsAuto)
        {
            ChartContext3.WriteCustomMark(writer, footnote);
        }
        inlineRenderer.EndInline(footnote.GetFontProperties());
        CloseStylePropertyTags(footnote.GetFontProperties());
        return VisitorAction.Continue;
    }

    /// <summary>
    /// The element name and every property name are qualified with the namespace index registered
    /// for their URI. Properties become optional attributes, so empty values are dropped.
    /// </summary>
    public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
    {
        writer.WriteStartElement(QualifySmartTagName(StringTable2.Lookup(-2076945409), smartTag.Uri, smartTag.Element));
        foreach (CustomXmlProperty property in smartTag.Properties)
        {
            writer.WriteOptionalAttribute(QualifySmartTagName(StringTable2.Lookup(-2076945409), property.Uri, property.Name), property.Value);
        }
        writer.WriteBoolAttribute(StringTable2.Lookup(-2076663079), true);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// If the URI was registered, the name is formatted with a prefix chosen by boolFlags[index]
    /// plus the index, matching the declarations from WriteSmartTagNamespaces. An unregistered URI
    /// leaves the name unqualified.
    /// </summary>
    private string QualifySmartTagName(string prefix, string uri, string name)
    {
        int index;
        if (saveContext.pageNumbers.TryGetValue(uri, out index))
        {
            return string.Format(StringTable2.Lookup(-2076663082), saveContext.boolFlags[index] ? prefix : StringTable2.Lookup(-2076428668), index, name);
        }
        return name;
    }

    public override VisitorAction VisitSmartTagEnd(SmartTag smartTag)
    {
        writer.EndElement();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Absolute position tabs are not written in this format; a minor formatting loss is reported
    /// and the default visitor result is returned.
    /// </summary>
    public override VisitorAction VisitAbsolutePositionTab(AbsolutePositionTab tab)
    {
        RaiseWarning(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076663099));
        return base.VisitAbsolutePositionTab(tab);
    }

    /// <summary>
    /// Structured document tags raise a minor formatting loss warning, and their content is then
    /// visited as usual through the base method.
    /// </summary>
    public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag sdt)
    {
        RaiseWarning(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076662482));
        return base.VisitStructuredDocumentTagStart(sdt);
    }

    /// <summary>
    /// Nothing is written unless a background is set. The fill colour goes on an inner element
    /// before the background shape's VML, and all three elements opened here are closed here.
    /// </summary>
    private static void WriteBackground(Shape background, ElementWriter3 output, ITextSource textSource)
    {
        if (Shape.IsBackgroundSet(background))
        {
            output.WriteStartElement(StringTable2.Lookup(-2076662345));
            output.WriteStartElement(StringTable2.Lookup(-2076401584));
            output.WriteAttribute(StringTable2.Lookup(-2076662368), SpecifierCodec.FormatCodeOptions(background.GetFill().GetColor(), false, true));
            output.EndElement();
            VmlShapeWriter.WriteShapeStart(background, true, output, textSource);
            output.EndElement();
            output.EndElement();
        }
    }

    /// <summary>
    /// Returns at once when there is nothing pending; the pending data is written as a single named
    /// binary element.
    /// </summary>
    private void WritePendingBinaryData()
    {
        if (!saveContext.HasPendingItems())
        {
            return;
        }
        writer.WriteStartElement(StringTable2.Lookup(-2076662320));
        writer.WriteStartElement(StringTable2.Lookup(-2076662331));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076419453), StringTable2.Lookup(-2076660971));
        writer.WriteBinaryStream(imageRegistry.GetPendingData());
        writer.EndElement();
        writer.EndElement();
    }

    /// <summary>
    /// Builds a binary stream from a leading string and 32-bit header values, an optional VBA
    /// project block, an optional macro command block and a trailing record. The whole stream is
    /// written as one named binary element.
    /// </summary>
    private void WriteMacroData()
    {
        if (!HasMacroData(document))
        {
            return;
        }
        writer.WriteStartElement(StringTable2.Lookup(-2076662283));
        writer.WriteStartElement(StringTable2.Lookup(-2076662331));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076419453), StringTable2.Lookup(-2076660933));
        MemoryStream data = new MemoryStream();
        StreamUtil.WriteString(StringTable2.Lookup(-2076662759), data);
        StreamUtil.WriteUInt32(4026597376u, data);
        StreamUtil.WriteUInt32(4u, data);
        StreamUtil.WriteUInt32(uint.MaxValue, data);
        // The VBA storage is saved to a memory stream and rewound to position 0 so that
        // CompressionHelper reads it from the beginning.
        if (document.HasMacros)
        {
            StreamUtil.WriteUInt32(4026990592u, data);
            CompoundDocument vbaStorage = new CompoundDocument(document.VbaProject.GetStorage());
            MemoryStream storageStream = new MemoryStream();
            vbaStorage.Save(storageStream);
            storageStream.Seek(0L, SeekOrigin.Begin);
            byte[] compressed = CompressionHelper.DecompressStreamToBytes(storageStream, BufferMode.Compressed);
            byte[] extraData = document.VbaProject.GetExtraData();
            // Missing extra data is treated as an empty array, so the length math and the write
            // below still work.
            if (extraData == null)
            {
                extraData = new byte[0];
            }
            // The block length covers the four 32-bit values written next (16 bytes), the extra
            // data, the 4-byte storage length and the stored bytes. For 10 extra bytes and 200
            // stored bytes that gives 16 + 10 + 4 + 200 = 230.
            StreamUtil.WriteUInt32((uint)(16 + extraData.Length + 4 + compressed.Length), data);
            StreamUtil.WriteUInt32(4u, data);
            StreamUtil.WriteUInt32(4u, data);
            StreamUtil.WriteUInt32((uint)extraData.Length, data);
            StreamUtil.WriteUInt32((uint)document.GetVbaProjectFlags(), data);
            data.Write(extraData, 0, extraData.Length);
            // The length written here is that of the saved storage stream, while the bytes that
            // follow are the array returned by CompressionHelper.
            StreamUtil.WriteUInt32((uint)storageStream.Length, data);
            data.Write(compressed, 0, compressed.Length);
        }
        if (HasMacroData(document))
        {
            StreamUtil.WriteUInt32(4027383808u, data);
            // The command block is length-prefixed by the array size written just before it.
            byte[] commands = BuildMacroCommands();
            StreamUtil.WriteUInt32((uint)commands.Length, data);
            data.Write(commands, 0, commands.Length);
        }
        StreamUtil.WriteUInt32(4027252736u, data);
        StreamUtil.WriteUInt32(4u, data);
        StreamUtil.WriteUInt32(2018915346u, data);
        writer.WriteBinaryStream(data);
        writer.EndElement();
        writer.EndElement();
    }

    /// <summary>
    /// True when the document has a VBA project or macro commands; this same test gates
    /// WriteMacroData and one root attribute.
    /// </summary>
    private static bool HasMacroData(Document doc)
    {
        return doc.HasMacros || doc.HasMacroCommands();
    }

    /// <summary>
    /// The first 16 bytes are left free, the macros are written from offset 16, and the stream is
    /// rewound to fill those bytes with four 32-bit values. The second value is the size returned
    /// by the macro writer. ToArray returns the whole buffer, header included.
    /// </summary>
    private byte[] BuildMacroCommands()
    {
        MemoryStream stream = new MemoryStream();
        MacroStreamWriter macroWriter = new MacroStreamWriter();
        stream.Position = 16L;
        int size = macroWriter.WriteMacros(document, new BinaryWriter(stream));
        stream.Position = 0L;
        StreamUtil.WriteUInt32(268u, stream);
        StreamUtil.WriteUInt32((uint)size, stream);
        StreamUtil.WriteUInt32(0u, stream);
        StreamUtil.WriteUInt32(1033u, stream);
        return stream.ToArray();
    }

    /// <summary>
    /// The lists element is omitted entirely when there are no list definitions and no list
    /// instances. Inside it the order is picture bullets, definitions and then instances.
    /// </summary>
    private void WriteLists()
    {
        if (document.Lists.GetListDefinitionCount() == 0 && document.Lists.Count == 0)
        {
            return;
        }
        writer.WriteStartElement(StringTable2.Lookup(-2076662776));
        WritePictureBullets();
        WriteListDefinitions();
        WriteListInstances();
        writer.EndElement();
    }

    /// <summary>
    /// Each picture bullet is identified by its position i, which is the id that list levels refer
    /// to through GetPictureBulletId.
    /// </summary>
    private void WritePictureBullets()
    {
        for (int i = 0; i < document.Lists.GetPictureBulletCount(); i++)
        {
            Shape bullet = document.Lists.GetPictureBullet(i);
            writer.WriteStartElement(StringTable2.Lookup(-2076662726));
            writer.WriteValueAttribute(StringTable2.Lookup(-2076662740), i);
            writer.WriteStartElement(StringTable2.Lookup(-2076421750));
            VmlShapeWriter.WriteShapeStart(bullet, writer, this);
            writer.EndElement();
            writer.EndElement();
            writer.EndElement();
        }
    }

    /// <summary>
    /// Each definition is identified by its index i, which WriteListInstances refers back to
    /// through IndexOfDefinition.
    /// </summary>
    private void WriteListDefinitions()
    {
        for (int i = 0; i < document.Lists.GetListDefinitionCount(); i++)
        {
            ListDefinition3 definition = document.Lists.GetListDefinition(i);
            writer.WriteStartElement(StringTable2.Lookup(-2076662700));
            writer.WriteValueAttribute(StringTable2.Lookup(-2076662716), i);
            writer.WriteValue(StringTable2.Lookup(-2076662678), ValueConverter8.IntToString(definition.GetListIdentifier()));
            writer.WriteValue(StringTable2.Lookup(-2076662683), ListEnumMaps.FormatNumberKind(definition.GetListType()));
            writer.WriteValue(StringTable2.Lookup(-2076425359), ValueConverter8.IntToString(definition.GetTemplateCode()));
            writer.WriteValue(StringTable2.Lookup(-2076419453), definition.GetName());
            // A style definition names its style here. A style reference names the style instead
            // of listing levels, so its levels are written only when it is not a reference.
            if (definition.IsStyleDefinition())
            {
                writer.WriteValue(StringTable2.Lookup(-2076425364), imageRegistry.GetStyleName(definition.GetStyleIndex()));
            }
            if (definition.IsStyleReference())
            {
                writer.WriteValue(StringTable2.Lookup(-2076662639), imageRegistry.GetStyleName(definition.GetStyleIndex()));
            }
            else
            {
                for (int level = 0; level < definition.GetLevels().Count; level++)
                {
                    WriteListLevel(definition.GetLevels()[level]);
                }
            }
            writer.EndElement();
        }
    }

    /// <summary>
    /// Lists whose definition is not found in the collection (index below 0) are skipped without
    /// any output.
    /// </summary>
    private void WriteListInstances()
    {
        foreach (List list in document.Lists)
        {
            int definitionIndex = document.Lists.IndexOfDefinition(list.GetDefinition());
            if (definitionIndex >= 0)
            {
                writer.WriteStartElement(StringTable2.Lookup(-2076662597));
                writer.WriteValueAttribute(StringTable2.Lookup(-2076267739), list.ListId);
                writer.WriteValue(StringTable2.Lookup(-2076662602), definitionIndex);
                // Each override writes its level number, its start value when HasStartAt is set,
                // and a full level when HasLevel is set.
                foreach (LevelOverride levelOverride in list.GetLevelOverrides())
                {
                    writer.WriteStartElement(StringTable2.Lookup(-2076425309));
                    writer.WriteValueAttribute(StringTable2.Lookup(-2076425257), levelOverride.GetLevel().GetLevelNumber());
                    if (levelOverride.HasStartAt)
                    {
                        writer.WriteValue(StringTable2.Lookup(-2076425278), levelOverride.StartAt, 0);
                    }
                    if (levelOverride.HasLevel)
                    {
                        WriteListLevel(levelOverride.GetLevel());
                    }
                    writer.EndElement();
                }
                writer.EndElement();
            }
        }
    }

    /// <summary>
    /// Several values are written only when they differ from a default: the number style when it is
    /// not Arabic, the trailing character when it is not Tab, and the linked style when its index
    /// is not 12287.
    /// </summary>
    private void WriteListLevel(ListLevel level)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076425228));
        writer.WriteValueAttribute(StringTable2.Lookup(-2076425257), level.GetLevelNumber());
        writer.WriteBoolValue(StringTable2.Lookup(-2076425248), level.IsTentative);
        writer.WriteValue(StringTable2.Lookup(-2076425706), level.StartAt);
        if (level.NumberStyle != NumberStyle.Arabic)
        {
            writer.WriteValue(StringTable2.Lookup(-2076662623), (int)level.NumberStyle);
        }
        if (level.HasRestartAfter())
        {
            // The stored level is zero-based and the output is one-based, so RestartAfterLevel 0
            // is written as 1.
            writer.WriteValue(StringTable2.Lookup(-2076425728), level.RestartAfterLevel + 1);
        }
        if (level.GetStyleIndex() != 12287)
        {
            writer.WriteValue(StringTable2.Lookup(-2076425675), imageRegistry.GetStyleName(level.GetStyleIndex()));
        }
        writer.WriteValueAttribute(StringTable2.Lookup(-2076425690), level.IsLegal);
        if (level.TrailingCharacter != ListTrailingCharacter.Tab)
        {
            writer.WriteValue(StringTable2.Lookup(-2076425648), ListEnumMaps.FormatTrailingCharacter(level.TrailingCharacter));
        }
        if (StringHelper.IsValid(level.NumberFormat))
        {
            writer.WriteStartElement(StringTable2.Lookup(-2076425661));
            // Control characters in the number format text are escaped before it becomes an
            // attribute value.
            writer.WriteAttribute(StringTable2.Lookup(-2076420148), ValueConverter8.EscapeControlChars(level.NumberFormat));
            writer.EndElement();
        }
        if (level.HasPictureBullet())
        {
            writer.WriteValue(StringTable2.Lookup(-2076425613), level.GetPictureBulletId());
        }
        if (level.IsLegacy())
        {
            // Legacy settings are passed as alternating name/value pairs: the legacy flag, the
            // space and the indent.
            writer.WriteValue(StringTable2.Lookup(-2076425628), new object[] { StringTable2.Lookup(-2076425628), level.IsLegacy(), StringTable2.Lookup(-2076425579), level.GetLegacySpace(), StringTable2.Lookup(-2076425543), level.GetLegacyIndent() });
        }
        writer.WriteValue(StringTable2.Lookup(-2076425556), ListEnumMaps.FormatLevelAlignment(level.Alignment));
        // The level's paragraph format is followed by its font properties, the same order
        // WriteStyle uses.
        ShadingWriter2.Write(level.GetParagraphFormat(), this);
        NodeWriter4.WriteProperties(level.GetFontProperties(), level.GetFontProperties(), this);
        writer.EndElement();
    }

    /// <summary>
    /// A fixed version value comes first, then latent styles, then every style in collection order.
    /// Styles that fail validation are dropped inside WriteStyle.
    /// </summary>
    private void WriteStyles()
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076262556));
        writer.WriteValue(StringTable2.Lookup(-2076662563), NumberFormatter3.ToText(7));
        WriteLatentStyles();
        StyleCollection styles = imageRegistry.GetDocument().Styles;
        for (int i = 0; i < styles.Count; i++)
        {
            WriteStyle(styles[i]);
        }
        writer.EndElement();
    }

    /// <summary>
    /// Only exceptions that have a formattable name and whose lock state differs from the
    /// collection default are written, since all the others match the default.
    /// </summary>
    private void WriteLatentStyles()
    {
        LatentStyleCollection latentStyles = imageRegistry.GetDocument().Styles.GetLatentStyles();
        writer.WriteStartElement(StringTable2.Lookup(-2076412591));
        writer.WriteBoolAttribute(StringTable2.Lookup(-2076417832), latentStyles.IsLockedByDefault());
        writer.WriteValueAttribute(StringTable2.Lookup(-2076662542), latentStyles.GetLatentStyleCount());
        for (int i = 0; i < latentStyles.GetExceptionCount(); i++)
        {
            LatentStyleInfo info = latentStyles.GetException(i);
            string name = WordEnumMappings.FormatStyleIdentifier(info.GetIdentifier(), string.Empty);
            if (StringHelper.IsValid(name) && info.IsLocked() != latentStyles.IsLockedByDefault())
            {
                writer.WriteStartElement(StringTable2.Lookup(-2076417190));
                writer.WriteAttribute(StringTable2.Lookup(-2076419453), name);
                writer.WriteBoolAttribute(StringTable2.Lookup(-2076417203), info.IsLocked());
                writer.EndElement();
            }
        }
        writer.EndElement();
    }

    /// <summary>
    /// Invalid styles return here after the validator has reported through the warning callback, so
    /// no partial element is written.
    /// </summary>
    private void WriteStyle(Style style)
    {
        if (!DocumentHelpers.ValidateStyle(style, warningCallback, WarningSource.WordML))
        {
            return;
        }
        writer.WriteStartElement(StringTable2.Lookup(-2076423659));
        writer.WriteAttribute(StringTable2.Lookup(-2076421191), FractionParser.FormatStyleType(style.Type));
        // The four built-in identifiers listed here get an extra attribute with a fixed value;
        // other styles do not.
        switch (style.StyleIdentifier)
        {
            case StyleIdentifier.Normal:
            case StyleIdentifier.DefaultParagraphFont:
            case StyleIdentifier.TableNormal:
            case StyleIdentifier.NoList:
                writer.WriteAttribute(StringTable2.Lookup(-2076420925), StringTable2.Lookup(-2077014266));
                break;
        }
        writer.WriteAttribute(StringTable2.Lookup(-2076417059), imageRegistry.GetStyleName(style.GetIstd()));
        string name = WordEnumMappings.FormatStyleIdentifier(style.StyleIdentifier, style.Name);
        writer.WriteValue(StringTable2.Lookup(-2076419453), name);
        writer.WriteValue(StringTable2.Lookup(-2076417075), imageRegistry.GetDocument().Styles.GetStyleId(style, false));
        // When the formatted identifier name differs from the stored name, the stored name is
        // written as well so it is kept in the output.
        if (style.Name != name)
        {
            writer.WriteValue(StringTable2.Lookup(-2076661991), style.Name);
        }
        if (DocumentHelpers.IsWithinLimit(style.GetBaseIstd()))
        {
            writer.WriteValue(StringTable2.Lookup(-2076417027), imageRegistry.GetStyleName(style.GetBaseIstd()));
        }
        // The next style is omitted when it points back to the style itself or lies outside the
        // valid range.
        if (style.GetNextIstd() != style.GetIstd() && DocumentHelpers.IsWithinLimit(style.GetNextIstd()))
        {
            writer.WriteValue(StringTable2.Lookup(-2076417043), imageRegistry.GetStyleName(style.GetNextIstd()));
        }
        if (DocumentHelpers.IsWithinLimit(style.GetLinkIstd()))
        {
            writer.WriteValue(StringTable2.Lookup(-2076417512), imageRegistry.GetStyleName(style.GetLinkIstd()));
        }
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417525), style.AutomaticallyUpdate);
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417474), style.IsHidden());
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417154), style.SemiHidden);
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417203), style.Locked);
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417489), style.IsPersonal());
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417442), style.IsPersonalCompose());
        writer.WriteValueAttribute(StringTable2.Lookup(-2076417466), style.IsPersonalReply());
        // A zero rsid means none, and then no value is written.
        if (style.GetRsid() != 0)
        {
            writer.WriteValue(StringTable2.Lookup(-2076417432), ValueConverter8.IntToString(style.GetRsid()));
        }
        // Character styles carry no paragraph properties. Other types use the expanded paragraph
        // format when the style requires expansion.
        if (style.Type != StyleType.Character)
        {
            ShadingWriter2.Write(style.RequiresExpansion() ? style.GetExpandedProperties(ParagraphPropertyId.Expanded) : style.GetParagraphFormat(), this);
        }
        FontProperties fontProperties = style.GetFontProperties();
        // Expanded font properties get theme fonts resolved and gaps filled from
        // defaultFontProperties, which SaveHtml prepared before writing began.
        if (style.RequiresExpansion())
        {
            fontProperties = style.GetExpandedProperties(FontSlot.Expanded);
            ResolveThemeFonts(fontProperties);
            fontProperties.FillMissingFrom(defaultFontProperties);
        }
        NodeWriter4.WriteProperties(fontProperties, style, this);
        // Table styles additionally write table, row and cell properties, then one element per
        // defined conditional style.
        if (style.Type == StyleType.Table)
        {
            TableStyle tableStyle = (TableStyle)style;
            TableXmlWriter.WriteTable(tableStyle.GetTableProperties(), true, true, this);
            TableXmlWriter.WriteTable(tableStyle.GetRowProperties(), false, true, this);
            CellPropertiesWriter.Write(tableStyle.GetCellProperties(), this);
            foreach (ConditionalStyle conditionalStyle in tableStyle.ConditionalStyles.GetDefinedStyles())
            {
                WriteConditionalStyle(conditionalStyle);
            }
        }
        writer.EndElement();
    }

    /// <summary>
    /// Each font-name key holding a theme font is replaced by the concrete font name the theme
    /// resolves it to. Keys that are absent or not theme fonts are left unchanged.
    /// </summary>
    private void ResolveThemeFonts(FontProperties properties)
    {
        Theme theme = GetSourceDocument().GetTheme();
        foreach (int key in FontProperties.FontNameKeys)
        {
            FontInfo4 fontInfo = properties.ContainsKey(key) ? (FontInfo4)properties[key] : null;
            if (fontInfo != null && fontInfo.IsThemeFont())
            {
                string fontName = FontInfo4.ResolveFontName((object)fontInfo, theme);
                properties.SetValue(key, FontInfo4.FromName(fontName));
            }
        }
    }

    private void WriteConditionalStyle(ConditionalStyle conditionalStyle)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076417381));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), WordEnumMappings.FormatTableStyleOption(conditionalStyle.GetStyleType()));
        if (conditionalStyle.HasParagraphFormat())
        {
            ShadingWriter2.Write(conditionalStyle.GetParagraphFormat(), this);
        }
        if (conditionalStyle.HasFontProperties())
        {
            NodeWriter4.WriteProperties(conditionalStyle.GetFontProperties(), conditionalStyle.GetFontProperties(), this);
        }
        // Table properties are written when either table or cell properties are present, so a
        // conditional style with only cell properties still gets a table properties element.
        if (conditionalStyle.HasTableProperties() || conditionalStyle.HasCellProperties())
        {
            TableXmlWriter.WriteTable(conditionalStyle.GetTableProperties(), true, true, this);
        }
        if (conditionalStyle.HasRowProperties())
        {
            TableXmlWriter.WriteTable(conditionalStyle.GetRowProperties(), false, true, this);
        }
        if (conditionalStyle.HasCellProperties())
        {
            CellPropertiesWriter.Write(conditionalStyle.GetCellProperties(), this);
        }
        writer.EndElement();
    }

    /// <summary>
    /// Only OLE objects and OLE controls get extra data; any other shape type writes nothing here.
    /// </summary>
    private void WriteOleData(Shape shape)
    {
        switch (shape.ShapeType)
        {
            case ShapeType.OleObject:
                WriteOleObject(shape);
                break;
            case ShapeType.OleControl:
                WriteOleControl(shape);
                break;
        }
    }

    /// <summary>
    /// Linked objects write source, update mode, link type, lock state and a field code. Embedded
    /// objects write only the object info, and only when an OLE object is present.
    /// </summary>
    private void WriteOleObject(Shape shape)
    {
        OleFormat oleFormat = shape.OleFormat;
        writer.WriteStartElement(StringTable2.Lookup(-2076418884));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076934694), oleFormat.IsLink ? StringTable2.Lookup(-2076418910) : StringTable2.Lookup(-2076418849));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076418869), oleFormat.ProgId);
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076418874), UnitFormatter.GetShapeName(shape));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076418832), oleFormat.OleIcon ? StringTable2.Lookup(-2076418287) : StringTable2.Lookup(-2076418841));
        if (oleFormat.IsLink)
        {
            string source;
            // A valid source item is combined with the full source name through a format string;
            // otherwise the full name is used alone.
            if (StringHelper.IsValid(oleFormat.SourceItem))
            {
                source = string.Format(StringTable2.Lookup(-2076418290), oleFormat.SourceFullName, oleFormat.SourceItem);
            }
            else
            {
                source = oleFormat.SourceFullName;
            }
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076670429), source);
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076418248), oleFormat.AutoUpdate ? StringTable2.Lookup(-2076418214) : StringTable2.Lookup(-2076418257));
            writer.WriteElementString(StringTable2.Lookup(-2076418219), EnumTextMapper2.ToText(oleFormat.GetLinkType()));
            writer.WriteValueAttribute(StringTable2.Lookup(-2076418236), oleFormat.IsLocked);
            writer.WriteElementString(StringTable2.Lookup(-2076662007), StringTable2.Lookup(-2076418147) + oleFormat.GetFieldCodeValue().ToString());
        }
        else
        {
            IDocumentWriter2 oleObject = shape.OleFormat.GetOleObject();
            if (oleObject != null)
            {
                writer.WriteOptionalAttribute(StringTable2.Lookup(-2076418165), OleEmbedding.FormatObjectInfo(oleObject));
            }
        }
        writer.EndElement();
    }

    /// <summary>
    /// Returns without output when the shape has no control or the control has no options.
    /// Otherwise the control storage is repacked, written as a binary part, and referenced from a
    /// control element by part name.
    /// </summary>
    private void WriteOleControl(Shape shape)
    {
        IDocumentWriter2 control = shape.GetOleControl();
        if (control == null)
        {
            return;
        }
        FieldSeparatorOptions options = control.GetOptions();
        if (options == null)
        {
            return;
        }
        CompoundDocument compound = new CompoundDocument(new Guid(control.GetFormat()));
        StorageDirectory storage = options.GetStorage();
        foreach (KeyValuePair<string, object> entry in storage)
        {
            string key = entry.Key;
            // Three storage entries are excluded and every other entry is copied into the new
            // compound document.
            if (key != StringTable2.Lookup(-2076596953) && key != StringTable2.Lookup(-2076596912) && key != StringTable2.Lookup(-2076661966))
            {
                compound.GetEntries().Add(entry.Key, entry.Value);
            }
        }
        MemoryStream stream = new MemoryStream();
        compound.Save(stream);
        // The binary part is written into the output stream at this point, before the control
        // element that refers to it.
        string partName = WriteBinaryPartFromStream(StringTable2.Lookup(-2076661971), StringTable2.Lookup(-2076243514), stream);
        writer.WriteStartElement(StringTable2.Lookup(-2076661980));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076661936), partName);
        string controlName = control.GetName();
        // A valid control name is written under two attribute names; a missing name omits both.
        if (StringHelper.IsValid(controlName))
        {
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076401022), controlName);
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076419453), controlName);
        }
        // The class id is formatted with a fixed format string, upper-cased and prefixed.
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076661949), StringTable2.Lookup(-2076670416) + storage.GetClsid().ToString(StringTable2.Lookup(-2076897081)).ToUpper());
        // Floating shapes also get a position description and one fixed attribute; inline shapes
        // do not.
        if (!shape.IsInline)
        {
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076418471), ValueConverter8.DescribeShape(shape));
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076661901), StringTable2.Lookup(-2076760236));
        }
        writer.WriteValue(StringTable2.Lookup(-2076271313), UnitConverter.FormatPoints(shape.Width));
        writer.WriteValue(StringTable2.Lookup(-2076268040), UnitConverter.FormatPoints(shape.Height));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076661907), StringTable2.Lookup(-2076897078));
        writer.EndElement();
    }

    /// <summary>
    /// Top-level shapes are wrapped in a run and an inner element; EndShapeRun must close them in
    /// the reverse order.
    /// </summary>
    private void BeginShapeRun(ShapeBase shape)
    {
        inlineRenderer.WriteRun(shape.GetFontProperties(), shape, false);
        writer.WriteStartElement(StringTable2.Lookup(-2076421750));
    }

    private void EndShapeRun(ShapeBase shape)
    {
        writer.EndElement();
        inlineRenderer.EndInline(shape.GetFontProperties());
    }

    /// <summary>
    /// Writes the paragraph properties element only when something needs it, and closes it with a
    /// full end tag. In cell context the expanded properties replace both the paragraph format and
    /// the mark font.
    /// </summary>
    private void WriteParagraphProperties(Paragraph paragraph)
    {
        ParagraphFormatData2 paragraphFormat = paragraph.GetParagraphFormat();
        FontProperties markFont = paragraph.GetParagraphMarkFont();
        // The list label is exposed only for paragraphs with a label whose level does not use a
        // picture bullet.
        if (paragraph.HasListLabel() && !paragraph.GetListLevel().HasPictureBullet())
        {
            listLabelText = FontUtilities.DecodePrivateUseString(paragraph.ListLabel.GetRawLabel());
            listLabelFont = paragraph.ListLabel.Font.Name;
        }
        if (IsInCellContext() && paragraph.IsInCell)
        {
            paragraphFormat = paragraph.GetExpandedProperties(ParagraphPropertyId.ExpandedInCell);
            markFont = paragraph.GetExpandedProperties(FontSlot.Expanded);
        }
        bool hasProperties = ShadingWriter2.TryWrite(paragraphFormat, this);
        // The label is cleared right after the paragraph format is written, so GetListLabelText
        // returns null outside that window.
        listLabelText = null;
        listLabelFont = null;
        // The mark writer receives the inverse of whether the paragraph format wrote anything, and
        // its result is combined into hasProperties.
        bool hasMarkProperties = ParagraphMarkPropertiesWriter.GetInstance().WriteProperties(markFont, paragraph, !hasProperties, this);
        hasProperties |= hasMarkProperties;
        // The final paragraph of a non-final section carries that section's properties. If nothing
        // has opened the properties element yet, it is opened here first.
        if (paragraph == lastParagraph && !currentSection.IsLastSection())
        {
            if (!hasProperties)
            {
                writer.WriteStartElement(StringTable2.Lookup(-2076421779));
                hasProperties = true;
            }
            SectionPropertiesWriter.Write(currentSection, this);
        }
        if (hasProperties)
        {
            writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076421779));
        }
    }

    /// <summary>
    /// Opens one block for each revision kind present, each with a fresh id from NextId. Move-from
    /// and move-to revisions also raise a data loss warning. CloseStylePropertyTags must be called
    /// with the same properties to close the same number of blocks.
    /// </summary>
    internal void WriteStylePropertyTags(FontProperties properties)
    {
        if (properties.HasInsertRevision())
        {
            writer.WriteRunRevision(properties.GetInsertRevision(), NextId());
        }
        if (properties.HasDeleteRevision())
        {
            writer.WriteRunRevision(properties.GetDeleteRevision(), NextId());
        }
        if (properties.HasMoveFromRevision())
        {
            WarnRevisionLoss();
            writer.WriteFieldRevision(properties.GetMoveFromRevision(), NextId());
        }
        if (properties.HasMoveToRevision())
        {
            WarnRevisionLoss();
            writer.WriteFieldRevision(properties.GetMoveToRevision(), NextId());
        }
    }

    private void WarnRevisionLoss()
    {
        RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076661880));
    }

    /// <summary>
    /// Runs the same four checks as WriteStylePropertyTags, so the number of blocks closed always
    /// equals the number opened, as long as the properties did not change in between.
    /// </summary>
    internal void CloseStylePropertyTags(FontProperties properties)
    {
        if (properties.HasInsertRevision())
        {
            writer.WriteBlockEnd();
        }
        if (properties.HasDeleteRevision())
        {
            writer.WriteBlockEnd();
        }
        if (properties.HasMoveFromRevision())
        {
            writer.WriteBlockEnd();
        }
        if (properties.HasMoveToRevision())
        {
            writer.WriteBlockEnd();
        }
    }

    /// <summary>
    /// Only inline OLE shapes whose control is a FieldSeparatorOptions or a Forms2OleControl count.
    /// A floating shape or a missing control returns false.
    /// </summary>
    private static bool IsActiveXControl(Shape shape)
    {
        if (!shape.IsInline || !shape.IsOleShape())
        {
            return false;
        }
        IDocumentWriter2 control = shape.GetOleControl();
        if (control == null)
        {
            return false;
        }
        return control is FieldSeparatorOptions || control is Forms2OleControl;
    }

    string IDocumentContext.GetStyleName(int istd)
    {
        return imageRegistry.GetStyleName(istd);
    }

    public ElementWriter3 GetLoader()
    {
        return writer;
    }

    public bool IsPartialExport()
    {
        return false;
    }

    public CompatMode GetResolver()
    {
        return CompatMode.None;
    }

    public DocumentBase GetSourceDocument()
    {
        return document;
    }

    /// <summary>
    /// Returns the current value and then advances it, so the first call returns 0 and the next
    /// returns 1.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int NextId()
    {
        return nextId++;
    }

    /// <summary>
    /// Headers and footers linked to the previous section write nothing. Otherwise the element name
    /// depends on IsHeader and the content is visited with this writer.
    /// </summary>
    void IDocumentContext.WriteHeaderFooter(HeaderFooter headerFooter)
    {
        if (!headerFooter.IsLinkedToPrevious)
        {
            writer.WriteStartElement(headerFooter.IsHeader ? StringTable2.Lookup(-2076421907) : StringTable2.Lookup(-2076421275));
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076421191), DocumentEnumMapper.FormatHeaderFooterType(headerFooter.HeaderFooterType, false));
            headerFooter.Accept(this);
            writer.EndElement();
        }
    }

    /// <summary>
    /// Footnote settings are always written before endnote settings from the same property map.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void WriteNotes(PropertyMap properties, bool isSection)
    {
        NoteSettingsWriter footnoteWriter = new NoteSettingsWriter(FootnoteType.Footnote, this);
        footnoteWriter.Write(properties, isSection);
        NoteSettingsWriter endnoteWriter = new NoteSettingsWriter(FootnoteType.Endnote, this);
        endnoteWriter.Write(properties, isSection);
    }

    public void HandleStyleNoOp(IDocumentContext context, FontProperties properties)
    {
    }

    public string GetListLabelText()
    {
        return listLabelText;
    }

    public string GetListLabelFont()
    {
        return listLabelFont;
    }

    void IWarningSink.WriteRunProperties(FontProperties properties)
    {
        RunPropertiesWriter.GetInstance().WriteProperties(properties, null, false, this);
    }

    internal void SetSecondaryPass(bool value)
    {
        secondaryPass = value;
    }

    internal bool IsSecondaryPassEnabled()
    {
        return secondaryPass;
    }

    internal ImageRegistry GetImageRegistry()
    {
        return imageRegistry;
    }

    /// <summary>
    /// The list is created on first request and the same instance is returned afterwards.
    /// </summary>
    IList<string> ITextSource.GetUsedNames()
    {
        if (usedNames == null)
        {
            usedNames = new List<string>();
        }
        return usedNames;
    }

    /// <summary>
    /// Identical bytes hash to the same key and reuse the part name already written. New data is
    /// classified by format, EMF and WMF are compressed and PICT gets a header, then it is written
    /// as a binary part. Unknown formats throw InvalidOperationException.
    /// </summary>
    string ITextSource.EncodeBytes(byte[] data)
    {
        ShapeContext2 key = BlobHasher.ComputeHash(data);
        string partName = encodedImages[key];
        if (partName == null)
        {
            string folder;
            string extension;
            byte[] content = data;
            switch (ImageCodecHelper.DetectFormat(data))
            {
                case ImageFormat3.Jpeg:
                    folder = StringTable2.Lookup(-2076662243);
                    extension = StringTable2.Lookup(-2076875758);
                    break;
                case ImageFormat3.Bmp:
                    folder = StringTable2.Lookup(-2076662243);
                    extension = StringTable2.Lookup(-2076874982);
                    break;
                case ImageFormat3.Png:
                    folder = StringTable2.Lookup(-2076662252);
                    extension = StringTable2.Lookup(-2076875707);
                    break;
                case ImageFormat3.Gif:
                    folder = StringTable2.Lookup(-2076662269);
                    extension = StringTable2.Lookup(-2076875722);
                    break;
                case ImageFormat3.Emf:
                    folder = StringTable2.Lookup(-2076662214);
                    extension = StringTable2.Lookup(-2076662223);
                    content = UnitFormatter.CompressWithGzipHeader(data);
                    break;
                case ImageFormat3.Wmf:
                    folder = StringTable2.Lookup(-2076662225);
                    extension = StringTable2.Lookup(-2076662234);
                    content = UnitFormatter.CompressWithGzipHeader(data);
                    break;
                case ImageFormat3.Pict:
                    folder = StringTable2.Lookup(-2076662180);
                    extension = StringTable2.Lookup(-2076421645);
                    content = UnitFormatter.BuildFileHeader(data);
                    break;
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076662197));
            }
            // The part is written into the output stream where this call happens, and the name is
            // cached so later identical images only reference it.
            partName = WriteBinaryPart(folder, extension, content);
            encodedImages.Add(key, partName);
        }
        return partName;
    }

    string ITextSource.EncodeText(string text)
    {
        return text;
    }

    /// <summary>
    /// When no code exists for the colour, a major formatting loss warning names the colour with
    /// its alpha inverted, and null is returned. An alpha of 64 becomes ~64 &amp; 255 = 191.
    /// </summary>
    string ITextSource.EncodeColor(ColorValue2 color)
    {
        string code = SpecifierCodec.FormatCode(color);
        if (code == null)
        {
            ColorValue2 inverted = new ColorValue2(~color.GetAlpha() & 255, color);
            string hex = NumberFormatter3.FormatHex(inverted.ToArgb());
            string message = string.Format(StringTable2.Lookup(-2076422101), StringTable2.Lookup(-2076895178), StringTable2.Lookup(-2076736050) + hex);
            RaiseWarning(WarningType.MajorFormattingLoss, message);
        }
        return code;
    }

    /// <summary>
    /// On first use, every shape in the document whose name starts with a fixed prefix is indexed
    /// by the hash of its name. Two names with the same hash keep the later one.
    /// </summary>
    string ITextSource.GetShapeNameByHash(int hash)
    {
        if (shapeNames == null)
        {
            shapeNames = new IndexedList<string>();
            foreach (Node node in GetSourceDocument().GetChildNodes(NodeType.Shape, true))
            {
                string name = ((ShapeBase)node).Name;
                if (name.StartsWith(StringTable2.Lookup(-2076422041), StringComparison.Ordinal))
                {
                    shapeNames[UnitFormatter.ComputeNameHash(name)] = name;
                }
            }
        }
        return shapeNames[hash];
    }

    public SaveContext GetSaveOptions()
    {
        return saveContext;
    }

    string ITextSource.GetFormatName()
    {
        return StringTable2.Lookup(-2076939928);
    }

    string ITextSource.GetBinaryPrefix()
    {
        return StringTable2.Lookup(-2076662133);
    }

    /// <summary>
    /// Reports whether FieldTracker is currently inside a field result.
    /// </summary>
    bool ITextSource.IsInFieldResult()
    {
        return fieldTracker.IsInResult();
    }

    internal bool IsFieldActive()
    {
        return fieldTracker.IsActive();
    }

    internal string WriteBinaryPartFromStream(string folder, string extension, MemoryStream stream)
    {
        return WriteBinaryPart(folder, extension, stream.ToArray());
    }

    /// <summary>
    /// The counter is formatted before it is advanced, so the first part uses 1 and the next 2. The
    /// part is written as an element with a name attribute and base64 content, and its name is
    /// returned to the caller for later reference.
    /// </summary>
    private string WriteBinaryPart(string folder, string extension, byte[] data)
    {
        string counter = NumberFormatter3.FormatCounter(binaryPartCounter);
        binaryPartCounter++;
        string partName = string.Format(StringTable2.Lookup(-2076662138), folder, counter, extension);
        writer.WriteStartElement(StringTable2.Lookup(-2076662331));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076419453), partName);
        writer.WriteBase64(data, 0, data.Length);
        writer.EndElement();
        return partName;
    }

    /// <summary>
    /// Reads inCellContext, which is false unless SetCellContext has set it;
    /// WriteParagraphProperties uses it to pick expanded properties.
    /// </summary>
    internal bool IsInCellContext()
    {
        return inCellContext;
    }

    private void SetCellContext(bool value)
    {
        inCellContext = value;
    }
}
