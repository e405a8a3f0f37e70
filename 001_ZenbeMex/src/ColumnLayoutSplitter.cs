/*
 * Decides whether a list of paragraphs, read through dmar(), is laid out in two columns, and
 * splits it into ParagraphBoundsGroup blocks. IsTwoColumnLayout needs exactly two distinct left
 * edges and bottoms that are close, while rights and tops are not all close. SplitIntoColumns
 * finds the first paragraph on the larger left edge. If that paragraph comes first, a block starts
 * at each paragraph on that edge. Otherwise the leading paragraphs form one block, and the rest
 * are reset, reloaded and passed to amnj(). The leftEdges cache ties both paths together and must
 * be cleared whenever the list changes.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex.Layout;

#endregion Usings

/// <remarks>
///     <para>
///         This class is used when analysing of 2-column text.
///     </para>
///     <para>
///         Completes an ordinary block if there were 2 columns with the same Lefts in a block.
///         Also splits an ordinary block if firstly there were 2 columns with the same Lefts
///         and there was a column with the different Left in the end.
///     </para>
/// </remarks>
/// <threadsafety instance="true" />
internal sealed class ColumnLayoutSplitter : LayoutBase5
{
    /// <summary>
    /// Filled lazily by GetLeftEdges and cleared by Reset, so it always describes the list that
    /// dmar() currently holds.
    /// </summary>
    private ICollection<float> leftEdges;

    internal ColumnLayoutSplitter()
    {
        Reset();
    }

    public override void Reset()
    {
        base.Reset();
        // Clearing this matters in SplitIntoColumns, which reloads dmar() with a shorter list;
        // otherwise the old left edges would be reused.
        leftEdges = null;
    }

    protected override IReadOnlyCollection<ParagraphBoundsGroup> SplitIntoColumns()
    {
        var blocks = new List<ParagraphBoundsGroup>();

        // Max throws on an empty sequence, so the list must hold at least one paragraph here.
        float maxLeftColumn = GetLeftEdges().Max();

        var startIndexOfMaxLeftColumn = dmar().FindIndex(x => FloatComparer.ztq(x.ComputeLeftBounds().Left, maxLeftColumn));

        if (startIndexOfMaxLeftColumn == 0)
        {
            var blockForEnd = new ParagraphBoundsGroup();
            foreach (Paragraph2 wordUnit in dmar())
            {
                // A paragraph on the larger edge closes the current block, but not while that
                // block is still empty. For example, lefts 300, 50, 50, 300, 50 give the blocks
                // [300, 50, 50] and [300, 50].
                if (FloatComparer.ztq(wordUnit.ComputeLeftBounds().Left, maxLeftColumn, 2d) && blockForEnd.emry().Count > 0)
                {
                    blocks.Add(blockForEnd);
                    blockForEnd = new ParagraphBoundsGroup();
                }
                blockForEnd.dxup(wordUnit);
            }

            blocks.Add(blockForEnd);
            return blocks;
        }

        // The larger-edge column does not start the list, so everything before it becomes one
        // plain block.
        var blockForOrinary = new ParagraphBoundsGroup();

        var firstBlockUnits = dmar().Take(startIndexOfMaxLeftColumn);

        blockForOrinary.dxup(firstBlockUnits);
        blocks.Add(blockForOrinary);

        var secondBlockWordUnits = dmar().Skip(startIndexOfMaxLeftColumn)
            .ToList();

        // Reset clears the base state and leftEdges so the remaining paragraphs are analysed on
        // their own edges.
        Reset();

        dmar(secondBlockWordUnits);

        var tempList = amnj();

        blocks.AddRange(tempList);
        return blocks;
    }

    protected override bool IsTwoColumnLayout()
    {
        // The base check must pass, and the first paragraph must neither start a section nor be
        // right-to-left.
        if (!base.IsTwoColumnLayout() || dmar()[0].StartsWithSection() || dmar()[0].IsRightToLeft())
            return false;

        // For example, lefts {50, 300} with bottoms 700 and 701 pass this test. The result is then
        // true only if both the rights and the tops differ beyond the 2d tolerance.
        if (GetLeftEdges().Count == 2 && AreAllClose(dmar().Select(x => x.ComputeLeftBounds().Bottom)))
        {
            if (!AreAllClose(dmar().Select(x => x.ComputeLeftBounds().Right)))
                return !AreAllClose(dmar().Select(x => x.ComputeLeftBounds().Top));
        }

        return false;
    }

    /// <summary>
    /// Sorts the values ascending and keeps the first of each run that ztq matches. FindIndex
    /// searches from i for the first value that does not match the run's first value, and -1 ends
    /// the loop. Empty input returns the empty list.
    /// </summary>
    private static ICollection<float> GetDistinctValues(IEnumerable<float> source)
    {
        var values = source.ToList();
        if (values.Count == 0)
            return values;

        values.Sort();
        var uniqueValues = new List<float>();

        int i = 0;
        while (i >= 0)
        {
            float currentValue = values[i];
            uniqueValues.Add(currentValue);

            i = values.FindIndex(i, x => !FloatComparer.ztq(x, currentValue));
        }

        return uniqueValues;
    }

    /// <summary>
    /// Only the smallest and largest values are compared, using ztq with 2d. Fewer than two values
    /// count as close.
    /// </summary>
    private static bool AreAllClose(IEnumerable<float> source)
    {
        var values = source.ToList();

        if (values.Count < 2)
            return true;

        values.Sort();

        return FloatComparer.ztq(values[0], values[values.Count - 1], 2d);
    }

    private ICollection<float> GetLeftEdges()
    {
        return leftEdges ?? (leftEdges = GetDistinctValues(dmar().Select(x => x.ComputeLeftBounds().Left)));
    }
}
