/*
 * Walks a sequence of layout items and, for each text chunk, finds characters in the Arabic
 * joining range and passes each one with its joining neighbours to a subclass for shaping. Process
 * clears the two tables exposed by GetRunGlyphs and GetLookupTable, then sends break items to
 * ApplyBreak, every other item to ProcessItem, and text items also to ShapeRuns. ShapeAt turns an
 * absolute point into a page and an offset on that page, then applies the left join and the right
 * join. The static predicates sort one cluster position into joining cases by combining
 * ArabicLetterTypes groups with IsJoiningLetter, and each returns false at index 0.
 */
using System.Collections.Generic;

internal abstract class ArabicShapingBase
{
    /// <summary>
    /// Returned by GetRunGlyphs and emptied at the start of every Process call; no code in this
    /// class adds entries.
    /// </summary>
    private readonly IDictionary<Chunk2, IList<SegmentInfo>> segmentsByChunk;
    private readonly IDictionary<RunKey, GlyphGroup> glyphGroups;

    private readonly IEnumerable<ItemSource> items;

    protected readonly LayoutOptions4 options;

    protected abstract void ResolveSpan(int point, out int page, out int pointOnPage);

    protected abstract void ApplyLeftJoin(int pointOnPage);

    protected abstract void ApplyRightJoin(int page);

    protected abstract void ApplyBreak();

    protected abstract void ProcessItem(ItemSource node);

    protected abstract void ShapeRun(Chunk2 bidiData, int index, bool prevBreak, char c, char prevC, char nextC);

    internal ArabicShapingBase(IEnumerable<ItemSource> nodes, LayoutOptions4 layoutOptions)
    {
        this.items = nodes;
        this.options = layoutOptions;

        this.segmentsByChunk = new Dictionary<Chunk2, IList<SegmentInfo>>();

        this.glyphGroups = new Dictionary<RunKey, GlyphGroup>();
    }

    internal IDictionary<Chunk2, IList<SegmentInfo>> GetRunGlyphs()
    {
        return this.segmentsByChunk;
    }

    internal IDictionary<RunKey, GlyphGroup> GetLookupTable()
    {
        return this.glyphGroups;
    }

    internal void Process()
    {
        // Both tables are cleared first so that each Process pass starts empty and keeps no
        // results from an earlier pass.
        this.GetRunGlyphs().Clear();

        this.GetLookupTable().Clear();

        foreach (ItemSource node in items)
        {
            // A break item goes only to ApplyBreak and is neither passed to ProcessItem nor
            // shaped.
            if (node.GetSource() == ItemKind.Break)
            {
                ApplyBreak();
            }
            else
            {
                ProcessItem(node);

                // Only Text items are cast to Chunk2 and shaped; Embedded and other kinds stop
                // after ProcessItem.
                if (node.GetSource() != ItemKind.Embedded && node.GetSource() == ItemKind.Text)
                {
                    ShapeRuns((Chunk2)node);
                }
            }
        }
    }

    internal void ShapeAt(int point)
    {
        // The offset on the page drives the left join and the page drives the right join, and the
        // left join runs first.
        ResolveSpan(point, out int page, out int pointOnPage);

        ApplyLeftJoin(pointOnPage);
        ApplyRightJoin(page);
    }

    protected virtual void ShapeRuns(Chunk2 bidiData)
    {
        // When bcat() returns false the chunk is left unshaped.
        if (!bidiData.bcat())
        {
            return;
        }

        for (int index = 0; index < bidiData.bcau(); index++)
        {
            // prevC is the last char of the previous cluster. It is 0 at the first cluster, or
            // when the previous cluster is a two-char ligature cluster, so a letter after such a
            // cluster is treated as having no previous neighbour.
            int prevC = (index == 0) || IsLigatureCluster(bidiData, index - 1) ? 0 : bidiData[index - 1][bidiData[index - 1].Length - 1];

            // A cluster of more than one char sets this flag, which reaches ShapeRun as prevBreak
            // and the predicates as multiCharTerm.
            bool multiCharTerm = bidiData[index].Length > 1;

            int firstChar = bidiData[index][0];

            // nextC is 0 at the last cluster and also whenever the current cluster holds several
            // chars.
            int nextC = (index == bidiData.bcau() - 1) || multiCharTerm ? 0 : bidiData[index + 1][0];

            // Only the first char of a cluster is tested. If it lies outside the joining range, c
            // becomes 0 and the check below skips the cluster.
            char c = (char)(ArabicLetterTypes.IsJoiningRangeChar((char)firstChar) ? (ushort)firstChar : 0);

            // Neighbours outside the joining range are turned into 0, so ShapeRun gets 0 to mean
            // "no joining neighbour". For example, index 0 always yields prevC0 = 0.
            char prevC0 = (char)((index > 0 && ArabicLetterTypes.IsJoiningRangeChar((char)prevC)) ? (ushort)prevC : 0);

            char nextC0 = (char)((index < bidiData.bcau() - 1 && ArabicLetterTypes.IsJoiningRangeChar((char)nextC)) ? (ushort)nextC : 0);

            if (c != 0)
            {
                ShapeRun(bidiData, index, multiCharTerm, c, prevC0, nextC0);
            }
        }
    }

    /// <summary>
    /// True only for a cluster of exactly two chars whose first is in group Q and whose second is
    /// alif-like.
    /// </summary>
    private bool IsLigatureCluster(Chunk2 bidiData, int index)
    {
        return bidiData[index].Length == 2
            && ArabicLetterTypes.IsJoiningGroupQ((char)bidiData[index][0])
            && ArabicLetterTypes.IsAlifLikeChar((char)bidiData[index][1]);
    }

    /// <summary>
    /// The candidate must be in the joining range and must pass char.IsLetter. After that the
    /// result depends only on whether firstClusterCh falls in the fixed code-point list. For
    /// example, 1580 is inside 1578–1582 and gives true, while 1583 falls between 1582 and 1587 and
    /// gives false.
    /// </summary>
    internal static bool IsJoiningLetter(char curCandidateCh, char firstClusterCh)
    {
        if (!ArabicLetterTypes.IsJoiningRangeChar(curCandidateCh))
        {
            return false;
        }

        if (!char.IsLetter(curCandidateCh))
        {
            return false;
        }

        if ((firstClusterCh == 1576)
            || ((1578 <= firstClusterCh) && (firstClusterCh <= 1582))
            || ((1587 <= firstClusterCh) && (firstClusterCh <= 1607))
            || (firstClusterCh == 1609)
            || (firstClusterCh == 1610)
            || ((1656 <= firstClusterCh) && (firstClusterCh <= 1671))
            || ((1690 <= firstClusterCh) && (firstClusterCh <= 1729))
            || ((1731 <= firstClusterCh) && (firstClusterCh <= 1738))
            || ((1740 <= firstClusterCh) && (firstClusterCh <= 1747))
            || ((1786 <= firstClusterCh) && (firstClusterCh <= 1788)))
        {
            return true;
        }

        return false;
    }

    protected static bool IsLeftJoining(int index, bool multiCharTerm, char curC, char firstClusterCh)
    {
        if (index == 0)
        {
            return false;
        }

        // && binds tighter than ||, so group M qualifies whatever multiCharTerm is, while groups
        // N, O and P qualify only when multiCharTerm is true.
        if (ArabicLetterTypes.IsJoiningGroupM(curC) || (ArabicLetterTypes.IsJoiningGroupN(curC) || ArabicLetterTypes.IsJoiningGroupO(curC) || ArabicLetterTypes.IsJoiningGroupP(curC)) && multiCharTerm)
        {
            if (IsJoiningLetter(curC, firstClusterCh))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Requires an interior position: with totalCount 3, only index 1 can pass. The next char must
    /// be in group J/K or group L, or be code 1609.
    /// </summary>
    protected static bool IsMedialJoin(int index, int totalCount, char curC, char firstClusterCh, char nextC)
    {
        if (index > 0 && index < totalCount - 1 && ArabicLetterTypes.IsJoiningGroupI(curC))
        {
            if (ArabicLetterTypes.IsJoiningGroupJOrK(nextC) || ArabicLetterTypes.IsJoiningGroupL(nextC) || nextC == 1609)
            {
                if (IsJoiningLetter(curC, firstClusterCh))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike the other predicates, this one tests prevC rather than the current char, for both
    /// group E and IsJoiningLetter.
    /// </summary>
    protected static bool IsFinalJoin(int index, char prevC, char firstClusterCh)
    {
        if (index > 0 && ArabicLetterTypes.IsJoiningGroupE((int)prevC) && IsJoiningLetter(prevC, firstClusterCh))
        {
            return true;
        }

        return false;
    }

    protected static bool IsInitialJoin(int index, bool multiCharTerm, char curC, char firstClusterCh)
    {
        if (index > 0 && ArabicLetterTypes.IsJoiningGroupH(curC) && multiCharTerm && IsJoiningLetter(curC, firstClusterCh))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Group D passes on its own, while group G passes only for multi-char clusters.
    /// </summary>
    protected static bool IsRightJoining(int index, bool multiCharTerm, char curC, char firstClusterCh)
    {
        if (index > 0)
        {
            if (ArabicLetterTypes.IsJoiningGroupD((int)curC) || (ArabicLetterTypes.IsJoiningGroupG(curC) && multiCharTerm))
            {
                if (IsJoiningLetter(curC, firstClusterCh))
                {
                    return true;
                }
            }
        }

        return false;
    }

    protected static bool IsDualJoiningEnd(int index, bool multiCharTerm, char curC, char firstClusterCh)
    {
        if (index > 0 && ArabicLetterTypes.IsJoiningGroupF(curC) && multiCharTerm && IsJoiningLetter(curC, firstClusterCh))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Groups D and E pass on their own, while group F needs multiCharTerm.
    /// </summary>
    protected static bool IsLeftJoinable(int index, bool multiCharTerm, char curC, char firstClusterCh)
    {
        if (index > 0)
        {
            if (ArabicLetterTypes.IsJoiningGroupD((int)curC) || ArabicLetterTypes.IsJoiningGroupE((int)curC) || (ArabicLetterTypes.IsJoiningGroupF(curC) && multiCharTerm))
            {
                if (IsJoiningLetter(curC, firstClusterCh))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Alif-like chars pass on their own, while groups Q, R and S need multiCharTerm.
    /// </summary>
    protected static bool IsRightJoinable(int index, bool multiCharTerm, char curC, char firstClusterCh)
    {
        if (index > 0)
        {
            if (ArabicLetterTypes.IsAlifLikeChar(curC) || ((ArabicLetterTypes.IsJoiningGroupQ(curC) || ArabicLetterTypes.IsJoiningGroupR(curC) || ArabicLetterTypes.IsJoiningGroupS(curC)) && multiCharTerm))
            {
                if (IsJoiningLetter(curC, firstClusterCh))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
