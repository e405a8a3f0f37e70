/*
 * Describes a run of rows from start (inclusive) to end (exclusive), together with a padding, an
 * index and a source. GetMaxWidth finds the largest right span among those rows. ApplyWidths uses
 * that width to rewrite qualifying ranges in the worksheet's aiff list. start and end default to
 * 0, so ApplyWidths does nothing until they are set.
 */
using System.Drawing.Text;
using System.Windows.Forms;

internal sealed class SpanLayout {
    private int index = -1;

    private int start;

    private int end;

    private int padding;

    private int span;

    private px source;

    internal CellFormat7 format;

    public SpanLayout(int a, px b)
    {
        index = a;
        source = b;
    }

    internal int GetMaxWidth(Worksheet2 a)
    {
        int num = 0;
        for (int i = start; i < end; i++)
        {
            Row row = a.aify()[i];
            if (row.GetRightSpan() > num)
            {
                num = row.GetRightSpan();
            }
        }
        return num;
    }

    /// <summary>
    /// Returns early when the index is negative, the padding is not positive, or the width is 0.
    /// Each qualifying range is passed to auae with its inclusive extents, then reinserted through
    /// auad with a recomputed bhlz. For example, with bhly 2, bhlz 4, padding 5 and width 10, the
    /// extent is 3 and num3 is 2, so bhlz becomes 10.
    /// </summary>
    internal void ApplyWidths(Worksheet2 a)
    {
        int num = GetMaxWidth(a);
        if (index < 0 || padding <= 0 || num == 0)
        {
            return;
        }
        int count = a.aiff.Count;
        for (int i = 0; i < count; i++)
        {
            CellRange6 range = a.aiff[i];
            if (range.bhlw < start || range.bhlx > end || range.bhlz >= num || source.nyv()[range.bhlw] != null || source.nyv()[range.bhlx] != null)
            {
                continue;
            }
            a.aiff.auae(range.bhlw, range.bhly, range.bhlx - range.bhlw + 1, range.bhlz - range.bhly + 1);
            int num2 = range.bhlz - range.bhly + 1;
            int num3 = 0;
            if (num2 <= padding)
            {
                num3 = padding - num2;
            }
            range.bhlz = range.bhly + num - num3;
            a.aiff.auad(range);
            // Stepping i and count back means the same slot is examined again, and the loop ends
            // one entry earlier.
            i--;
            count--;
        }
    }

    internal int GetPadding() => padding;

    internal void SetPadding(int a)
    {
        padding = a;
    }

    internal int GetIndex() => index;

    internal int GetStart() => start;

    internal void SetStart(int a)
    {
        start = a;
    }

    internal int GetEnd() => end;

    internal void SetEnd(int a)
    {
        end = a;
    }

    internal int GetSpan() => span;

    internal void SetSpan(int a)
    {
        span = a;
    }
}
