/*
 * Lays out one line of a paragraph. It takes runs from the front of the format's run list, appends
 * them with AppendRun while summing the width, and removes them so the next call starts where this
 * one stopped. Paragraphs that need justification are split through MeasureRun, which reports how
 * many whole runs fit and where the next run breaks; other paragraphs take runs up to the first
 * line break. Line spacing, maximum width and visibility are then set from the measured height and
 * line flags.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed class TextLayoutEngine : ScaleCalculator
{
    internal override void MeasureLine()
    {
        ArrayList runs = Format.GetRuns();
        FontSpec font = Format.GetParagraph().GetFont();
        int fullRuns = -1;
        int splitIndex = -1;
        float height = 0f;
        // Alignment value 255 counts as distributed, which later keeps the spacing on a first
        // wrapped line.
        bool isDistributed = Format.GetParagraph().GetAlignment() == 255;
        float width = 0f;
        bool wrapped = false;

        if (TextLayoutBase.RequiresJustification(Format.GetParagraph()))
        {
            wrapped = MeasureRun(font, Padding, runs, Wrapped, LineFlags, Margin, Format.GetParagraph().GetAlignment(), isDistributed, out fullRuns, out splitIndex, out Size, out height);

            // Splitting happens only when MeasureRun reports a wrap and both indexes are valid;
            // otherwise every run goes on this line.
            if (wrapped && splitIndex >= 0 && fullRuns >= 0)
            {
                // Always reads index 0, because each run is removed right after it is handled.
                for (int i = 0; i < fullRuns; i++)
                {
                    TextRun2 run = (TextRun2)runs[0];
                    if (run.Text != null && run.Text.Length > 0)
                    {
                        AppendRun(run, ref width);
                    }
                    runs.RemoveAt(0);
                }
                if (runs.Count > 0)
                {
                    TextRun2 first = (TextRun2)runs[0];
                    if (first.Text != null && first.Text.Length > 0)
                    {
                        TextRun2 head = new TextRun2();
                        // int.MaxValue means the whole run fits, so its trailing whitespace is
                        // trimmed and the run is consumed.
                        if (splitIndex == int.MaxValue)
                        {
                            first.Text = first.Text.TrimEnd(new char[0]);
                            AppendRun(first, ref width);
                            runs.RemoveAt(0);
                        }
                        else
                        {
                            // The part before splitIndex goes on this line without trailing
                            // whitespace; the rest stays at the front without leading whitespace,
                            // or is removed if nothing remains. Example: "ab cd" split at 3 puts
                            // "ab" here and leaves "cd".
                            head.Text = first.Text.Substring(0, splitIndex);
                            first.Text = first.Text.Substring(splitIndex);
                            first.Text = first.Text.TrimStart(new char[0]);
                            head.Font = first.Font;
                            head.Text = head.Text.TrimEnd(new char[0]);
                            if (first.Text.Length == 0)
                            {
                                runs.Remove(first);
                            }
                            if (head.Text.Length != 0)
                            {
                                AppendRun(head, ref width);
                            }
                        }
                    }
                    else
                    {
                        runs.RemoveAt(0);
                    }
                }
                if (runs.Count > 0)
                {
                    TextRun2 next = (TextRun2)runs[0];
                    // A line break right after the split is consumed unless line flag 0 is set.
                    if (!LineFlags[0] && next.Kind == RunKind.LineBreak)
                    {
                        runs.RemoveAt(0);
                    }
                }
            }
            else
            {
                for (int i = 0; i < runs.Count; i++)
                {
                    TextRun2 run = (TextRun2)runs[i];
                    // Empty runs are appended only when the format keeps them, and runs without a
                    // font take the paragraph font.
                    if (run.Text != null && run.Text.Length > 0 || Format.KeepEmptyRuns)
                    {
                        if (run.Font == null)
                        {
                            run.Font = font;
                        }
                        AppendRun(run, ref width);
                    }
                }
                runs.RemoveRange(0, runs.Count);
            }
        }
        else
        {
            TextMeasurer4 measurer = null;
            FontSpec lastFont = null;
            int index = 0;
            for (; index < runs.Count; index++)
            {
                TextRun2 run = (TextRun2)runs[index];
                if (run.Kind == RunKind.LineBreak)
                {
                    break;
                }
                if (run.Font == null)
                {
                    run.Font = font;
                }
                // A new measurer is fetched only when the font object changes by reference, and
                // the tallest measured run sets the line height.
                if (measurer == null || lastFont == null || (object)run.Font != (object)lastFont)
                {
                    measurer = FontCatalog2.Instance().GetMeasurer(run.Font.GetName(), run.Font.GetStyle(), false);
                    float runHeight = MeasureLine(measurer, run);
                    if (Size.Height < runHeight)
                    {
                        Size.Height = runHeight;
                    }
                    lastFont = run.Font;
                }
                if (!string.IsNullOrEmpty(run.Text) || Format.KeepEmptyRuns)
                {
                    if (run.Text != null)
                    {
                        run.Text = run.Text.Replace(StringPool.Lookup(-187751097), string.Empty);
                    }
                    AppendRun(run, ref width);
                }
            }
            // Removes the runs used plus the break that stopped the loop; with no break, index
            // equals the count and all runs go. Example: 5 runs with a break at index 2 removes 3.
            runs.RemoveRange(0, (index + 1 > runs.Count) ? runs.Count : (index + 1));
        }

        // Scales the height by 72 / PixelScale, the inverse of the scaling in
        // MeasureLine(measurer, run), then weights it by Weights[1].
        Spacing = Size.Height * 72f / FontMetricsBase.PixelScale * (float)Weights[1];
        MaxWidth = width;
        // The first line of a wrapped, non-distributed paragraph without line flag 0 gets no
        // spacing.
        if (Lines.Count == 0 && !LineFlags[0] && wrapped && !isDistributed)
        {
            Spacing = 0f;
        }
        Visible = LineFlags[0];
    }

    protected override float MeasureLine(double size, float scale)
    {
        return TextLayoutBase.MeasureHeight(size, scale);
    }

    protected override float MeasureTextHeight(string text, float size, FontStyle style)
    {
        // Always reports zero height.
        return 0f;
    }

    protected override float MeasureLine(TextMeasurer4 measurer, TextRun2 run)
    {
        // Height from the font size at scale 1, adjusted by the measurer's tracking, then scaled
        // by PixelScale / 72.
        return measurer.ApplyTracking(MeasureLine(run.Font.GetSize(), 1f)) * FontMetricsBase.PixelScale / 72f;
    }
}
