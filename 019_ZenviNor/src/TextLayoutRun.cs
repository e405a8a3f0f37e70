/*
 * Groups text layout items into one run standing for a line, and caches its total width, its width
 * without trailing blanks, and its line count when the run is constructed. SplitLines breaks a run
 * flagged for wrapping into several runs whose summed item widths fit a given width, recursing on
 * the remainder. FlattenItems joins the items of several runs back into one list.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class TextLayoutRun
{
    private int line;

    private List<TextLayout6> formatParamList;

    private bool isNextLine;

    private float lineWidth;

    private int lineCount;

    private int trailingWidth;

    public TextLayoutRun(List<TextLayout6> formatParamList, int line, bool isNextLine)
    {
        this.formatParamList = formatParamList;
        this.line = line;
        this.isNextLine = isNextLine;

        // These values are computed once from the list as it is at this point, so later changes to
        // that list are not reflected in them.
        this.SetLineWidth(this.CalculateLineWidth());
        this.SetTrailingWidth(this.CalculateTrailingWidth());
        this.SetLineCount(this.CalculateLineCount());
    }

    public override string ToString()
    {
        string str = string.Empty;
        for (int i = 0; i < this.formatParamList.Count; i++)
        {
            str += this.formatParamList[i].GetText();
        }

        return str;
    }

    public float GetWidth()
    {
        return this.lineWidth;
    }

    private void SetLineWidth(float lineWidth)
    {
        this.lineWidth = lineWidth;
    }

    public int GetLineCount()
    {
        return this.lineCount;
    }

    private void SetLineCount(int lineCount)
    {
        this.lineCount = lineCount;
    }

    public int GetTrailingWidth()
    {
        return this.trailingWidth;
    }

    private void SetTrailingWidth(int trailingWidth)
    {
        this.trailingWidth = trailingWidth;
    }

    public int GetItemCount()
    {
        return this.formatParamList.Count;
    }

    public static List<TextLayout6> FlattenItems(List<TextLayoutRun> runs)
    {
        List<TextLayout6> items = new List<TextLayout6>();
        foreach (TextLayoutRun run in runs)
        {
            items.AddRange(run.formatParamList);
        }

        return items;
    }

    public static List<TextLayoutRun> SplitLines(TextLayoutRun run, Size size)
    {
        List<TextLayout6> items = RenderBoundsHelper.TrimTrailing(run.formatParamList);
        List<TextLayoutRun> result = new List<TextLayoutRun>();
        // The count check uses the untrimmed list, so a run with at most one item, or one not
        // flagged for wrapping, is returned unchanged.
        if (run.formatParamList.Count <= 1 || !run.isNextLine)
        {
            result.Add(run);
            return result;
        }

        int width = 0;
        for (int i = 0; i < items.Count; i++)
        {
            int nextLine = run.line + i;
            TextLayout6 item = items[i];
            width += item.GetLineWidth();
            // Example with widths 30, 40 and 50 and a limit of 60: the running total reaches 70 at
            // item 1, so [30] is split off and [40, 50] recurses, giving [40] and then [50]. The i
            // != 0 guard keeps a single item wider than the limit on its own line instead of
            // producing an empty head.
            if (width > size.Width && i != 0)
            {
                TextLayoutRun head = new TextLayoutRun(items.GetRange(0, i), 0, true);
                items.RemoveRange(0, i);
                List<TextLayoutRun> rest = SplitLines(new TextLayoutRun(items, nextLine, true), size);
                result.Add(head);
                result.AddRange(rest);
                return result;
            }
        }

        // When every item fits, the original untrimmed run is returned.
        result.Add(run);
        return result;
    }

    private int CalculateLineCount()
    {
        double height = 0;
        foreach (TextLayout6 cadParameterText in this.formatParamList)
        {
            height += cadParameterText.GetOffset();
        }

        // The summed offsets are truncated and one is added: offsets 0.5 and 1.0 give 2, and an
        // empty list gives 1.
        return ((int) height + 1);
    }

    private float CalculateLineWidth()
    {
        float lineWidth = 0;
        foreach (TextLayout6 cadParameterText in this.formatParamList)
        {
            lineWidth += cadParameterText.GetLineWidth();
        }

        return lineWidth;
    }

    private int CalculateTrailingWidth()
    {
        int charCount = 0;
        bool flag = false;
        // Scanning from the end, blank items are skipped until the first non-blank one, and every
        // item from there on is counted; for example, widths [10, 5 blank] give 10.
        for (int i = this.formatParamList.Count - 1; i >= 0; i--)
        {
            TextLayout6 cadParameterText = this.formatParamList[i];
            if (!RenderBoundsHelper.IsBlank(cadParameterText) || flag)
            {
                charCount += cadParameterText.GetLineWidth();
                flag = true;
            }
        }

        return charCount;
    }
}
