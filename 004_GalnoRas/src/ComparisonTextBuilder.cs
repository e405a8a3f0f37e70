/*
 * Turns one compared record set into a text fragment with one text segment per row, marking
 * inserted, deleted and style-changed rows by the comparison options. FillFragment first pushes
 * the record's change type down to its rows where needed. Then, for each row in order, it resets
 * lone changed whitespace, wraps the caption in separators through MarkItem and builds the
 * segment's text state through CreateTextState. Because MarkItem edits the caption before the
 * segment is created, the separators end up in the segment text.
 */
using System;
using System.Collections.Generic;
using DraneZo.Text;
using GalnoRas.Comparison.Options;
using PdfColor = DraneZo.Color;

internal sealed class ComparisonTextBuilder
{
    private readonly ComparisonState state;

    internal ComparisonTextBuilder(ComparisonState state)
    {
        this.state = state;
    }

    /// <summary>
    /// For a record that is not modified, passes each row to StyleChangeApplier.Capture with the
    /// state's image regions and sets the row's change type to NotModified; other records are left
    /// untouched.
    /// </summary>
    internal void BuildFragment(IRecordSet record)
    {
        if (record.GetChangeType() == ChangeType.NotModified)
        {
            foreach (StyleChangeBase row in record.Rows())
            {
                StyleChangeApplier.Capture(state.GetImageRegions(), (ChangeElement)row);
                row.SetChangeType(record.GetChangeType());
            }
        }
    }

    internal TextFragment CreateFragment(IRecordSet record, Dictionary<int, StyleChangeBase> markedRows)
    {
        TextFragment fragment = new TextFragment();
        FillFragment(record, fragment, markedRows);
        return fragment;
    }

    internal void FillFragment(IRecordSet record, TextFragment fragment, Dictionary<int, StyleChangeBase> markedRows)
    {
        // With MarkNestedContent on, every row of a deleted or inserted record takes the record's
        // change type, so each row is styled by the record's change whatever its own earlier type
        // was.
        if (state.GetCompareOptions().MarkNestedContent)
        {
            if (record.GetChangeType() == ChangeType.Deleted || record.GetChangeType() == ChangeType.Inserted)
            {
                foreach (StyleChangeBase row in record.Rows())
                {
                    StyleChangeApplier.Capture(state.GetImageRegions(), (ChangeElement)row);
                    row.SetChangeType(record.GetChangeType());
                }
            }
        }

        BuildFragment(record);

        for (int i = 0; i < record.Rows().Count; i++)
        {
            StyleChangeBase row = record.Rows()[i];

            bool isChanged = row.GetChangeType() == ChangeType.Inserted
                || row.GetChangeType() == ChangeType.Deleted
                || (row.GetStyleChanges() != null && row.GetStyleChanges().Length != 0);

            // At the Middle detalisation level, a changed row whose caption is a single whitespace
            // is reset to NotModified with no style changes. This runs before MarkItem, so such a
            // row is neither wrapped in separators nor added to markedRows.
            if (ValueHelpers2.IsSingleWhitespace(row.Caption())
                && isChanged
                && state.GetCompareOptions().DetalisationLevel == DetalisationLevel.Middle)
            {
                StyleChangeApplier.Capture(state.GetImageRegions(), (ChangeElement)row);
                row.SetChangeType(ChangeType.NotModified);
                row.SetStyleChanges(null);
            }

            MarkItem(record, markedRows, i);

            TextSegment segment = new TextSegment(row.Caption());
            segment.TextState = CreateTextState(row, segment, record);
            fragment.Segments.Add(segment);
        }
    }

    /// <summary>
    /// Inserted rows are always wrapped; deleted rows are wrapped only with ShowDeletedContent on,
    /// and not-modified rows with style changes only with DetectStyleChanges on. Only inserted and
    /// deleted rows go into markedRows, and Dictionary.Add throws if that index is already present.
    /// The trace shows at most the first 30 characters of the wrapped caption.
    /// </summary>
    internal void MarkItem(IRecordSet record, Dictionary<int, StyleChangeBase> markedRows, int index)
    {
        StyleChangeBase row = record.Rows()[index];
        var options = state.GetCompareOptions();

        if (row.GetChangeType() == ChangeType.Inserted)
        {
            row.Caption(options.InsertedItemStyle.StartStringSeparator + row.Caption() + options.InsertedItemStyle.EndStringSeparator);
            if (markedRows != null)
            {
                markedRows.Add(index, row);
            }
            LoggerHub.LogTrace("Run (" + row.Caption().Substring(0, Math.Min(30, row.Caption().Length)) + ") was marked as Inserted.");
            return;
        }

        if (options.ShowDeletedContent && row.GetChangeType() == ChangeType.Deleted)
        {
            row.Caption(options.DeletedItemStyle.StartStringSeparator + row.Caption() + options.DeletedItemStyle.EndStringSeparator);
            if (markedRows != null)
            {
                markedRows.Add(index, row);
            }
            LoggerHub.LogTrace("Run (" + row.Caption().Substring(0, Math.Min(30, row.Caption().Length)) + ") was marked as Deleted.");
            return;
        }

        if (row.GetChangeType() == ChangeType.NotModified)
        {
            if (row.GetStyleChanges() != null && row.GetStyleChanges().Length != 0 && options.DetectStyleChanges)
            {
                row.Caption(options.ChangedItemStyle.StartStringSeparator + row.Caption() + options.ChangedItemStyle.EndStringSeparator);
                LoggerHub.LogTrace("Run (" + row.Caption().Substring(0, Math.Min(30, row.Caption().Length)) + ") was marked as Modified.");
            }
        }
    }

    /// <summary>
    /// Starts from the row's own formatting, then overrides color and styling for the first
    /// matching case. The cases are: inserted; deleted with ShowDeletedContent; a style change; or
    /// a not-modified row in a modified record that has record-level style changes, with
    /// MarkChangedContent and DetectStyleChanges on. A deleted row with ShowDeletedContent off
    /// falls through to the style checks and otherwise keeps its own formatting.
    /// </summary>
    private TextState CreateTextState(StyleChangeBase row, TextSegment segment, IRecordSet record)
    {
        var options = state.GetCompareOptions();
        ITextRunFormat format = (ITextRunFormat)(object)row.GetFormatting();

        // A line spacing of 0 is treated as unset and becomes 1.2. The font is looked up with no
        // options, so a missing font falls back to Arial.
        TextState textState = new TextState
        {
            FontSize = format.FontSize,
            Font = FindFont(format.FontName, null),
            ForegroundColor = ToPdfColor(format.ForegroundColor),
            Subscript = format.Subscript,
            Superscript = format.Superscript,
            StrikeOut = format.Strikeout,
            Underline = format.Underline,
            LineSpacing = format.LineSpacing == 0f ? 1.2f : format.LineSpacing
        };

        if (row.GetChangeType() == ChangeType.Inserted)
        {
            textState.ForegroundColor = PdfColor.FromRgb(options.InsertedItemStyle.FontColor);
            ApplyStyle(textState, options.InsertedItemStyle);
        }
        else if (row.GetChangeType() == ChangeType.Deleted && options.ShowDeletedContent)
        {
            textState.ForegroundColor = PdfColor.FromRgb(options.DeletedItemStyle.FontColor);
            ApplyStyle(textState, options.DeletedItemStyle);
        }
        else
        {
            bool styleChanged = false;
            if (row.GetStyleChanges() != null)
            {
                // Both cases need a non-null style change array on the row. The second case marks
                // every row of a StyleChanged record, even a row whose array is empty.
                styleChanged = (row.GetChangeType() == ChangeType.NotModified
                        && row.GetStyleChanges().Length != 0
                        && options.DetectStyleChanges)
                    || (options.DetectStyleChanges && record.GetChangeType() == ChangeType.StyleChanged);
            }

            if (styleChanged)
            {
                textState.ForegroundColor = PdfColor.FromRgb(options.ChangedItemStyle.FontColor);
                ApplyStyle(textState, options.ChangedItemStyle);
            }
            else if (row.GetChangeType() == ChangeType.NotModified
                && record.GetChangeType() == ChangeType.Modified
                && record.GetStyleChanges() != null
                && record.GetStyleChanges().Length != 0
                && options.MarkChangedContent
                && options.DetectStyleChanges)
            {
                textState.ForegroundColor = PdfColor.FromRgb(options.ChangedItemStyle.FontColor);
                ApplyStyle(textState, options.ChangedItemStyle);
            }
        }

        if (format.IsHyperlink)
        {
            segment.Hyperlink = new DraneZo.WebHyperlink(format.HyperlinkUrl);
        }

        // When coordinates are calculated, the string form of the final foreground color is stored
        // as the row's label.
        if (options.CalculateCoordinates)
        {
            row.Label(textState.ForegroundColor.ToString());
        }

        return textState;
    }

    private static PdfColor ToPdfColor(System.Drawing.Color color)
    {
        return PdfColor.FromArgb(color.A, color.R, color.G, color.B);
    }

    /// <summary>
    /// Underline and strikeout can only be switched on here, never cleared. The background is set
    /// only when the style has a non-empty highlight color.
    /// </summary>
    private static void ApplyStyle(TextState textState, StyleSettings style)
    {
        textState.ForegroundColor = PdfColor.FromRgb(style.FontColor);
        if (!style.HighlightColor.IsEmpty)
        {
            textState.BackgroundColor = PdfColor.FromRgb(style.HighlightColor);
        }
        if (style.IsUnderline)
        {
            textState.Underline = true;
        }
        if (style.IsStrikethrough)
        {
            textState.StrikeOut = true;
        }
        // When both bold and italic are set, the italic assignment combines them.
        if (style.IsBold)
        {
            textState.FontStyle = FontStyles.Bold;
        }
        if (style.IsItalic)
        {
            textState.FontStyle = style.IsBold ? FontStyles.Bold | FontStyles.Italic : FontStyles.Italic;
        }
    }

    /// <summary>
    /// A null name looks up Arial directly. If the lookup throws FontNotFoundException, the first
    /// tag of the options is tried, or Arial when options is null; that second lookup is outside
    /// the try, so its failure reaches the caller.
    /// </summary>
    internal static Font FindFont(string fontName, ComparisonOptionsBase options)
    {
        Font font;
        try
        {
            font = fontName != null ? FontRepository.FindFont(fontName) : FontRepository.FindFont("Arial");
        }
        catch (DraneZo.FontNotFoundException)
        {
            font = FontRepository.FindFont(options != null ? options.Tags()[0] : "Arial");
        }
        return font;
    }
}
