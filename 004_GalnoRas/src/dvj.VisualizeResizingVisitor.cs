/*
 * Builds a localized summary section at the end of a comparison result document.
 * BuildSummaryReport resets its counters and lets Visit walk the change tree to count deletions,
 * insertions and style changes. It then appends a centered title plus count lines chosen by the
 * compare options, or a single equality line when every count is zero. With ExtendedSummaryPage
 * set it also has CalculationStatistic count words and characters, then hands the body to
 * AppendSummaryPageExtendedInfo for the date, time, paths and version. The counters are instance
 * fields shared by these methods.
 */
using ZenbeMex;
using GalnoRas.Comparison.Localization;
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

/// <summary>
/// BuildSummaryReport is the only non-private member; the private methods return nothing and report
/// back only through the counter fields.
/// </summary>
internal sealed class ComparisonReportBuilder2
{
    /// <summary>
    /// The character array for split parsing
    /// </summary>
    private static char[] arraySplitChar;

    /// <summary>
    /// Count of inserted
    /// </summary>
    private int insertsCount;

    /// <summary>
    /// Count of deleted
    /// </summary>
    private int deletesCount;

    /// <summary>
    /// The styles count
    /// </summary>
    private int stylesCount;

    /// <summary>
    /// Count of words
    /// </summary>
    private int wordsCount;

    /// <summary>
    /// Count of symbols
    /// </summary>
    private int symbolsCount;

    /// <summary>
    /// Add summary page to document
    /// </summary>
    /// <param name="comparisons">list of changes</param>
    /// <param name="wordDocument">WordDocument object</param>
    /// <param name="compareOptions">The compare options.</param>
    internal void BuildSummaryReport(List<IStyledChange> comparisons, Document wordDocument, CompareOptions compareOptions)
    {
        // Every localized string below uses this culture; an unsupported thread culture falls back
        // to en-US for the labels only, without changing the thread's own culture.
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        if (!SupportedLocales.IsLocaleSupported(currentCulture))
        {
            LoggerHub.LogWarning("current culture is not supported, set default culture");
            currentCulture = new CultureInfo("en-US");
        }

        LoggerHub.LogTrace("Calculating count of deleted and inserted components.");
        // The counters persist between calls, so without this reset a second report built by the
        // same instance would add to the previous totals.
        this.insertsCount = 0;
        this.deletesCount = 0;
        this.stylesCount = 0;
        this.Visit(comparisons, compareOptions);

        LoggerHub.LogTrace("Count of deleted components was calculated." + this.deletesCount.ToString());
        LoggerHub.LogTrace("Count of inserted components was calculated." + this.insertsCount.ToString());

        // The section joins the document now, but the body is attached to it only at the end,
        // after all paragraphs have been appended.
        Section section = new Section(wordDocument);
        wordDocument.AppendChild(section);
        Body body = new Body(wordDocument);
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;
        paragraph.ParagraphFormat.SpaceAfter = 15.0;
        var sComparisonSummaryPageResources = new Localizer();
        Run run = new Run(wordDocument)
        {
            Text = sComparisonSummaryPageResources.Get("SUMMARY.PAGE", currentCulture)
        };
        // The title takes the highlight colour from the options at size 25, larger than the
        // 16-point lines below.
        run.Font.Color = compareOptions.GetHighlightColor();
        run.Font.Size = 25.0;
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        // Create count of differences section on the summary page
        if (this.deletesCount != 0 || this.insertsCount != 0 || this.stylesCount != 0)
        {
            // Differences exist but none of the three display options is on, so a notice line is
            // written instead of counts; each option below then adds its own line independently,
            // e.g. with only ShowDeletedContent set just the deletion count appears.
            if (!compareOptions.ShowInsertedContent && !compareOptions.ShowDeletedContent && !compareOptions.DetectStyleChanges)
            {
                paragraph = new ZenbeMex.Paragraph(wordDocument);
                paragraph.ParagraphFormat.SpaceAfter = 10.0;
                run = new Run(wordDocument)
                {
                    Text = sComparisonSummaryPageResources.Get("SHOW.CONTENT.DISABLED", currentCulture),
                    Font = { Color = System.Drawing.Color.Black, Size = 16.0, Name = "Times New Roman" }
                };
                paragraph.AppendChild(run);
                body.AppendChild(paragraph);
            }

            if (compareOptions.ShowDeletedContent)
            {
                paragraph = new ZenbeMex.Paragraph(wordDocument);
                paragraph.ParagraphFormat.SpaceAfter = 10.0;
                // Each count is appended straight after its localized label with no separator
                // added here, and the line takes the font colour of the deleted item style.
                run = new Run(wordDocument)
                {
                    Text = sComparisonSummaryPageResources.Get("COUNT.OF.DELETED.COMPONENTS", currentCulture) + this.deletesCount.ToString(),
                    Font = { Color = compareOptions.DeletedItemStyle.FontColor, Size = 16.0, Name = "Times New Roman" }
                };
                paragraph.AppendChild(run);
                body.AppendChild(paragraph);
            }

            if (compareOptions.ShowInsertedContent)
            {
                paragraph = new ZenbeMex.Paragraph(wordDocument);
                paragraph.ParagraphFormat.SpaceAfter = 10.0;
                run = new Run(wordDocument)
                {
                    Text = sComparisonSummaryPageResources.Get("COUNT.OF.INSERTED.COMPONENTS", currentCulture) + this.insertsCount.ToString(),
                    Font = { Color = compareOptions.InsertedItemStyle.FontColor, Size = 16.0, Name = "Times New Roman" }
                };
                paragraph.AppendChild(run);
                body.AppendChild(paragraph);
            }

            if (compareOptions.DetectStyleChanges)
            {
                paragraph = new ZenbeMex.Paragraph(wordDocument);
                run = new Run(wordDocument)
                {
                    Text = sComparisonSummaryPageResources.Get("NUMBER.OF.CHANGED.STYLES", currentCulture) + this.stylesCount.ToString(),
                    Font = { Color = compareOptions.ChangedItemStyle.FontColor, Size = 16.0, Name = "Times New Roman" }
                };

                paragraph.AppendChild(run);
                body.AppendChild(paragraph);
            }
        }
        else
        {
            // Reached when Visit counted nothing, whatever the options; a tree whose items are
            // only Modified, with no style changes and no qualifying tags, also ends here.
            paragraph = new ZenbeMex.Paragraph(wordDocument);
            paragraph.ParagraphFormat.SpaceAfter = 10.0;
            paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            run = new Run(wordDocument)
            {
                Text = sComparisonSummaryPageResources.Get("SOURCE.AND.TARGET.FILE.ARE.EQUALS", currentCulture),
                Font = { Color = System.Drawing.Color.Black, Size = 16.0 }
            };
            paragraph.AppendChild(run);
            body.AppendChild(paragraph);
        }

        // The word and symbol counters are reset only inside this branch, so they hold meaningful
        // totals only after a build that enters it.
        if (compareOptions.ExtendedSummaryPage)
        {
            // Calculation statistic
            this.wordsCount = 0;
            this.symbolsCount = 0;
            // A null parent makes CalculationStatistic start from the top-level list instead of
            // treating a component as a paragraph.
            this.CalculationStatistic(comparisons, null);

            AppendSummaryPageExtendedInfo(wordDocument, compareOptions, sComparisonSummaryPageResources, currentCulture, body);
        }

        section.AppendChild(body);
        // The section receives a primary header and a primary footer, each holding one empty
        // paragraph.
        section.HeadersFooters.Add(new HeaderFooter(wordDocument, HeaderFooterType.HeaderPrimary));
        section.HeadersFooters.Add(new HeaderFooter(wordDocument, HeaderFooterType.FooterPrimary));
        section.HeadersFooters[HeaderFooterType.HeaderPrimary].AppendChild(new ZenbeMex.Paragraph(wordDocument));
        section.HeadersFooters[HeaderFooterType.FooterPrimary].AppendChild(new ZenbeMex.Paragraph(wordDocument));
    }

    /// <summary>
    /// Appends, in order, a centered heading, the comparison date and time, the word and symbol
    /// counts, the source path, one or more target paths and the version, each as its own
    /// paragraph.
    /// </summary>
    private void AppendSummaryPageExtendedInfo(Document wordDocument, CompareOptions compareOptions, Localizer comparisonSummaryPageResources, CultureInfo currentCulture, Body body)
    {
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        Run run = new Run(wordDocument);
        run.Text = comparisonSummaryPageResources.Get("EXTENDED.STATISTICS", currentCulture);
        paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;
        // This overrides the 10.0 set above, so the heading is followed by 15 points.
        paragraph.ParagraphFormat.SpaceAfter = 15.0;
        run.Font.Size = 16.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        run = new Run(wordDocument);
        // ToString is called without a format provider, so the date follows the thread's culture
        // rather than currentCulture.
        run.Text = comparisonSummaryPageResources.Get("COMPARISON.DATE", currentCulture) + compareOptions.diffHelper.ComparisonDate.ToString();
        run.Font.Color = System.Drawing.Color.Black;
        run.Font.Size = 16.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        run = new Run(wordDocument);
        run.Text = comparisonSummaryPageResources.Get("COMPARISON.TIME", currentCulture) + compareOptions.diffHelper.ComparisonTime;
        run.Font.Color = System.Drawing.Color.Black;
        run.Font.Size = 16.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        run = new Run(wordDocument);
        run.Text = comparisonSummaryPageResources.Get("COUNT.OF.WORDS", currentCulture) + this.wordsCount.ToString();
        run.Font.Color = System.Drawing.Color.Black;
        run.Font.Size = 16.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        run = new Run(wordDocument);
        run.Text = comparisonSummaryPageResources.Get("COUNT.OF.SYMBOLS", currentCulture) + this.symbolsCount.ToString();
        run.Font.Color = System.Drawing.Color.Black;
        run.Font.Size = 16.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        run = new Run(wordDocument);
        // Path lines use size 14, while the other lines use 16.
        run.Text = comparisonSummaryPageResources.Get("SOURCE.PATH", currentCulture) + compareOptions.diffHelper.Path;
        run.Font.Color = System.Drawing.Color.Black;
        run.Font.Size = 14.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);

        // With several targets each one gets a numbered line; the pre-increment starts numbering
        // at 1, so targets a and b give the label followed by (1): a and (2): b.
        if (compareOptions.diffHelper.TargetPaths.Count > 1)
        {
            int index = 0;
            foreach (var targetPath in compareOptions.diffHelper.TargetPaths)
            {
                paragraph = new ZenbeMex.Paragraph(wordDocument);
                paragraph.ParagraphFormat.SpaceAfter = 10.0;
                run = new Run(wordDocument);
                run.Text = comparisonSummaryPageResources.Get("TARGET.PATH", currentCulture) + string.Format("({0}): ", ++index) + targetPath;
                run.Font.Color = System.Drawing.Color.Black;
                run.Font.Size = 14.0;
                run.Font.Name = "Times New Roman";
                paragraph.AppendChild(run);
                body.AppendChild(paragraph);
            }
        }
        else
        {
            paragraph = new ZenbeMex.Paragraph(wordDocument);
            paragraph.ParagraphFormat.SpaceAfter = 10.0;
            run = new Run(wordDocument);
            // With a single target the label is followed by a colon and that path, without a
            // number.
            run.Text = comparisonSummaryPageResources.Get("TARGET.PATH", currentCulture) + ": " + compareOptions.diffHelper.TargetPaths[0];
            run.Font.Color = System.Drawing.Color.Black;
            run.Font.Size = 14.0;
            run.Font.Name = "Times New Roman";
            paragraph.AppendChild(run);
            body.AppendChild(paragraph);
        }

        paragraph = new ZenbeMex.Paragraph(wordDocument);
        paragraph.ParagraphFormat.SpaceAfter = 10.0;
        run = new Run(wordDocument);
        run.Text = comparisonSummaryPageResources.Get("COMPARISON.VERSION", currentCulture) + compareOptions.diffHelper.Version;
        run.Font.Color = System.Drawing.Color.Black;
        run.Font.Size = 16.0;
        run.Font.Name = "Times New Roman";
        paragraph.AppendChild(run);
        body.AppendChild(paragraph);
    }

    /// <summary>
    /// Calculation statistic
    /// </summary>
    /// <param name="comparisons">The list of comparison.</param>
    /// <param name="documentComponent">The parent document component.</param>
    private void CalculationStatistic(List<IStyledChange> comparisons, StyleChangeItem documentComponent)
    {
        // A paragraph is a leaf for the statistic: only its direct TextItem runs are counted and
        // nothing below them is visited.
        if (documentComponent is ParagraphComparisonItem2)
        {
            foreach (var ch in (documentComponent as ParagraphComparisonItem2).Runs)
            {
                if (ch is TextItem)
                {
                    TextItem textComponent = ch as TextItem;
                    // Every character of the label counts as a symbol, separators included.
                    this.symbolsCount += textComponent.Label2.Length;
                    // Empty pieces come from adjacent or edge separators and are skipped below; if
                    // arraySplitChar holds the space character, the label "ab  cd" adds 6 symbols
                    // but 2 words, because the split yields ab, an empty piece and cd.
                    var words = textComponent.Label2.Split(arraySplitChar);
                    foreach (var word in words)
                    {
                        if (word.Length > 0)
                        {
                            this.wordsCount++;
                        }
                    }
                }
            }

            return;
        }

        // Other components are searched for StyleChangeItems, whose children are counted whatever
        // their change kind, so the statistic covers inserted, deleted and unchanged content
        // alike; items of any other type are skipped.
        foreach (var comp in comparisons)
        {
            if (comp is StyleChangeItem)
            {
                // Reassigning the parameter affects only this call; each item becomes both the
                // list owner and the component tested on the next level.
                documentComponent = comp as StyleChangeItem;
                this.CalculationStatistic(documentComponent.Children, documentComponent);
            }
        }
    }

    /// <summary>
    /// Counting count deleted and inserted
    /// </summary>
    /// <param name="comparisons">list of changes</param>
    /// <param name="compareOptions">The compare options.</param>
    private void Visit(List<IStyledChange> comparisons, CompareOptions compareOptions)
    {
        // Every item in the list is examined, but recursion happens only for items that are
        // neither Deleted nor Inserted.
        foreach (var comp in comparisons)
        {
            // Show state style to summary page for DetectStyleChanges option.
            if (comp.StyleChanges.Length > 0)
            {
                // Any item with at least one style change counts once, independent of its change
                // kind and of how many style changes it carries.
                this.stylesCount++;
            }

            // A Modified item with tags counts as a deletion only when word separators are
            // enabled, and its children may still add further counts through the recursion below.
            if (comp.ChangeKind == ChangeType.Modified && (comp as StyleChangeItem).Tags != null && (comp as StyleChangeItem).Tags.Count > 0)
            {
                if (compareOptions.GetWordSeparatorsEnabled())
                {
                    this.deletesCount++;
                }
            }

            // Deleted and Inserted items are counted once as a whole and their children are not
            // visited, so a deleted paragraph holding three inserted runs adds one deletion and no
            // insertions.
            if (comp.ChangeKind == ChangeType.Deleted)
            {
                this.deletesCount++;
            }
            else if (comp.ChangeKind == ChangeType.Inserted)
            {
                this.insertsCount++;
            }
            else if (comp is StyleChangeItem && (comp as StyleChangeItem).Children.Count > 0)
            {
                // The recursion passes the same options, so nested items follow the same counting
                // rules and add to the same fields.
                this.Visit((comp as StyleChangeItem).Children, compareOptions);
            }
        }
    }
}
