/*
 * Compares two paragraph lists and returns one list of change-marked paragraphs. AlignParagraphs
 * aligns them with DocumentAligner2 and TextLineAligner, then walks both aligned lists by
 * position. A paragraph present on one side only is marked Inserted or Deleted, together with its
 * runs. A matched pair goes through ComparePair, which builds a merged clone from run-level
 * changes, optionally records style changes and resizes its layout using the static page list. It
 * may then swap the merge for a Deleted plus Inserted pair when too much text changed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class ParagraphComparer3
{
    private Regex linePattern;
    /// <summary>
    /// Shared by all instances and calls. AlignParagraphs replaces it only when given non-null page
    /// metrics, so a null argument keeps the pages of an earlier call. AdjustLayout reads only its
    /// first entry.
    /// </summary>
    private static List<IPageMetrics> pages;

    internal static List<IPageMetrics> GetPages()
    {
        return pages;
    }

    internal static void SetPages(List<IPageMetrics> value)
    {
        pages = value;
    }

    private void InitializeLinePattern(GalnoRas.Comparison.Options.CompareOptions options)
    {
        // The pattern is taken from the options only once per instance; later calls with other
        // options keep using the first pattern.
        if (linePattern == null)
        {
            linePattern = options.cidi;
        }
    }

    internal List<IRecordSet> AlignParagraphs(List<IRecordSet> source, List<IRecordSet> target, GalnoRas.Comparison.Options.CompareOptions options, IDocumentElementFactory factory, List<IPageMetrics> pageMetrics)
    {
        if (pageMetrics != null)
        {
            SetPages(pageMetrics);
        }
        this.InitializeLinePattern(options);
        List<IRecordSet> result = new List<IRecordSet>();
        DocumentAligner2 aligner = new DocumentAligner2();
        LoggerHub.LogTrace("Start aligning paragraphs.");
        // AlignDocuments returns originals at index 0 and revised at index 1. The loop indexes
        // both lists with the same position, so they must have equal length, with null marking a
        // gap on one side; a position where both are null adds nothing.
        List<IRecordSet>[] aligned = aligner.AlignDocuments(source, target, options);
        LoggerHub.LogTrace("End aligning paragraphs.");
        TextLineAligner.AlignLines(aligned, linePattern);
        List<IRecordSet> originals = aligned[0];
        List<IRecordSet> revised = aligned[1];
        for (int index = 0; index < originals.Count; index++)
        {
            if (originals[index] == null && revised[index] != null)
            {
                ((ChangeElement)revised[index]).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);
                foreach (StyleChangeBase insertedRun in revised[index].Rows())
                {
                    insertedRun.SetChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);
                }
                result.Add(revised[index]);
                // The trace shows at most the first 30 characters of the
                // __n6011926a8ddaf510f98b2413() string and reports GetDepth() as the page.
                LoggerHub.LogTrace("Paragraph (" + revised[index].__n6011926a8ddaf510f98b2413().Substring(0, revised[index].__n6011926a8ddaf510f98b2413().Length >= 30 ? 30 : revised[index].__n6011926a8ddaf510f98b2413().Length) + ") was added as Inserted with position " + index.ToString() + " on page " + revised[index].GetDepth().ToString() + ".");
            }
            else if (originals[index] != null && revised[index] == null)
            {
                ((ChangeElement)originals[index]).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
                foreach (StyleChangeBase deletedRun in originals[index].Rows())
                {
                    deletedRun.SetChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
                }
                result.Add(originals[index]);
                LoggerHub.LogTrace("Paragraph (" + originals[index].__n6011926a8ddaf510f98b2413().Substring(0, originals[index].__n6011926a8ddaf510f98b2413().Length >= 30 ? 30 : originals[index].__n6011926a8ddaf510f98b2413().Length) + ") was added as Deleted with position " + index.ToString() + " on page " + originals[index].GetDepth().ToString() + ".");
            }

            if (originals[index] != null && revised[index] != null)
            {
                result = ComparePair(revised, originals, index, options, factory, result);
            }
        }

        return result;
    }

    private static List<IRecordSet> ComparePair(IList<IRecordSet> revised, IList<IRecordSet> originals, int index, GalnoRas.Comparison.Options.CompareOptions options, IDocumentElementFactory factory, List<IRecordSet> result)
    {
        IRecordSet merged = revised[index].Clone() as IRecordSet;
        ComparisonResultBuilder builder = new ComparisonResultBuilder();
        merged.SetRows(builder.BuildChanges(originals[index], revised[index], options, factory));
        IRecordSet scored = merged;
        double score = revised[index].Score() > originals[index].Score() ? revised[index].Score() : originals[index].Score();
        scored.SetScore(score);
        foreach (StyleChangeBase row in merged.Rows())
        {
            StyleChangeBase current = row;
            GalnoRas.Comparison.Options.ChangeType changeType = current.GetChangeType();
            // The merge is marked Modified as soon as one row has a change type other than
            // NotModified or a non-empty style change list. The loop stops at the first such row,
            // so at most one trace line is written.
            if (!changeType.Equals(GalnoRas.Comparison.Options.ChangeType.NotModified) || (current.GetStyleChanges() != null && current.GetStyleChanges().Length != 0))
            {
                ((ChangeElement)merged).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Modified);
                LoggerHub.LogTrace("Run (" + originals[index].__n6011926a8ddaf510f98b2413().Substring(0, originals[index].__n6011926a8ddaf510f98b2413().Length >= 30 ? 30 : originals[index].__n6011926a8ddaf510f98b2413().Length) + ") added as Modified with position " + index.ToString() + " on page " + originals[index].GetDepth().ToString() + ".");

                break;
            }
        }

        if (options.DetectStyleChanges)
        {
            DetectStyleChange(originals[index], revised[index], index, merged);
        }

        // The merge must be the last entry when ReclassifyIfTooDifferent runs, because that step
        // removes the last entry to undo it; AdjustLayout adds nothing to the list.
        result.Add(merged);
        AdjustLayout(merged, originals[index].__ndada9fc1f9968a6e797dab4d(), revised[index].__ndada9fc1f9968a6e797dab4d());
        return ReclassifyIfTooDifferent(originals[index], revised[index], merged, result, options);
    }

    /// <summary>
    /// Stores the style differences between revised and original on the merge. A non-empty
    /// difference list, or a left-indent gap above 50 (72 against 18 gives 54), counts as a style
    /// change. A NotModified merge then becomes StyleChanged, while a Modified one keeps its type
    /// and is only traced.
    /// </summary>
    private static void DetectStyleChange(IRecordSet original, IRecordSet revised, int position, IRecordSet merged)
    {
        ((ChangeElement)merged).SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)revised, (ChangeElement)original));
        double indentDelta = System.Math.Abs(((IParagraphFormat2)revised.GetFormatting()).LeftIndent - ((IParagraphFormat2)original.GetFormatting()).LeftIndent);
        if (merged.GetStyleChanges().Length != 0 || indentDelta > 50.0)
        {
            if (merged.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.NotModified || merged.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Modified)
            {
                LoggerHub.LogTrace("Paragraph (" + revised.__n6011926a8ddaf510f98b2413().Substring(0, revised.__n6011926a8ddaf510f98b2413().Length >= 30 ? 30 : revised.__n6011926a8ddaf510f98b2413().Length) + ") added as Modified with position " + position.ToString() + " on page " + revised.GetDepth().ToString() + ".");
            }

            if (merged.GetChangeType().Equals(GalnoRas.Comparison.Options.ChangeType.NotModified))
            {
                ((ChangeElement)merged).SetChangeType(GalnoRas.Comparison.Options.ChangeType.StyleChanged);
            }
        }
    }

    /// <summary>
    /// Counts trimmed caption lengths: only Deleted, Inserted and Added runs count as changed,
    /// while every run counts toward the total. With SensitivityOfComparison 75, a total of 40 and
    /// 32 changed, 32 &gt; 30. The merge is then dropped, and the original (Deleted) and revised
    /// (Inserted) paragraphs are added in that order with all their runs. A total of 0 never
    /// triggers this.
    /// </summary>
    private static List<IRecordSet> ReclassifyIfTooDifferent(IRecordSet original, IRecordSet revised, IRecordSet merged, List<IRecordSet> result, GalnoRas.Comparison.Options.CompareOptions options)
    {
        int changedLength = 0;
        int totalLength = 0;
        foreach (StyleChangeBase run in merged.Rows())
        {
            if (run.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted || run.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted || run.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Added)
            {
                changedLength += run.Caption().Trim().Length;
            }

            totalLength += run.Caption().Trim().Length;
        }

        {
            double sensitivity = options.SensitivityOfComparison / 100.0;
            if (changedLength > totalLength * sensitivity && totalLength != 0)
            {
                result.RemoveAt(result.Count - 1);
                ((ChangeElement)original).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
                foreach (StyleChangeBase deletedRun in original.Rows())
                {
                    deletedRun.SetChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
                }

                result.Add(original);
                ((ChangeElement)revised).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);
                foreach (StyleChangeBase insertedRun in revised.Rows())
                {
                    insertedRun.SetChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);
                }

                result.Add(revised);
            }

            return result;
        }
    }

    /// <summary>
    /// Resizes the merge's __ndada9fc1f9968a6e797dab4d() layout from the original and revised
    /// layouts and from the first entry of the static page list.
    /// </summary>
    private static void AdjustLayout(IRecordSet merged, ShapeStyleBase originalLayout, ShapeStyleBase revisedLayout)
    {
        if (originalLayout.Thickness() > revisedLayout.Thickness())
        {
            merged.__ndada9fc1f9968a6e797dab4d().FillColor().SetHeight(originalLayout.FillColor().Height());
            merged.__ndada9fc1f9968a6e797dab4d().LineColor().SetHeight(originalLayout.LineColor().Height());
        }

        double addedWidth;
        double availableWidth;
        double overflow;
        GalnoRas.Comparison.Options.ChangeType targetType;
        // The side with the larger Opacity() decides which runs add width below. If the original's
        // is larger, its TextColor width is copied (also into ShadowColor) and Inserted runs are
        // counted; otherwise Deleted runs are counted.
        if (originalLayout.Opacity() > revisedLayout.Opacity())
        {
            merged.__ndada9fc1f9968a6e797dab4d().TextColor().SetWidth(originalLayout.TextColor().Width());
            merged.__ndada9fc1f9968a6e797dab4d().ShadowColor().SetWidth(merged.__ndada9fc1f9968a6e797dab4d().TextColor().Width());
            targetType = GalnoRas.Comparison.Options.ChangeType.Inserted;
        }
        else
        {
            targetType = GalnoRas.Comparison.Options.ChangeType.Deleted;
        }

        // Becomes true when some row with a layout has the same Thickness() as the merged layout
        // after truncation to int; 12.7 and 12.2 both give 12. A true value also means the merged
        // layout is not null, which the block below relies on.
        bool hasMatchingThickness = false;
        foreach (StyleChangeBase run in merged.Rows())
        {
            if (run.__ndada9fc1f9968a6e797dab4d() == null)
            {
                continue;
            }

            if (merged.__ndada9fc1f9968a6e797dab4d() != null && (int)run.__ndada9fc1f9968a6e797dab4d().Thickness() == (int)merged.__ndada9fc1f9968a6e797dab4d().Thickness())
            {
                hasMatchingThickness = true;
                break;
            }
        }

        if (hasMatchingThickness && GetPages() != null && GetPages().Count > 0)
        {
            addedWidth = 0.0;
            // The first page's __n507858a4a411c0c098eceda3() is reduced by Right() when
            // __nbcd378e92adebc6284fc30af() exceeds 15% of it, and by
            // __nbcd378e92adebc6284fc30af() itself otherwise. With 600 and 80, 80 is not above 90,
            // so availableWidth is 520.
            if (GetPages()[0].__nbcd378e92adebc6284fc30af() > (GetPages()[0].__n507858a4a411c0c098eceda3() * 0.15))
            {
                availableWidth = GetPages()[0].__n507858a4a411c0c098eceda3() - GetPages()[0].Right();
            }
            else
            {
                availableWidth = GetPages()[0].__n507858a4a411c0c098eceda3() - GetPages()[0].__nbcd378e92adebc6284fc30af();
            }

            // Sums the added width over runs of the chosen change type. A run with a layout adds
            // its Opacity(); a run without one adds twice its measured TextFragment width plus the
            // character spacing.
            foreach (StyleChangeBase run in merged.Rows())
            {
                if (run.GetChangeType() == targetType)
                {
                    if (run.__ndada9fc1f9968a6e797dab4d() != null)
                    {
                        addedWidth += run.__ndada9fc1f9968a6e797dab4d().Opacity();
                    }
                    else
                    {
                        // Runs without a layout are measured with an DraneZo TextFragment:
                        // twice its width plus character spacing.
                        DraneZo.Text.TextFragment fragment = new DraneZo.Text.TextFragment(run.Caption());
                        addedWidth += (fragment.Rectangle.Width * 2.0) + fragment.TextState.CharacterSpacing;
                    }
                }
            }

            // If the widened text exceeds availableWidth, it either spans the full page value
            // (expanded ChangeSet) or wraps onto extra lines; otherwise TextColor and ShadowColor
            // grow by addedWidth.
            if (merged.__ndada9fc1f9968a6e797dab4d().TextColor().Width() + addedWidth > availableWidth)
            {
                if ((merged as ChangeSet).IsExpanded())
                {
                    merged.__ndada9fc1f9968a6e797dab4d().ShadowColor().SetWidth(GetPages()[0].__n507858a4a411c0c098eceda3());
                    merged.__ndada9fc1f9968a6e797dab4d().TextColor().SetWidth(GetPages()[0].__n507858a4a411c0c098eceda3());
                }
                else
                {
                    // Wrapping clamps both widths to availableWidth and adds one Thickness() to
                    // the FillColor and TextColor heights per pass. Width 400, added 250 and
                    // available 500 give overflow 150; one pass subtracts 500 and stops. The
                    // do-while always adds at least one line.
                    overflow = merged.__ndada9fc1f9968a6e797dab4d().TextColor().Width() + addedWidth - availableWidth;
                    merged.__ndada9fc1f9968a6e797dab4d().ShadowColor().SetWidth(availableWidth);
                    merged.__ndada9fc1f9968a6e797dab4d().TextColor().SetWidth(availableWidth);
                    do
                    {
                        IMeasurable2 fill = merged.__ndada9fc1f9968a6e797dab4d().FillColor();
                        fill.SetHeight(fill.Height() + merged.__ndada9fc1f9968a6e797dab4d().Thickness());
                        IMeasurable2 text = merged.__ndada9fc1f9968a6e797dab4d().TextColor();
                        text.SetHeight(text.Height() + merged.__ndada9fc1f9968a6e797dab4d().Thickness());
                        overflow -= merged.__ndada9fc1f9968a6e797dab4d().TextColor().Width();
                    }
                    while (overflow > 0.0);
                }
            }
            else
            {
                IMeasurable2 text = merged.__ndada9fc1f9968a6e797dab4d().TextColor();
                text.SetWidth(text.Width() + addedWidth);
                IMeasurable2 shadow = merged.__ndada9fc1f9968a6e797dab4d().ShadowColor();
                shadow.SetWidth(shadow.Width() + addedWidth);
            }
        }
    }
}
