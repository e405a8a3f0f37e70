/*
 * Groups text runs into lines keyed by run id and keeps per-line totals as runs arrive. AddRun
 * creates a line on its id's first use, raises its stored width and its left and right values, and
 * adds the rounded sum of the run's ratio and weight to a running total. It then appends the run.
 * GetItalicAdjustment reads back a line's first run to get a negative offset for italic fonts.
 */
using System.Collections.Generic;

internal sealed class TextLineCache
{
    private readonly Dictionary<int, TextRunLine> runLines = new Dictionary<int, TextRunLine>();
    private int paragraphProperty;

    public TextLineCache(int paragraphProperty)
    {
        this.paragraphProperty = paragraphProperty;
    }

    public int LineCount()
    {
        return this.runLines.Count;
    }

    public int GetItalicAdjustment(TextRun textPortionTransformation)
    {
        int dy = 0;
        // An id with no line gives an offset of 0.
        bool exists = this.runLines.ContainsKey(textPortionTransformation.GetId());
        if (exists)
        {
            // Scale rises only for italic: 1.3, or 1.3×1.05 = 1.365 when also bold; bold alone
            // keeps 1 and gives no offset.
            float scale = 1;
            // Only the line's first run decides the font and text used.
            TextRun line = this.runLines[textPortionTransformation.GetId()].aihb()[0];
            if (line.GetFont().Italic)
            {
                scale *= 1.3f;
                if (line.GetFont().Bold)
                {
                    scale *= 1.05f;
                }
            }

            if (scale > 1 && line.GetText().Length > 0)
            {
                // Example: flags 100, text length 10, italic only gives 100 / 10 × 0.3 = 3, so dy
                // = -3. Empty text is skipped, as it would divide by zero.
                dy -= (int) ((float) line.GetFlags()/line.GetText().Length*(scale - 1));
            }
        }

        return dy;
    }

    public TextRunLine GetLine(int index)
    {
        // Uses the dictionary indexer, so an unknown id throws KeyNotFoundException.
        return this.runLines[index];
    }

    public void RemoveLine(int fontIndex)
    {
        this.runLines.Remove(fontIndex);
    }

    public void AddRun(TextRun ths, bool emptyLines)
    {
        int key = ths.GetId();
        // Computed before the line may be created below, so it stays true for the first run of a
        // new or emptied line.
        bool firstLine = !this.runLines.ContainsKey(key) || this.runLines[key].aihb().Count == 0;
        if (!runLines.ContainsKey(key))
        {
            this.runLines.Add(key, new TextRunLine(key, ths.GetAlignment(), this.paragraphProperty));
        }
        else if (!emptyLines && !firstLine)
        {
            // When emptyLines is false, each later run adds the previous run's angle to its own
            // weight and scale.
            var lines = this.runLines[key].aihb();
            var last = lines[lines.Count - 1];
            ths.SetWeight(ths.GetWeight() + last.GetAngle());
            ths.SetScale(ths.GetScale() + last.GetAngle());
        }


        int left = ths.GetOrder();
        int right = ths.GetMode();
        // Clamps order so it never exceeds mode: order 12 with mode 8 stores 8 in both left and
        // the run.
        if (left > right)
        {
            left = right;
            ths.SetOrder(right);
        }

        int width = ths.GetEffectiveWidth();
        // Width only grows; the first run sets it outright.
        if (firstLine || this.runLines[key].aihi() < width)
        {
            this.runLines[key].aihi(width);
        }


        // Whitespace-only runs leave left and right unchanged unless emptyLines is set; otherwise
        // each keeps the largest value seen.
        var emptyLine = string.IsNullOrEmpty(ths.GetText().Trim()) && !emptyLines;
        if (!emptyLine)
        {
            if (firstLine || this.runLines[key].aihc() < left)
            {
                this.runLines[key].aihc(left);
            }
        }

        if (!emptyLine)
        {
            if (firstLine || this.runLines[key].aihf() < right)
            {
                this.runLines[key].aihf(right);
            }
        }

        TextRunLine runLine = this.runLines[key];
        // Accumulates after the weight may have been raised above, so the previous run's angle is
        // included.
        runLine.aihh(runLine.aihh() + (int) System.Math.Round(ths.GetRatio() + ths.GetWeight()));
        this.runLines[key].aihb().Add(ths);
    }
}
