using System;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

/// <summary>
/// Utility class that assists with visiting the inline content and writing it out,
/// split at page, column and paragraph breaks.
/// </summary>
internal sealed class GroupWriter
{
    [LinkAttribute]
    private readonly OdtWriterVisitor writerVisitor;
    private readonly AttributeSource attributeSource;
    private readonly DocumentWriter2 documentWriter;
    private readonly ImageContext shapeHelper;
    private readonly ParagraphListWriter paragraphListWriter;

    internal GroupWriter(OdtWriterVisitor writerVisitor, AttributeSource attributeSource,
                         DocumentWriter2 documentWriter, ImageContext shapeHelper,
                         ParagraphListWriter paragraphListWriter)
    {
        this.writerVisitor = writerVisitor;
        this.attributeSource = attributeSource;
        this.documentWriter = documentWriter;
        this.shapeHelper = shapeHelper;
        this.paragraphListWriter = paragraphListWriter;
    }

    /// <summary>
    /// Compiled once and shared by every inline that has breaks. The handlers below depend on this
    /// numbering: groups 1 to 3 each capture one kind of break, and group 4 captures the text
    /// between breaks.
    /// </summary>
    static readonly Regex SplitterRegex = new Regex(StringTable2.Lookup(-2076844192) + ControlChar.PageBreak + StringTable2.Lookup(-2076603882) + ControlChar.ColumnBreak + StringTable2.Lookup(-2076603882) + ControlChar.ParagraphBreak + StringTable2.Lookup(-2076603892) + ControlChar.PageBreak + ControlChar.ColumnBreak + ControlChar.ParagraphBreak + StringTable2.Lookup(-2076603848), RegexOptions.Compiled | RegexOptions.Singleline);

    /// <summary>
    /// Writes the break content of a run.
    /// </summary>
    /// <param name="run">Run whose text difference state is written.</param>
    internal void WriteRunBreaks(Run run)
    {
        // Paginated output passes this state on unchanged. Text-layout output writes the right
        // runs, then the left runs, each in its own labelled element. In any other mode nothing is
        // written.
        TextDiffState textDiffState = (TextDiffState)run.GetRunProperties().GetValue(885);

        if (writerVisitor.IsPaginated())
        {
            documentWriter.WriteRun(run, textDiffState);
        }
        else if (writerVisitor.IsTextLayoutMode())
        {
            AttributeWriter2 writer = writerVisitor.GetContentWriter();
            writer.WriteStartElement(StringTable2.Lookup(-2076603850));
            writer.WriteAttributeString(StringTable2.Lookup(-2076599540), attributeSource.NextSectionSubLabel());
            writer.WriteStartElement(StringTable2.Lookup(-2076603866));
            writer.WriteText(textDiffState.GetRightRuns().GetText());
            writer.WriteEndElement(StringTable2.Lookup(-2076603866));
            writer.WriteStartElement(StringTable2.Lookup(-2076603831));
            writer.WriteAttributeString(StringTable2.Lookup(-2076599540), attributeSource.NextPageSubLabel());
            writer.WriteText(textDiffState.GetLeftRuns().GetText());
            writer.WriteEndElement(StringTable2.Lookup(-2076603831));
            writerVisitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076603850));
        }
    }

    /// <summary>
    /// Writes the text of the specified Inline object.
    /// </summary>
    /// <param name="inline">The node.</param>
    internal void VisitInlineBreaks(Inline inline)
    {
        // The first pass only gathers layout, so no text is emitted until a later pass.
        if (writerVisitor.IsFirstPass())
        {
            return;
        }

        // Computed once so that opening and closing the span use the same decision.
        bool wrapInSpan = ShouldWrapInSpan(inline);

        if (wrapInSpan)
        {
            BeginParagraphSpan();
        }

        WriteInlineText(inline);

        if (wrapInSpan)
        {
            EndParagraphSpan();
        }
    }

    /// <summary>
    /// Method decides if the specified inline requires wrapping inside a span.
    /// </summary>
    /// <param name="inline">The <see cref="Inline" /> inline that is to be considered.</param>
    /// <returns>boolean result of span wrapping necessity.</returns>
    private bool ShouldWrapInSpan(Inline inline)
    {
        // A list-continuation paragraph never gets a span. Otherwise a span is used unless
        // space-before and an open heading are both set.
        return !ParagraphListWriter.IsListContinuation(inline.ParentParagraph) &&
            (!writerVisitor.IsSpaceBefore() || !writerVisitor.IsHeadingOpen());
    }

    /// <summary>
    /// Writes the start of the span.
    /// </summary>
    internal void BeginParagraphSpan()
    {
        AttributeWriter2 writer = writerVisitor.GetContentWriter();
        writer.WriteStart(StringTable2.Lookup(-2076598523));
        // Takes the next value from the same page sub-label counter that WriteRunBreaks uses, so
        // labels stay unique across both paths.
        writer.WriteStart(StringTable2.Lookup(-2076599540), attributeSource.NextPageSubLabel());
    }

    /// <summary>
    /// Writes the end of the span.
    /// </summary>
    internal void EndParagraphSpan()
    {
        writerVisitor.GetContentWriter().WriteEnd(StringTable2.Lookup(-2076598523));
    }

    /// <summary>
    /// Routes an inline by output mode. Inlines that HandleAsIs accepts are left to the default
    /// visit. In paginated mode the first pass handles only inlines that contain breaks.
    /// </summary>
    internal VisitorAction VisitInline(Inline inline)
    {
        string inlineText = inline.GetText();
        bool inlineContainsBreaks = ContainsBreaks(inlineText);

        // Nothing is written here; returning Continue leaves the inline to the normal visit.
        if (HandleAsIs(inline, inlineText, inlineContainsBreaks))
        {
            return VisitorAction.Continue;
        }

        if (writerVisitor.IsPaginated() && (!writerVisitor.IsFirstPass() || inlineContainsBreaks) && ShouldWrapInSpan(inline))
        {
            if (inlineContainsBreaks)
            {
                WriteBreaks(inline);
            }
            else
            {
                documentWriter.WriteInline(inline);
            }
        }
        else if (writerVisitor.IsTextLayoutMode())
        {
            // SkipThisNode keeps ignored inlines out of the collected shape content.
            if (shapeHelper.IsToBeIgnored(inline))
            {
                return VisitorAction.SkipThisNode;
            }

            // Start and End must stay paired around the writing, whichever branch runs.
            shapeHelper.StartContentCollecting(inline);

            if (inlineContainsBreaks)
            {
                WriteToPlaceHolder(inline);
            }
            else
            {
                VisitInlineBreaks(inline);
            }

            shapeHelper.EndContentCollecting(inline);
        }

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Method decides if the inline needs no further handling.
    /// </summary>
    /// <param name="inline">The <see cref="Inline" /> inline that is to be considered.</param>
    /// <param name="inlineText">Inline text that is preselected to avoid requesting it again.</param>
    /// <param name="inlineContainsBreaks">Boolean value that is preselected to avoid computing it again.</param>
    /// <returns>boolean result if the inline should be handled as is.</returns>
    private bool HandleAsIs(Inline inline, String inlineText, bool inlineContainsBreaks)
    {
        // && binds tighter than ||, so the layout test applies only to the last clause: an
        // unmarked paragraph in flow layout.
        return inlineText == ControlChar.IgnorableText
                || inlineText == ControlChar.IgnorableMark
                || IsPlainText(inlineText, inlineContainsBreaks)
                || !inline.ParentParagraph.IsMarkedParagraph() && writerVisitor.IsFlowLayout();
    }

    private static bool ContainsBreaks(string inlineText)
    {
        // Ordinal search matches the break control characters by code point, with no culture rules
        // applied.
        return inlineText.IndexOf(ControlChar.PageBreak, StringComparison.Ordinal) != -1
            || inlineText.IndexOf(ControlChar.ColumnBreak, StringComparison.Ordinal) != -1
            || inlineText.IndexOf(ControlChar.ParagraphBreak, StringComparison.Ordinal) != -1;
    }

    /// <summary>
    /// Writes the paragraph parts that the breaks of the inline produce.
    /// </summary>
    /// <param name="inline">The <see cref="Inline" /> inline whose text is split.</param>
    private void WriteBreaks(Inline inline)
    {
        Paragraph currentParagraph = inline.ParentParagraph;
        Section clonedSection = (Section)currentParagraph.ParentSection.Clone(true);
        Paragraph newParagraph = (Paragraph)currentParagraph.Clone(true);
        clonedSection.Body.Paragraphs.Add(newParagraph);

        foreach (Match match in SplitterRegex.Matches(inline.GetText()))
        {
            GroupCollection groups = match.Groups;

            // A break for which IsLastMatch holds writes no extra paragraph. The group checks run
            // in the order 2, 1, 3, each with its own flag pair.
            if (MatchesAnyBreakGroup(groups) && !IsLastMatch(inline, match.Index))
            {
                if (MatchesGroup2(groups))
                {
                    documentWriter.WriteParagraphWithFlags(currentParagraph, false, true);
                }

                if (MatchesGroup1(groups))
                {
                    documentWriter.WriteParagraphWithFlags(currentParagraph, true, false);
                }

                if (MatchesGroup3(groups))
                {
                    documentWriter.WriteParagraphWithFlags(currentParagraph, false, false);
                }
            }

            // Text between breaks is written only after the first pass, matching the guard in
            // VisitInline.
            if (StringHelper.IsValid(groups[4].Value) && !writerVisitor.IsFirstPass())
            {
                Run newRun = (Run)inline.Clone(true);
                newParagraph.Runs.Add(newRun);
                newRun.Text = groups[4].Value;
                documentWriter.WriteInline(newRun);
            }
        }
    }

    private static bool MatchesAnyBreakGroup(GroupCollection groups)
    {
        return MatchesGroup2(groups) || MatchesGroup1(groups) || MatchesGroup3(groups);
    }

    private static bool MatchesGroup3(GroupCollection groups)
    {
        return StringHelper.IsValid(groups[3].Value);
    }

    private static bool MatchesGroup1(GroupCollection groups)
    {
        return StringHelper.IsValid(groups[1].Value);
    }

    private static bool MatchesGroup2(GroupCollection groups)
    {
        return StringHelper.IsValid(groups[2].Value);
    }

    /// <summary>
    /// Splits the inline text at the break symbols and writes each text part as a new run
    /// of a cloned paragraph.
    /// </summary>
    /// <param name="inline">The <see cref="Inline" /> inline whose text is split.</param>
    private void WriteToPlaceHolder(Inline inline)
    {
        Paragraph currentParagraph = inline.ParentParagraph;
        // Deep clones give the split runs a paragraph and section to belong to, so the paragraph
        // the inline sits in is left unchanged.
        Section clonedSection = (Section)currentParagraph.ParentSection.Clone(true);
        Run newRun;
        Paragraph newParagraph;

        newParagraph = (Paragraph)currentParagraph.Clone(true);
        clonedSection.Body.Paragraphs.Add(newParagraph);


        foreach (Match match in SplitterRegex.Matches(inline.GetText()))           //split based by Break symbols
        {
            if (MatchesAnyBreakGroup(match.Groups) && !IsLastMatch(inline, match.Index))
            {
                // Each counted break writes the original paragraph, not the clone.
                paragraphListWriter.WriteParagraph(currentParagraph);
            }

            string textOfNewRun = match.Groups[4].Value;

            if (StringHelper.IsValid(textOfNewRun))
            {
                // The clone keeps the inline's formatting. The run is added to the paragraph
                // before its text is replaced, so it has a parent paragraph when VisitInlineBreaks
                // runs.
                newRun = (Run)inline.Clone(true);
                newParagraph.Runs.Add(newRun);
                newRun.Text = textOfNewRun;

                VisitInlineBreaks(newRun);
            }
        }
    }

    /// <summary>
    /// Method determines if the break at the specified index needs no paragraph of its own.
    /// </summary>
    /// <param name="inline">The <see cref="Inline" /> inline whose flow is to be checked.</param>
    /// <param name="matchIndex">The match index that is to be checked.</param>
    /// <returns>boolean result of the check.</returns>
    private bool IsLastMatch(Inline inline, int matchIndex)
    {
        // A break needs no paragraph of its own in four cases: it is the final character of an
        // inline with no next sibling, it opens an inline that follows a field end, the visitor is
        // on a FieldStart, or the next sibling is a FieldEnd.
        return matchIndex == inline.GetText().Length - 1 && ReferenceEquals(inline.NextSibling, null) ||
            matchIndex == 0 && inline.IsFollowingFieldEnd() ||
            writerVisitor.GetCurrentNode() is FieldStart ||
            inline.NextSibling is FieldEnd;
    }

    /// <summary>
    /// Writes normal character run.
    /// </summary>
    /// <param name="inline">The inline.</param>
    private void WriteInlineText(Inline inline)
    {
        AttributeWriter2 writer = writerVisitor.GetContentWriter();

        string inlineText = RemoveNonReflowableHyphenAndSoftHyphen(inline.GetText());
        int textReadOffset = 0;

        while (textReadOffset < inlineText.Length)
        {
            var charOfText = inlineText[textReadOffset];

            switch (charOfText)
            {
                case '\t':
                    WriteTab();
                    textReadOffset++;
                    break;

                case '\u000B':
                    writer.WriteRaw(StringTable2.Lookup(-2076603780));
                    textReadOffset++;
                    break;

                case ' ':
                    int textEntitiesCount = 1;

                    while (++textReadOffset < inlineText.Length && inlineText[textReadOffset] == ' ')
                    {
                        textEntitiesCount++;
                    }

                    WriteSpaces(textEntitiesCount);
                    break;

                default:
                    int positionOfTextEntityEnd = textReadOffset;

                    while (charOfText != ' ' && charOfText != '\t' && charOfText != '\u000B')
                    {
                        if (++textReadOffset >= inlineText.Length) break;

                        charOfText = inlineText[textReadOffset];
                    }

                    writer.WriteText(inlineText.Substring(positionOfTextEntityEnd, textReadOffset - positionOfTextEntityEnd));
                    break;
            }
        }
    }

    private void WriteTab()
    {
        writerVisitor.GetContentWriter().WriteRaw(StringTable2.Lookup(-2076603749));
    }

    private void WriteSpaces(int textEntitiesCount)
    {
        // A count of zero or less writes nothing. One space uses the single form; more use the
        // formatted form carrying the count.
        if (textEntitiesCount <= 0)
            return;

        writerVisitor.GetContentWriter().WriteRaw(textEntitiesCount == 1
            ? StringTable2.Lookup(-2076603724)
            : string.Format(StringTable2.Lookup(-2076603767), textEntitiesCount));
    }

    /// <summary>
    /// Substitutes specific characters.
    /// </summary>
    /// <param name="allTextOfTheInline">The output string.</param>
    /// <returns>allTextOfTheInline with some characters replaced.</returns>
    private static string RemoveNonReflowableHyphenAndSoftHyphen(string allTextOfTheInline)
    {
        if (!ReferenceEquals(allTextOfTheInline, null))
        {
            allTextOfTheInline = allTextOfTheInline.Replace('\u001e', '‑');
            allTextOfTheInline = allTextOfTheInline.Replace('\u001f', '\u00AD');
        }
        return allTextOfTheInline;
    }

    /// <summary>
    /// Method decides if the text can be left without further handling.
    /// </summary>
    /// <param name="inlineText">Complete <see cref="Inline" /> text.</param>
    /// <param name="inlineContainsBreaks">Boolean value that is preselected to avoid computing it again.</param>
    /// <returns>boolean result if the text needs no further handling.</returns>
    private bool IsPlainText(String inlineText, bool inlineContainsBreaks)
    {
        // Text counts as plain only when the writer's filter yields no valid text and it has no
        // break, line break or tab.
        return !StringHelper.IsValid(writerVisitor.GetContentWriter().FilterText(inlineText))
            && !inlineContainsBreaks
            && inlineText.IndexOf(ControlChar.LineBreak, StringComparison.Ordinal) == -1
            && inlineText.IndexOf(ControlChar.Tab, StringComparison.Ordinal) == -1;
    }
}
