/*
 * Walks a document tree as a visitor and writes each node out as Markdown text. Start callbacks
 * push buffers for tables, fields and paragraphs onto stacks, and the matching End callbacks pop
 * them, so begin and end calls must arrive balanced and properly nested. The stack tops decide
 * where finished text goes: to the enclosing table, the enclosing field, the footnote tracker or
 * the main output. The counter nestingDepth rises and falls with outermost tables and paragraphs
 * that report dqxs or blxq, and HasNesting exposes it. The footnote tracker, image-link writer and
 * document state are created lazily, and VisitDocumentEnd hands the exporter to the tracker and
 * the state.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;
using System.IO;
internal sealed partial class MarkdownExporter : BaseTextVisitor
{
    /// <summary>
    /// Counts open constructs that asked for nesting. It goes up when an outermost table's dqxs or
    /// a paragraph buffer's blxq is true at start, and down at the matching end; HasNesting is true
    /// while it is above zero.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int nestingDepth;

    /// <summary>
    /// Holds the last non-null paragraph buffer recorded by SetCurrentParagraph. Only a header or
    /// footer start clears it, so GetParagraphBuffer can fall back to it once the paragraph stack
    /// is empty.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ParagraphBuffer currentParagraph;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ImageLinkWriter imageLinkWriter;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FootnoteTracker footnoteTracker;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DocumentState documentState;

    /// <summary>
    /// Makes EnsureListLabels run the document-wide label update at most once per exporter.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool listLabelsUpdated;

    /// <summary>
    /// Used only to render OfficeMath through ToString in MathML mode; the constructor switches its
    /// math output to MathML.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly ZenbeMex.Saving.HtmlSaveOptions HtmlOptions = ZenbeMex.Saving.HtmlSaveOptions.fibm();

    /// <summary>
    /// Holds open tables with the innermost on top; a nested table's buffer comes from its parent's
    /// dqxl, so the stack mirrors table nesting.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Stack<TableBuffer> tableStack = new System.Collections.Generic.Stack<TableBuffer>();

    /// <summary>
    /// Holds open fields with the innermost on top; while it is non-empty, runs go to the top field
    /// instead of the paragraph.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Stack<FieldBuffer> fieldStack = new System.Collections.Generic.Stack<FieldBuffer>();

    /// <summary>
    /// Gets one buffer pushed per paragraph start and popped at its end; if a paragraph begins
    /// before another ends, the inner one sits on top.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Stack<ParagraphBuffer> paragraphStack = new System.Collections.Generic.Stack<ParagraphBuffer>();

    /// <summary>
    /// Holds the lower-cased names of bookmarks seen since the last written run. They are emitted
    /// just before the next run that is actually written, so skipped runs don't flush them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<string> pendingBookmarks = new System.Collections.Generic.List<string>();

    internal MarkdownExporter()
    {
        HtmlOptions.OfficeMathOutputMode = ZenbeMex.Saving.HtmlOfficeMathOutputMode.MathML;
    }

    /// <summary>
    /// Clears the fallback buffer, so with an empty paragraph stack GetParagraphBuffer returns null
    /// for header and footer content instead of a buffer left over from earlier content.
    /// </summary>
    public override VisitorAction VisitHeaderFooterStart(HeaderFooter d)
    {
        currentParagraph = null;
        return VisitorAction.Continue;
    }

    /// <summary>
    /// A nested table gets its buffer from the enclosing table's dqxl(Table). Only an outermost
    /// table is built fresh, may raise nestingDepth and has dqxl() called on it.
    /// </summary>
    public override VisitorAction VisitTableStart(Table d)
    {
        if (IsInTable())
        {
            this.PushTable(GetCurrentTable().dqxl(d));
        }
        else
        {
            this.PushTable(new TableBuffer(d, this));

            if (GetCurrentTable().dqxs())
            {
                nestingDepth++;
            }

            GetCurrentTable().dqxl();
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitOfficeMathStart(OfficeMath d)
    {
        // MathML and Latex/MarkItDown write the equation themselves and skip its children. Any
        // other mode continues, so the children are visited as ordinary nodes.
        MarkdownOfficeMathExportMode jfkm = GetSaveOptions().OfficeMathExportMode;

        switch (jfkm)
        {
            case MarkdownOfficeMathExportMode.MathML:
                {
                    string t = d.ToString(HtmlOptions);
                    this.cvgy().Append(t);
                    this.cvgy().AppendLine();
                    return VisitorAction.SkipThisNode;
                }

            case MarkdownOfficeMathExportMode.Latex:
            case MarkdownOfficeMathExportMode.MarkItDown:
                {
                    MathLatexConverter latexExporter = new MathLatexConverter();
                    MathExportOptions latexOptions = new MathExportOptions();

                    // MarkItDown changes the delimiter settings and sets band to false, which also
                    // turns off the wrapper strings written below.
                    if (GetSaveOptions().OfficeMathExportMode == MarkdownOfficeMathExportMode.MarkItDown)
                    {
                        latexOptions.bane(LatexDisplayMathModeDelimiter.DoubleDollarSign);

                        latexOptions.bane(LatexDelimiters.DollarSign);

                        latexOptions.bane(false);

                        latexOptions.band = false;
                    }

                    string q = latexExporter.cvgw(d, latexOptions);

                    // The wrapper string goes before and after the LaTeX only when band is set and
                    // cduh returns false for the output. In MarkItDown mode band was just cleared,
                    // so no wrapper is written.
                    bool tripleBackslashes = latexOptions.band && !StringHelper.cduh(q);

                    if (tripleBackslashes)
                    {
                        cxwq().blwv(StringTable.cgza(1247032340), true);
                    }

                    cxwq().blwv(q, true);

                    if (tripleBackslashes)
                    {
                        cxwq().blwv(StringTable.cgza(1247032340), true);
                    }

                    return VisitorAction.SkipThisNode;
                }

            default:
                break;
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// dqxm finishes the table before it is popped. The depth check mirrors VisitTableStart,
    /// because only an outermost table can have raised nestingDepth. After the pop, a remaining
    /// parent table gets dqxn.
    /// </summary>
    public override VisitorAction VisitTableEnd(Table d)
    {
        GetCurrentTable().dqxm();

        if (tableStack.Count == 1 && GetCurrentTable().dqxs())
        {
            nestingDepth--;
        }

        tableStack.Pop();

        if (IsInTable())
        {
            GetCurrentTable().dqxn();
        }

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Row and cell boundaries go to the innermost open table, so a table must be open:
    /// GetCurrentTable returns null otherwise.
    /// </summary>
    public override VisitorAction VisitRowStart(Row d)
    {
        GetCurrentTable().dqxl(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellStart(Cell d)
    {
        GetCurrentTable().dqxl(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowEnd(Row d)
    {
        GetCurrentTable().dqxm(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellEnd(Cell d)
    {
        GetCurrentTable().dqxm(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphStart(Paragraph d)
    {
        // SetParagraphBuffer records cxwq's current result as the fallback paragraph before it
        // pushes the new buffer.
        SetParagraphBuffer(new ParagraphBuffer(d, this));

        if (cxwq().blxq())
        {
            nestingDepth++;
        }

        // In PlainText list mode the list label is inserted as a real first child, so it is
        // exported like ordinary text. VisitParagraphEnd removes the child returned by fhmq under
        // the same condition.
        if (GetSaveOptions().ListExportMode == MarkdownListExportMode.PlainText)
        {
            Run run = CreateListLabelRun(d);

            if (run != null)
            {
                d.PrependChild(run);
            }
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph d)
    {
        // Fields still open at paragraph end have their collected text written into this
        // paragraph, innermost first because Stack enumerates from the top. They stay on the stack
        // and continue into later paragraphs.
        foreach (FieldBuffer field in fieldStack)
        {
            cxwq().blwv(field.atsb(), false);
        }

        cxwq().blwv((Run)null);

        if (GetSaveOptions().ListExportMode == MarkdownListExportMode.PlainText && HasListLabel(d))
        {
            d.RemoveChild(d.fhmq());
        }

        // A finished paragraph goes to the innermost table if one is open, otherwise to the
        // footnote tracker while duea reports true, otherwise straight to output through blwv(). A
        // table takes precedence over a footnote.
        if (IsInTable())
        {
            GetCurrentTable().dqxl(cxwq());
        }
        else if (IsInFootnote())
        {
            GetFootnoteTracker().dudy(cxwq());
        }
        else
        {
            cxwq().blwv();
        }

        // Mirrors the increment in VisitParagraphStart. blxq is asked again on the same buffer, so
        // it must give the same answer both times for the depth to balance.
        if (cxwq().blxq())
        {
            nestingDepth--;
        }

        // Pops this paragraph's buffer, so the buffer beneath it, if any, is on top again.
        SetParagraphBuffer(null);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRun(Run d)
    {
        // Runs flagged bdni and runs inside text boxes return before the pending bookmarks are
        // flushed, so those bookmarks wait for the next written run.
        if (BidiHelper.aejq(d, 130) == ExportFlag.bdni)
        {
            return VisitorAction.Continue;
        }

        if (IsInsideTextBox(d))
        {
            return VisitorAction.Continue;
        }

        WritePendingBookmarks();

        // Inside a field, the run joins the innermost field's text, and VisitFieldEnd later writes
        // the field's result.
        if (IsInField())
        {
            GetCurrentField().atsb(d);
        }
        else
        {
            cxwq().blwv(d);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkStart(BookmarkStart d)
    {
        // One bookmark name from the string table is ignored; every other name is lower-cased
        // before it is queued.
        if (d.Name != StringTable.cgza(1247276548))
        {
            pendingBookmarks.Add(d.Name.ToLowerInvariant());
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldStart(FieldStart d)
    {
        // Each field start pushes a buffer, and the separator and end go to the innermost one, so
        // field callbacks must nest properly.
        this.PushField(FieldBuffer.atsb(d, GetDocumentState(), this));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator d)
    {
        GetCurrentField().atsc(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd d)
    {
        // The field's final text is read from its buffer before the pop. A field inside another
        // field passes the text to its parent through atsd; an outermost field appends it to the
        // paragraph.
        string text = GetCurrentField().atsb(d);
        fieldStack.Pop();

        if (IsInField())
        {
            GetCurrentField().atsd(text);
        }
        else
        {
            this.AppendText(text, false);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitShapeStart(Shape d)
    {
        // A shape whose fenp result reports fbey writes a fixed string-table text. Otherwise, if
        // the image-link writer accepts the shape, its link text is appended; group shapes pass
        // true as the second AppendText argument instead.
        if (d.fenp() != null && d.fenp().fbey())
        {
            this.AppendText(StringTable.cgza(1247789973), true);
        }
        else if (GetImageLinkWriter().apif(d))
        {
            this.AppendText(GetImageLinkWriter().apif(), false);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGroupShapeStart(GroupShape d)
    {
        if (GetImageLinkWriter().apif(d))
        {
            this.AppendText(GetImageLinkWriter().apif(), true);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteStart(Footnote d)
    {
        // The tracker registers the footnote first, then the paragraph receives it, then the
        // tracker's dueb text is appended. VisitFootnoteEnd later calls dudy() on the tracker.
        GetFootnoteTracker().dudy(d);
        cxwq().blwv(d);
        cxwq().blwv(GetFootnoteTracker().dueb(), false);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteEnd(Footnote d)
    {
        GetFootnoteTracker().dudy();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitDocumentEnd(Document d)
    {
        // If nothing used the tracker or the document state earlier, both are created here.
        GetFootnoteTracker().dudy(this);
        GetDocumentState().cwpb(this);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// UpdateListLabels covers the whole document, so the flag keeps repeated label lookups from
    /// redoing it. cvgw's result must be a Document for the cast to succeed.
    /// </summary>
    internal void EnsureListLabels()
    {
        if (listLabelsUpdated)
        {
            return;
        }

        ((Document)cvgw()).UpdateListLabels();
        listLabelsUpdated = true;
    }

    /// <summary>
    /// Looks first at the innermost open paragraph buffer, then at the last recorded current
    /// paragraph, and otherwise returns null; the chosen buffer's blwv(Paragraph) gives the result.
    /// </summary>
    internal ParagraphBuffer GetParagraphBuffer(Paragraph d)
    {
        if (paragraphStack.Count > 0)
        {
            return paragraphStack.Peek().blwv(d);
        }

        if (GetCurrentParagraph() != null)
        {
            return GetCurrentParagraph().blwv(d);
        }

        return null;
    }

    protected override void VisitSectionStart(Section d)
    {
        // When fimz is true, the configured paragraph break is written to cvha before the base
        // class handles the section.
        if (d.fimz())
        {
            cvha().Append(GetSaveOptions().ParagraphBreak);
        }

        base.VisitSectionStart(d);
    }

    private void WritePendingBookmarks()
    {
        // Formats each queued name into a string-table template and writes it as is. Clearing the
        // list afterwards makes each anchor appear only once.
        foreach (string bookmarkName in pendingBookmarks)
        {
            string bookmarkHtml = string.Format(StringTable.cgza(1247789953), bookmarkName);
            this.AppendText(bookmarkHtml, false);
        }

        pendingBookmarks.Clear();
    }

    private void AppendText(string d, bool e)
    {
        cxwq().blwv(d, e);
    }

    /// <summary>
    /// Returns null for non-list paragraphs and for empty labels. A label whose last character is
    /// whitespace is used as is; any other label first goes through a string-table format. The run
    /// takes its formatting from the label's fglo result.
    /// </summary>
    private Run CreateListLabelRun(Paragraph d)
    {
        string listLabel = GetListLabel(d);

        if (string.IsNullOrEmpty(listLabel))
        {
            return null;
        }

        if (!TextUtilities.IsWhitespaceCode(listLabel[listLabel.Length - 1]))
        {
            listLabel = string.Format(StringTable.cgza(1247209682), listLabel);
        }

        RunFormat z = d.ListLabel.fglo(true, AttributeGroup.Default);

        return new Run(cvgw(), listLabel, z);
    }

    private string GetListLabel(Paragraph d)
    {
        if (!d.IsListItem)
        {
            return null;
        }

        // Labels are read only after the document-wide update, so a label is never read before
        // UpdateListLabels has run.
        this.EnsureListLabels();
        return d.ListLabel.LabelString;
    }

    private bool HasListLabel(Paragraph d)
    {
        return !string.IsNullOrEmpty(this.GetListLabel(d));
    }

    /// <summary>
    /// Checks only the nearest Shape ancestor: text in other shape kinds is exported, text whose
    /// nearest shape is a text box is not.
    /// </summary>
    private static bool IsInsideTextBox(Node d)
    {
        Shape shape = d.GetAncestor(NodeType.Shape) as Shape;
        return shape != null && shape.ShapeType == ShapeType.TextBox;
    }

    internal MarkdownSaveOptions GetSaveOptions()
    {
        return (ZenbeMex.Saving.MarkdownSaveOptions)this.cvhb();
    }

    internal ParagraphBuffer GetCurrentParagraph()
    {
        return currentParagraph;
    }

    /// <summary>
    /// Null is ignored, so the last non-null buffer stays current; only VisitHeaderFooterStart
    /// clears it.
    /// </summary>
    private void SetCurrentParagraph(ParagraphBuffer d)
    {
        if (d != null)
        {
            currentParagraph = d;
        }
    }

    internal FootnoteTracker GetFootnoteTracker()
    {
        if (footnoteTracker == null)
        {
            footnoteTracker = new FootnoteTracker();
        }

        return footnoteTracker;
    }

    internal FieldBuffer GetCurrentField()
    {
        // Returns null when no field is open, so callers check IsInField before relying on the
        // result.
        if (!IsInField())
        {
            return null;
        }

        return fieldStack.Peek();
    }

    internal void PushField(FieldBuffer d)
    {
        fieldStack.Push(d);
    }

    internal bool HasNesting()
    {
        return nestingDepth > 0;
    }

    private bool IsInTable()
    {
        return tableStack.Count > 0;
    }

    private bool IsInField()
    {
        return fieldStack.Count > 0;
    }

    private bool IsInFootnote()
    {
        return GetFootnoteTracker().duea();
    }

    private TableBuffer GetCurrentTable()
    {
        if (!IsInTable())
        {
            return null;
        }

        return tableStack.Peek();
    }

    private void PushTable(TableBuffer d)
    {
        tableStack.Push(d);
    }

    private void SetParagraphBuffer(ParagraphBuffer d)
    {
        // Before the stack changes, cxwq's current result is saved as the fallback paragraph. Null
        // pops one buffer, and the count check guards against popping an empty stack.
        this.SetCurrentParagraph(cxwq());

        if (d == null)
        {
            if (paragraphStack.Count > 0)
            {
                paragraphStack.Pop();
            }
        }
        else
        {
            paragraphStack.Push(d);
        }
    }

    private ImageLinkWriter GetImageLinkWriter()
    {
        // Created on first use. The base path is bxcw's result; if that is null and bxbs is a
        // FileStream, the stream's file name is used instead, otherwise null is passed.
        if (imageLinkWriter == null)
        {
            string z = cvhc().bxcw();

            if (z == null && cvhc().bxbs is System.IO.FileStream fs)
            {
                z = fs.Name;
            }

            imageLinkWriter = new ImageLinkWriter(z, GetSaveOptions(), GetDocumentState());
        }

        return imageLinkWriter;
    }

    private DocumentState GetDocumentState()
    {
        if (documentState == null)
        {
            documentState = new DocumentState(this);
        }

        return documentState;
    }
}
