/*
 * Walks a document and writes it as Markdown, sending runs, fields, bookmarks, shapes, footnotes
 * and math to the writer returned by dkva(). Stacks of tables, fields and paragraph writers route
 * content to the innermost open structure. A finished paragraph goes to the current table, to the
 * footnote collector or straight out, in that order of preference. The footnote collector, image
 * writer and image exporter are created on first use, and at document end the footnotes are
 * written first and the images second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

internal sealed partial class ExportContext2: MathVisitorBase
{
    /// <summary>
    /// Raised at the start of a table whose etqh() is true and of a paragraph whose writer reports
    /// inline formatting. The matching end lowers it again, and IsInNestedBlock tests it against
    /// zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int nestedDepth;

    /// <summary>
    /// Holds the last non-null writer seen by SetCurrentParagraph. It is cleared at each header or
    /// footer start and returned by GetCurrentListItem.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MarkdownParagraphWriter lastParagraph;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MarkdownImageExporter imageExporter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FootnoteCollector footnoteCollector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageWriter imageWriter;

    /// <summary>
    /// Makes UpdateListLabels run at most once for this context.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool listLabelsUpdated;

    /// <summary>
    /// The constructor switches these options to MathML output, which the MathML branch of
    /// VisitOfficeMathStart uses.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly HtmlSaveOptions mathOptions = HtmlSaveOptions.fhus();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<TableContext2> tables = new Stack<TableContext2>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<FieldLinkBase> fields = new Stack<FieldLinkBase>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<MarkdownParagraphWriter> paragraphs = new Stack<MarkdownParagraphWriter>();

    /// <summary>
    /// Lowercased bookmark names that wait to be written in front of the next run that gets
    /// written.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> pendingBookmarks = new List<string>();

    internal ExportContext2()
    {
        mathOptions.OfficeMathOutputMode = HtmlOfficeMathOutputMode.MathML;
    }

    public override VisitorAction VisitHeaderFooterStart(HeaderFooter d)
    {
        // AddParagraph falls back to lastParagraph when no paragraph is open, so clearing it keeps
        // header and footer content from resolving against a writer from before.
        lastParagraph = null;
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableStart(Table d)
    {
        // A table inside another comes from the outer context's etqa(d). An outermost table gets a
        // new TableContext2 and raises nestedDepth when etqh() is true.
        if (IsInTable())
        {
            this.PushTable(GetCurrentTable().etqa(d));
        }
        else
        {
            this.PushTable(new TableContext2(d, this));
            if (GetCurrentTable().etqh())
            {
                nestedDepth++;
            }

            GetCurrentTable().etqa();
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitOfficeMathStart(OfficeMath d)
    {
        switch (GetOptions().OfficeMathExportMode)
        {
            case MarkdownOfficeMathExportMode.MathML:
                // MathML mode writes the equation markup and a line break to digc() and skips the
                // equation's children.
                string node = d.ToString((SaveOptions)mathOptions);
                this.digc().Append(node);
                this.digc().AppendLine();
                return VisitorAction.SkipThisNode;
            case MarkdownOfficeMathExportMode.Latex:
            case MarkdownOfficeMathExportMode.MarkItDown:
                MathTextVisitor mathVisitor = new MathTextVisitor();
                FormatOptions2 options = new FormatOptions2();

                // MarkItDown uses the LaTeX path with $$ for display math, $ for inline math, no
                // kept line breaks and preserveSpacing turned off.
                if (GetOptions().OfficeMathExportMode == MarkdownOfficeMathExportMode.MarkItDown)
                {
                    options.SetDisplayDelimiter(LatexDisplayMathModeDelimiter.DoubleDollarSign);
                    options.SetMathSettings(MathDelimiter.DollarSign);
                    options.SetKeepLineBreaks(false);
                    options.preserveSpacing = false;
                }

                string mathFormula = mathVisitor.digb(d, options);
                // The looked-up delimiter is written around the formula only while preserveSpacing
                // is still true and the formula does not already start with a delimiter. This
                // never happens in MarkItDown mode.
                bool isDoubleDollarMath = options.preserveSpacing && !LatexSymbolTables.StartsWithDelimiter(mathFormula);

                if (isDoubleDollarMath)
                    dkva().WriteText(StringTable2.Lookup(-2076895500), true);

                dkva().WriteText(mathFormula, true);

                if (isDoubleDollarMath)
                    dkva().WriteText(StringTable2.Lookup(-2076895500), true);

                return VisitorAction.SkipThisNode;
        }
        // Any other export mode goes on into the equation's children.
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableEnd(Table d)
    {
        // Closes the innermost table and lowers nestedDepth if etqh() is true, then pops it. The
        // enclosing table, if there is one, is then notified through etqc().
        GetCurrentTable().etqb();
        if (GetCurrentTable().etqh())
        {
            nestedDepth--;
        }

        tables.Pop();

        if (IsInTable())
        {
            GetCurrentTable().etqc();
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowStart(Row d)
    {
        GetCurrentTable().etqa(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellStart(Cell d)
    {
        GetCurrentTable().etqa(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowEnd(Row d)
    {
        GetCurrentTable().etqb(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellEnd(Cell d)
    {
        GetCurrentTable().etqb(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphStart(Paragraph d)
    {
        // Pushes a new writer for this paragraph onto the paragraph stack.
        SetCurrentParagraph(new MarkdownParagraphWriter(d, this));
        if (dkva().HasInlineFormatting())
        {
            nestedDepth++;
        }

        // In PlainText list mode the list label is inserted as a real leading Run so it is written
        // like text. VisitParagraphEnd removes it again.
        if (GetOptions().ListExportMode == MarkdownListExportMode.PlainText)
        {
            Run runNumbering = CreateListLabelRun(d);
            if (runNumbering != null)
            {
                d.PrependChild(runNumbering);
            }
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph d)
    {
        // Writes the cecw() text of every open field, innermost first as Stack enumeration goes,
        // before the paragraph is closed.
        foreach (FieldLinkBase item in fields)
        {
            dkva().WriteText(item.cecw(), false);
        }

        dkva().WriteRun(null);
        if (GetOptions().ListExportMode == MarkdownListExportMode.PlainText)
        {
            // The label is recomputed, and when it is non-empty the child given by d.fhfw() is
            // removed. This undoes the run inserted at paragraph start.
            if (HasListLabel(d))
            {
                d.RemoveChild(d.fhfw());
            }
        }

        // The finished paragraph goes to the current table if there is one, else to an active
        // footnote, else it is written directly.
        if (IsInTable())
        {
            GetCurrentTable().etqa(dkva());
        }
        else if (IsInFootnote())
        {
            GetFootnoteTracker().AddItem(dkva());
        }
        else
        {
            dkva().WriteParagraph();
        }

        if (dkva().HasInlineFormatting())
        {
            nestedDepth--;
        }

        // Pops this paragraph's writer after it has been remembered as the last paragraph.
        SetCurrentParagraph(null);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRun(Run d)
    {
        // Skips runs that match the ParagraphStyleResolver check, and runs whose shape ancestor is
        // a text box.
        if (ParagraphStyleResolver.GetOriginalValue(d, 130) == (object)BoolValueWrapper.dhmb)
        {
            return VisitorAction.Continue;
        }

        if (IsInsideTextBox(d))
        {
            return VisitorAction.Continue;
        }

        // Bookmarks are written before the run's text so they come ahead of it in the output.
        this.WritePendingBookmarks();
        if (IsInField())
        {
            // Inside a field the run goes to the innermost field handler, not to the paragraph.
            GetCurrentField().cecw(d);
        }
        else
        {
            dkva().WriteRun(d);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkStart(BookmarkStart d)
    {
        // Every name except one looked-up name is kept, lowercased.
        if (d.Name != StringTable2.Lookup(-2076783734))
        {
            pendingBookmarks.Add(d.Name.ToLowerInvariant());
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldStart(FieldStart d)
    {
        this.PushField(FieldLinkBase.cecw(d, GetImageWriter(), this));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator d)
    {
        GetCurrentField().OnFieldSeparator(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd d)
    {
        // Takes the finished field's text and pops it. The text goes to the enclosing field's cecx
        // if there is one, otherwise it is written into the paragraph.
        string field = GetCurrentField().cecw(d);
        fields.Pop();
        if (IsInField())
        {
            GetCurrentField().cecx(field);
        }
        else
        {
            this.WriteText(field, false);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitShapeStart(Shape d)
    {
        // A shape for which fegt().cyct() holds is written as a fixed looked-up text. Otherwise
        // image Markdown is written only when the exporter reports success.
        if (d.fegt() != null && d.fegt().cyct())
        {
            this.WriteText(StringTable2.Lookup(-2076251330), true);
        }
        else if (GetImageExporter().ExportShapeWithFallback(d))
        {
            this.WriteText(GetImageExporter().BuildImageMarkdown(), false);
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGroupShapeStart(GroupShape d)
    {
        if (GetImageExporter().ExportShape(d))
        {
            this.WriteText(GetImageExporter().BuildImageMarkdown(), true);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteStart(Footnote d)
    {
        // Starts collecting the footnote, then writes the inline reference and the next note label
        // into the current paragraph.
        GetFootnoteTracker().BeginFootnote(d);
        dkva().WriteInline(d);
        dkva().WriteText(GetFootnoteTracker().GetNextNoteLabel(), false);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteEnd(Footnote d)
    {
        GetFootnoteTracker().BeginEmptyFootnote();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitDocumentEnd(Document d)
    {
        // Notes are written before the image writer finishes its own output.
        GetFootnoteTracker().WriteNotes(this);
        GetImageWriter().djbt(this);
        return VisitorAction.Continue;
    }

    internal void EnsureListLabels()
    {
        if (!listLabelsUpdated)
        {
            ((Document)digb()).UpdateListLabels();
            listLabelsUpdated = true;
        }
    }

    /// <summary>
    /// Looks up paragraph state in the innermost open paragraph writer, falls back to the last
    /// remembered writer, and returns null when neither exists.
    /// </summary>
    internal MarkdownParagraphWriter AddParagraph(Paragraph d)
    {
        if (paragraphs.Count > 0)
        {
            return paragraphs.Peek().FindState(d);
        }

        if (GetCurrentListItem() != null)
        {
            return GetCurrentListItem().FindState(d);
        }

        return null;
    }

    protected override void cnot(Section d)
    {
        // Sections for which figc() holds get the configured ParagraphBreak before the base
        // handling.
        if (d.figc())
        {
            dige().Append(GetOptions().ParagraphBreak);
        }

        base.cnot(d);
    }

    private void WritePendingBookmarks()
    {
        foreach (string item in pendingBookmarks)
        {
            string innerText = string.Format(StringTable2.Lookup(-2076251350), item);
            this.WriteText(innerText, false);
        }

        // Clearing the list makes each bookmark appear only once.
        pendingBookmarks.Clear();
    }

    private void WriteText(string d, bool e)
    {
        dkva().WriteText(d, e);
    }

    private Run CreateListLabelRun(Paragraph d)
    {
        string text = GetListLabel(d);
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        // A label whose last character fails StringHelper.brpr is passed through a looked-up
        // format string. The run takes its font from the list label.
        if (!StringHelper.brpr(text[text.Length - 1]))
        {
            text = string.Format(StringTable2.Lookup(-2076718978), text);
        }

        FontProperties source = d.ListLabel.fges(true, FontSlot.eqwr);
        return new Run(digb(), text, source);
    }

    private string GetListLabel(Paragraph d)
    {
        // Non-list paragraphs give null, so CreateListLabelRun and HasListLabel treat them as
        // having no label.
        if (!d.IsListItem)
        {
            return null;
        }

        this.EnsureListLabels();
        return d.ListLabel.LabelString;
    }

    private bool HasListLabel(Paragraph d)
    {
        return !string.IsNullOrEmpty(GetListLabel(d));
    }

    private static bool IsInsideTextBox(Node d)
    {
        return d.GetAncestor(NodeType.Shape) is Shape shape && shape.ShapeType == ZenbeMex.Drawing.ShapeType.TextBox;
    }

    internal MarkdownSaveOptions GetOptions()
    {
        // Throws InvalidCastException if the options from digf() are not MarkdownSaveOptions.
        return (MarkdownSaveOptions)(object)digf();
    }

    internal MarkdownParagraphWriter GetCurrentListItem()
    {
        return lastParagraph;
    }

    private void RememberLastParagraph(MarkdownParagraphWriter d)
    {
        // A null writer is ignored, so the previous paragraph stays remembered.
        if (d != null)
        {
            lastParagraph = d;
        }
    }

    internal FootnoteCollector GetFootnoteTracker()
    {
        if (footnoteCollector == null)
        {
            footnoteCollector = new FootnoteCollector();
        }

        return footnoteCollector;
    }

    internal FieldLinkBase GetCurrentField()
    {
        if (!IsInField())
        {
            return null;
        }

        return fields.Peek();
    }

    internal void PushField(FieldLinkBase d)
    {
        fields.Push(d);
    }

    internal bool IsInNestedBlock()
    {
        return nestedDepth > 0;
    }

    private bool IsInTable()
    {
        return tables.Count > 0;
    }

    private bool IsInField()
    {
        return fields.Count > 0;
    }

    private bool IsInFootnote()
    {
        return footnoteCollector != null && footnoteCollector.HasFootnote();
    }

    private TableContext2 GetCurrentTable()
    {
        if (!IsInTable())
        {
            return null;
        }

        return tables.Peek();
    }

    private void PushTable(TableContext2 d)
    {
        tables.Push(d);
    }

    private void SetCurrentParagraph(MarkdownParagraphWriter d)
    {
        // The current dkva() writer is remembered before every push or pop. A pop on an empty
        // stack does nothing.
        this.RememberLastParagraph(dkva());
        if (d == null)
        {
            if (paragraphs.Count > 0)
            {
                paragraphs.Pop();
            }
        }
        else
        {
            paragraphs.Push(d);
        }
    }

    private MarkdownImageExporter GetImageExporter()
    {
        if (imageExporter == null)
        {
            // Uses the folder from digg().dgkk(). When that is null and the output stream is a
            // FileStream, it falls back to the file's name.
            string folder = digg().dgkk();
            if (folder == null && digg().dgjg is FileStream)
            {
                folder = ((FileStream)digg().dgjg).Name;
            }

            imageExporter = new MarkdownImageExporter(folder, GetOptions(), GetImageWriter());
        }

        return imageExporter;
    }

    private ImageWriter GetImageWriter()
    {
        if (imageWriter == null)
        {
            imageWriter = new ImageWriter(this);
        }

        return imageWriter;
    }
}
