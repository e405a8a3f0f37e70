/*
 * Writes inline text and runs for the owning writer in one of two modes: in text mode nodes go to
 * the page writer, and in styles mode markup goes to the content writer. VisitInline is the entry
 * point for each node. It skips marker and blank text, routes text that holds page, column or
 * paragraph breaks through the shared break regex, and in styles mode wraps its output in a
 * revision scope.
 */
using System;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class InlineExporter
{
    internal InlineExporter(OdtWriter writer,
                            IdProvider idProvider,
                            PageWriter pageWriter,
                            RevisionExporter revisionExporter,
                            ParagraphHelper paragraphHelper)
    {
        mWriter = writer;
        mIdProvider = idProvider;
        mPageWriter = pageWriter;
        mRevisionExporter = revisionExporter;
        mParagraphHelper = paragraphHelper;
    }

    internal void ExportRun(Run node)
    {
        // Fetched before the mode checks, because both branches use it.
        RunInfo runInfo = (RunInfo)node.GetRunPr().FetchAttr(885);

        if (mWriter.IsTextMode())
        {
            mPageWriter.WriteRun(node, runInfo);
            return;
        }

        // Writes an outer element with the ruby style name, holding a base-text child and a
        // ruby-text child with the text style name; in any other mode nothing is written.
        if (mWriter.IsStylesMode())
        {
            MarkupWriter writer = mWriter.GetContentWriter();
            writer.WriteStartElement(StringTable.Get(1247322700));
            writer.WriteAttribute(StringTable.Get(1247327066), mIdProvider.GetRubyStyleName());

            writer.WriteStartElement(StringTable.Get(1247322684));
            writer.WriteText(runInfo.GetBaseText().GetText());
            writer.WriteEndElement(StringTable.Get(1247322684));

            writer.WriteStartElement(StringTable.Get(1247322663));
            writer.WriteAttribute(StringTable.Get(1247327066), mIdProvider.GetTextStyleName());
            writer.WriteText(runInfo.GetRubyText().GetText());
            writer.WriteEndElement(StringTable.Get(1247322663));

            mWriter.GetContentWriter().WriteEndElement(StringTable.Get(1247322700));
        }
    }

    internal void ExportInline(Inline node)
    {
        if (mWriter.GetOutputStarted())
            return;

        // The wrapper from BeginParagraph is added only when NeedsSpan holds, and EndParagraph
        // must close it after the text.
        bool needsSpan = NeedsSpan(node);
        if (needsSpan)
            BeginParagraph();

        WriteText(node);

        if (needsSpan)
            EndParagraph();
    }

    private bool NeedsSpan(Inline node)
    {
        // True when the parent paragraph is not list eligible and the writer is not both in a text
        // box and in a drawing; e.g. in a text box outside a drawing it still gives true.
        return !ParagraphHelper.IsListEligible(node.ParentParagraph)
            && (!mWriter.GetIsInTextBox() || !mWriter.GetIsInDrawing());
    }

    internal void BeginParagraph()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        // Must be matched by the PopElement in EndParagraph, which uses the same element name.
        writer.PushElement(StringTable.Get(1247328083));
        writer.PushAttribute(StringTable.Get(1247327066), mIdProvider.GetTextStyleName());
    }

    internal void EndParagraph()
    {
        mWriter.GetContentWriter().PopElement(StringTable.Get(1247328083));
    }

    internal VisitorAction VisitInline(Inline node)
    {
        string text = node.GetText();
        bool hasBreaks = ContainsBreaks(text);

        if (IsSkipped(node, text, hasBreaks))
            return VisitorAction.Continue;

        // In text mode the node is passed on only if NeedsSpan holds and either output has not
        // started or the text has breaks; otherwise nothing is written and the visit continues.
        if (mWriter.IsTextMode() && (!mWriter.GetOutputStarted() || hasBreaks) && NeedsSpan(node))
        {
            if (hasBreaks)
                WriteBreaksToPage(node);
            else
                mPageWriter.WriteInline(node);
        }
        else if (mWriter.IsStylesMode())
        {
            // A deleted node written by the revision exporter gets SkipThisNode; every other node
            // is written between OpenRevisionScope and CloseRevisionScope.
            if (mRevisionExporter.TryWriteDeletedNode(node))
                return VisitorAction.SkipThisNode;

            mRevisionExporter.OpenRevisionScope(node);
            if (hasBreaks)
                ExportWithBreaks(node);
            else
                ExportInline(node);
            mRevisionExporter.CloseRevisionScope(node);
        }

        return VisitorAction.Continue;
    }

    private bool IsSkipped(Inline node, string text, bool hasBreaks)
    {
        return text == ControlChar.ObjectMarker
            || text == ControlChar.AnchorMarker
            || IsBlankText(text, hasBreaks)
            || (!node.ParentParagraph.HasExportableContent() && mWriter.IsTopLevelMode());
    }

    private static bool ContainsBreaks(string text)
    {
        return text.IndexOf(ControlChar.PageBreak, StringComparison.Ordinal) != -1
            || text.IndexOf(ControlChar.ColumnBreak, StringComparison.Ordinal) != -1
            || text.IndexOf(ControlChar.ParagraphBreak, StringComparison.Ordinal) != -1;
    }

    private void WriteBreaksToPage(Inline node)
    {
        Paragraph paragraph = node.ParentParagraph;

        foreach (Match match in gBreakRegex.Matches(node.GetText()))
        {
            GroupCollection groups = match.Groups;

            // Groups 1, 2 and 3 hold a page, column or paragraph break; the flags passed are page
            // then column, e.g. a column break gives (false, true).
            if (IsBreak(groups) && !IsIgnoredBreak(node, match.Index))
            {
                if (IsColumnBreak(groups))
                    mPageWriter.WriteParagraphWithFlags(paragraph, false, true);
                if (IsPageBreak(groups))
                    mPageWriter.WriteParagraphWithFlags(paragraph, true, false);
                if (IsParagraphBreak(groups))
                    mPageWriter.WriteParagraphWithFlags(paragraph, false, false);
            }

            // When group 4 has text, the whole node is written rather than just that chunk, and
            // only while output has not started.
            if (StringHelper.IsNotEmpty(groups[4].Value) && !mWriter.GetOutputStarted())
                mPageWriter.WriteInline(node);
        }
    }

    private static bool IsBreak(GroupCollection groups)
    {
        return IsColumnBreak(groups) || IsPageBreak(groups) || IsParagraphBreak(groups);
    }

    private static bool IsParagraphBreak(GroupCollection groups)
    {
        return StringHelper.IsNotEmpty(groups[3].Value);
    }

    private static bool IsPageBreak(GroupCollection groups)
    {
        return StringHelper.IsNotEmpty(groups[1].Value);
    }

    private static bool IsColumnBreak(GroupCollection groups)
    {
        return StringHelper.IsNotEmpty(groups[2].Value);
    }

    private void ExportWithBreaks(Inline node)
    {
        Paragraph paragraph = node.ParentParagraph;
        // Deep clones of the section and paragraph are joined so that each cloned run below has a
        // parent paragraph when ExportInline and NeedsSpan read it.
        Section section = (Section)paragraph.ParentSection.Clone(true);
        Paragraph clonedParagraph = (Paragraph)paragraph.Clone(true);
        section.Body.Paragraphs.Add(clonedParagraph);

        foreach (Match match in gBreakRegex.Matches(node.GetText()))
        {
            if (IsBreak(match.Groups) && !IsIgnoredBreak(node, match.Index))
                mParagraphHelper.ProcessParagraph(paragraph);

            string chunk = match.Groups[4].Value;
            if (StringHelper.IsNotEmpty(chunk))
            {
                // Each non-empty chunk becomes a deep clone of the node with its text replaced,
                // and is exported like a plain inline.
                Run run = (Run)node.Clone(true);
                clonedParagraph.Runs.Add(run);
                run.Text = chunk;
                ExportInline(run);
            }
        }
    }

    private bool IsIgnoredBreak(Inline node, int index)
    {
        // A break is ignored at the last character of a node with no next sibling, at index 0 of a
        // node at paragraph start, while the current node is a FieldStart, or before a FieldEnd;
        // e.g. with text of length 4 and no sibling, index 3 is ignored.
        if (index == node.GetText().Length - 1 && node.NextSibling == null)
            return true;

        if (index == 0 && node.IsAtParagraphStart())
            return true;

        if (mWriter.GetCurrentNode() is FieldStart)
            return true;

        return node.NextSibling is FieldEnd;
    }

    private void WriteText(Inline node)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        // Example: "a", two spaces, "b", a tab, "c" gives text "a", WriteSpaces(2), text "b",
        // WriteTab, then text "c".
        string text = ReplaceHyphens(node.GetText());

        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '\t')
            {
                WriteTab();
                i++;
            }
            else if (c == '\v')
            {
                writer.WriteRaw(StringTable.Get(1247322634));
                i++;
            }
            else if (c == ' ')
            {
                int count = 1;
                i++;
                while (i < text.Length && text[i] == ' ')
                {
                    count++;
                    i++;
                }
                WriteSpaces(count);
            }
            else
            {
                int start = i;
                while (c != ' ' && c != '\t' && c != '\v')
                {
                    i++;
                    if (i >= text.Length)
                        break;
                    c = text[i];
                }
                writer.WriteText(text.Substring(start, i - start));
            }
        }
    }

    private void WriteTab()
    {
        mWriter.GetContentWriter().WriteRaw(StringTable.Get(1247322609));
    }

    private void WriteSpaces(int count)
    {
        if (count <= 0)
            return;

        // One space uses a fixed raw string; two or more fill a format string with the count.
        mWriter.GetContentWriter().WriteRaw(count == 1
            ? StringTable.Get(1247322562)
            : string.Format(StringTable.Get(1247322599), count));
    }

    private static string ReplaceHyphens(string text)
    {
        if (text != null)
        {
            // Maps U+001E to the non-breaking hyphen U+2011 and U+001F to the soft hyphen U+00AD;
            // null is returned unchanged.
            text = text.Replace('\u001E', '\u2011');
            text = text.Replace('\u001F', '\u00AD');
        }
        return text;
    }

    private bool IsBlankText(string text, bool hasBreaks)
    {
        // Blank only if nothing is left after removing invalid characters and the text holds no
        // break, line break or tab, so a lone tab is still exported.
        return !StringHelper.IsNotEmpty(mWriter.GetContentWriter().RemoveInvalidChars(text))
            && !hasBreaks
            && text.IndexOf(ControlChar.LineBreak, StringComparison.Ordinal) == -1
            && text.IndexOf(ControlChar.Tab, StringComparison.Ordinal) == -1;
    }

    [ZenbeMex.XAttr.OwnerReference]
    private readonly OdtWriter mWriter;
    private readonly IdProvider mIdProvider;
    private readonly PageWriter mPageWriter;
    private readonly RevisionExporter mRevisionExporter;
    private readonly ParagraphHelper mParagraphHelper;

    /// <summary>
    /// Built once from table strings and control characters. The helpers read group 1 as a page
    /// break, 2 as a column break, 3 as a paragraph break and 4 as a text chunk.
    /// </summary>
    private static readonly Regex gBreakRegex = new Regex(
        string.Concat(new string[]
        {
            StringTable.Get(1247083904),
            ControlChar.PageBreak,
            StringTable.Get(1247322732),
            ControlChar.ColumnBreak,
            StringTable.Get(1247322732),
            ControlChar.ParagraphBreak,
            StringTable.Get(1247322714),
            ControlChar.PageBreak,
            ControlChar.ColumnBreak,
            ControlChar.ParagraphBreak,
            StringTable.Get(1247322710)
        }),
        RegexOptions.Compiled | RegexOptions.Singleline);
}
