/*
 * Spreads extra line width over Arabic text at joining points. ShapeRun receives a character with
 * its neighbours and asks FindBreak for a break kind and gap position. It keeps at most one
 * BreakCandidate per chunk in the shared run-glyph map. ApplyRightJoin spends the requested width
 * over all stored candidates in order of break kind. ApplyBreak clears the map and the lookup
 * table so the next line starts empty.
 */
using System;
using System.Collections.Generic;

internal sealed class TextJustifier : ArabicShapingBase
{
    internal TextJustifier(IEnumerable<ItemSource> items, LayoutOptions4 options) : base(items, options)
    {
    }

    protected override void ApplyLeftJoin(int width)
    {
    }

    protected override void ResolveSpan(int index, out int start, out int length)
    {
        start = index;
        length = 0;
    }

    protected override void ApplyBreak()
    {
        this.GetRunGlyphs().Clear();
        this.GetLookupTable().Clear();
    }

    protected override void ApplyRightJoin(int width)
    {
        // Candidates are lengthened round-robin, each step adding the width of that candidate's
        // chunk, until the total reaches width; the last one touched stores the overshoot as its
        // offset. Example: width 10 with A (chunk width 4) and B (3): A gets 1 (4), B 1 (7), A 2
        // (11), and A's offset is 1. Nothing happens without candidates.
        bool flag = this.GetRunGlyphs().Count == 0;
        if (!flag)
        {
            List<BreakCandidate> list = new List<BreakCandidate>();
            Dictionary<BreakCandidate, int> dictionary = new Dictionary<BreakCandidate, int>();
            foreach (Chunk2 key in this.GetRunGlyphs().Keys)
            {
                foreach (SegmentInfo segment in this.GetRunGlyphs()[key])
                {
                    list.Add((BreakCandidate)segment);
                    dictionary[(BreakCandidate)segment] = key.GetWidth();
                }
            }
            // List.Sort is not stable, so candidates of equal kind may come out in any order.
            list.Sort(new TextJustifier.ByPenalty());
            int num = 0;
            BreakCandidate candidate = null;
            int num2 = 0;
            while (num < width)
            {
                candidate = list[num2];
                BreakCandidate candidate2 = candidate;
                int num3 = candidate2.GetLength();
                candidate2.SetLength(num3 + 1);
                num += dictionary[candidate];
                num2 = (num2 + 1) % list.Count;
            }
            bool flag2 = candidate != null;
            if (flag2)
            {
                candidate.SetOffset(num - width);
            }
        }
    }

    protected override void ProcessItem(ItemSource item)
    {
    }

    /// <summary>
    /// Tries break kinds in a fixed priority and returns the first that applies. The position is
    /// index - 1, the gap before current, except for SeenGroup and LeadingTatweel (index) and None
    /// (-1). flag is true only for the chunk's last character when the text does not continue.
    /// </summary>
    private static BreakKind FindBreak(int length, int index, bool continues, char current, char previous, char next, out int position)
    {
        bool flag = index == length - 1 && !continues;
        bool flag2 = index > 0 && current == '\u0640';
        if (flag2)
        {
            position = index - 1;
            return BreakKind.Tatweel;
        }
        flag2 = (index < length - 1 && ArabicLetterTypes.IsJoiningGroupA((int)current) && ArabicShapingBase.IsJoiningLetter(next, current));
        if (flag2)
        {
            position = index;
            return BreakKind.SeenGroup;
        }
        flag2 = ArabicShapingBase.IsRightJoining(index, flag, current, previous);
        if (flag2)
        {
            position = index - 1;
            return BreakKind.RightJoining;
        }
        flag2 = ArabicShapingBase.IsInitialJoin(index, flag, current, previous);
        if (flag2)
        {
            position = index - 1;
            return BreakKind.InitialJoin;
        }
        flag2 = ArabicShapingBase.IsFinalJoin(index, current, previous);
        if (flag2)
        {
            position = index - 1;
            return BreakKind.FinalJoin;
        }
        flag2 = ArabicShapingBase.IsRightJoinable(index, flag, current, previous);
        if (flag2)
        {
            position = index - 1;
            return BreakKind.RightJoinable;
        }
        flag2 = ArabicShapingBase.IsDualJoiningEnd(index, flag, current, previous);
        if (flag2)
        {
            position = index - 1;
            return BreakKind.DualJoiningEnd;
        }
        flag2 = ArabicShapingBase.IsLeftJoining(index, flag, current, previous);
        if (flag2)
        {
            position = index - 1;
            return BreakKind.LeftJoining;
        }
        flag2 = (index > 0 && (ArabicLetterTypes.IsJoiningGroupJOrK(current) || current == '\u0649') && ArabicShapingBase.IsJoiningLetter(current, previous));
        if (flag2)
        {
            position = index - 1;
            return BreakKind.YehOrKaf;
        }
        flag2 = (index > 0 && !flag && ArabicLetterTypes.IsJoiningGroupB((int)current) && ArabicShapingBase.IsJoiningLetter(current, previous));
        if (flag2)
        {
            position = index - 1;
            return BreakKind.MedialGroupB;
        }
        // A tatweel at index 0 only reaches this test, since the first check needs index > 0.
        flag2 = (index == 0 && current == '\u0640');
        if (flag2)
        {
            position = index;
            return BreakKind.LeadingTatweel;
        }
        flag2 = (flag && ArabicLetterTypes.IsJoiningGroupB((int)current) && ArabicShapingBase.IsJoiningLetter(current, previous));
        if (flag2)
        {
            position = index - 1;
            return BreakKind.FinalGroupB;
        }
        flag2 = (index > 0 && ArabicLetterTypes.IsJoiningGroupC((int)current) && ArabicShapingBase.IsJoiningLetter(current, previous));
        if (flag2)
        {
            position = index - 1;
            return BreakKind.GroupC;
        }
        flag2 = (index > 0 && ArabicLetterTypes.IsJoiningGroupQ(current) && ArabicShapingBase.IsJoiningLetter(current, previous));
        if (flag2)
        {
            position = index - 1;
            return BreakKind.GroupQ;
        }
        flag2 = (index > 0 && ArabicShapingBase.IsJoiningLetter(current, previous));
        if (flag2)
        {
            position = index - 1;
            return BreakKind.Joining;
        }
        position = -1;
        return BreakKind.None;
    }

    /// <summary>
    /// The first candidate for a chunk is stored. A later one replaces it when the stored kind is
    /// greater than or equal to the new kind, so the lowest kind wins and ties go to the later
    /// character.
    /// </summary>
    protected override void ShapeRun(Chunk2 chunk, int index, bool continues, char current, char previous, char next)
    {
        int num;
        BreakKind kind = TextJustifier.FindBreak(chunk.GetLength(), index, continues, current, previous, next, out num);
        bool flag = kind == BreakKind.None;
        if (!flag)
        {
            bool flag2 = !this.GetRunGlyphs().ContainsKey(chunk);
            if (flag2)
            {
                this.GetRunGlyphs().Add(chunk, new List<SegmentInfo>());
            }
            IList<SegmentInfo> list = this.GetRunGlyphs()[chunk];
            // A list already holding two entries breaks the one-per-chunk rule.
            bool flag3 = list.Count > 1;
            if (flag3)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076976198));
            }
            BreakCandidate candidate = new BreakCandidate(num, kind);
            bool flag4 = list.Count == 0;
            if (flag4)
            {
                list.Add(candidate);
            }
            else
            {
                bool flag5 = list.Count == 1 && ((BreakCandidate)list[0]).GetKind() >= kind;
                if (flag5)
                {
                    list[0] = candidate;
                }
            }
        }
    }

    private sealed class ByPenalty : IComparer<BreakCandidate>
    {
        public ByPenalty()
        {
        }

        /// <summary>
        /// Orders by BreakKind value ascending, with Math.Sign keeping results to -1, 0 or 1.
        /// </summary>
        public int Compare(BreakCandidate first, BreakCandidate second)
        {
            return Math.Sign((int)first.GetKind() - (int)second.GetKind());
        }
    }
}
