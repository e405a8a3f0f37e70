/*
 * Places kashida (tatweel) stretches in words to fill extra line width. As each character is
 * scanned, AddInsertionPoint keeps the best insertion point for each word in the base class's
 * candidate map. DistributeWidth then spreads the requested width over those points. It sorts them
 * and hands out one word's kashida width at a time in turn. ClearCandidates empties the candidate
 * map and the processed-word map before another pass.
 */
using System;
using System.Collections.Generic;

internal sealed class KashidaJustifier : KashidaJustifierBase
{
    internal KashidaJustifier(IEnumerable<JustificationRun> runs, IJustificationContext context)
        : base(runs, context)
    {
    }

    /// <summary>
    /// Does nothing because SplitWidth never leaves a remainder to apply.
    /// </summary>
    protected override void ApplyRemainder(int width)
    {
    }

    /// <summary>
    /// Sends the whole width to distribution and sets the remainder to zero.
    /// </summary>
    protected override void SplitWidth(int width, out int distributedWidth, out int remainingWidth)
    {
        distributedWidth = width;
        remainingWidth = 0;
    }

    protected override void ClearCandidates()
    {
        base.GetCandidates().Clear();
        base.GetProcessedWords().Clear();
    }

    /// <summary>
    /// Example: points A (width 3) and B (width 5) sorted as [A, B], width 10: A gets 3, B reaches
    /// 8, A again reaches 11; A ends with count 2 and remainder 1.
    /// </summary>
    protected override void DistributeWidth(int width)
    {
        if (base.GetCandidates().Count == 0)
        {
            return;
        }
        KashidaPoint point = null;
        List<KashidaPoint> list = new List<KashidaPoint>();
        // Maps each point to the kashida width of its own word, so each step adds that word's
        // width.
        Dictionary<KashidaPoint, int> dictionary = new Dictionary<KashidaPoint, int>();
        foreach (JustifiedWord word in base.GetCandidates().Keys)
        {
            foreach (IKashidaCandidate candidate in base.GetCandidates()[word])
            {
                list.Add((KashidaPoint)candidate);
                dictionary[(KashidaPoint)candidate] = word.GetKashidaWidth();
            }
        }
        // Orders points by ascending priority enum value, so lower values receive kashidas first.
        list.Sort(new PriorityComparer());
        int addedWidth = 0;
        int index = 0;
        // Cycles through the sorted points, wrapping with the modulo, until the added width
        // reaches or passes the target.
        while (addedWidth < width)
        {
            point = list[index];
            point.SetCount(point.GetCount() + 1);
            addedWidth += dictionary[point];
            index = (index + 1) % list.Count;
        }
        // point stays null only when width is zero or negative, since the loop then never runs.
        if (point != null)
        {
            // The amount added past the target is recorded on the last point that received a
            // kashida.
            point.SetRemainder(addedWidth - width);
        }
    }

    protected override void OnRunProcessed(JustificationRun run)
    {
    }

    /// <summary>
    /// Tests the character against letter-group rules in a fixed order, and the first match decides
    /// the priority. Most rules set the position to index - 1, between the previous and current
    /// characters. The Seen and LeadingTatweel rules use index itself. When nothing matches, it
    /// returns None with position -1.
    /// </summary>
    private static KashidaPriority FindInsertionPoint(int length, int index, bool isContinued, char current, char previous, char next, out int position)
    {
        // True only for a word's last character when the word does not continue into a following
        // run.
        bool flag = index == length - 1 && !isContinued;
        if (index > 0 && current == '\u0640')
        {
            position = index - 1;
            return KashidaPriority.Tatweel;
        }
        // This rule checks the connection to the next character rather than the previous one, so
        // the kashida goes after the current character.
        if (index < length - 1 && ArabicLetters.IsSeenGroup(current) && KashidaJustifierBase.CanConnect(next, current))
        {
            position = index;
            return KashidaPriority.Seen;
        }
        if (KashidaJustifierBase.IsFinalHehPair(index, flag, current, previous))
        {
            position = index - 1;
            return KashidaPriority.FinalHeh;
        }
        if (KashidaJustifierBase.IsFinalDalPair(index, flag, current, previous))
        {
            position = index - 1;
            return KashidaPriority.FinalDal;
        }
        if (KashidaJustifierBase.IsAlefPair(index, current, previous))
        {
            position = index - 1;
            return KashidaPriority.Alef;
        }
        if (KashidaJustifierBase.IsFinalRehPair(index, flag, current, previous))
        {
            position = index - 1;
            return KashidaPriority.FinalReh;
        }
        if (KashidaJustifierBase.IsFinalWawPair(index, flag, current, previous))
        {
            position = index - 1;
            return KashidaPriority.FinalWaw;
        }
        if (KashidaJustifierBase.IsFinalAinPair(index, flag, current, previous))
        {
            position = index - 1;
            return KashidaPriority.FinalAin;
        }
        if (index > 0 && (ArabicLetters.IsYehGroup(current) || current == '\u0649') && KashidaJustifierBase.CanConnect(current, previous))
        {
            position = index - 1;
            return KashidaPriority.Yeh;
        }
        if (index > 0 && !flag && ArabicLetters.IsBehGroup(current) && KashidaJustifierBase.CanConnect(current, previous))
        {
            position = index - 1;
            return KashidaPriority.MedialBeh;
        }
        // Reached only for a tatweel at position 0, because the first tatweel rule requires index
        // > 0.
        if (index == 0 && current == '\u0640')
        {
            position = index;
            return KashidaPriority.LeadingTatweel;
        }
        if (flag && ArabicLetters.IsBehGroup(current) && KashidaJustifierBase.CanConnect(current, previous))
        {
            position = index - 1;
            return KashidaPriority.FinalBeh;
        }
        if (index > 0 && ArabicLetters.IsLamGroup(current) && KashidaJustifierBase.CanConnect(current, previous))
        {
            position = index - 1;
            return KashidaPriority.Lam;
        }
        if (index > 0 && ArabicLetters.IsKafGroup(current) && KashidaJustifierBase.CanConnect(current, previous))
        {
            position = index - 1;
            return KashidaPriority.Kaf;
        }
        if (index > 0 && KashidaJustifierBase.CanConnect(current, previous))
        {
            position = index - 1;
            return KashidaPriority.Connected;
        }
        position = -1;
        return KashidaPriority.None;
    }

    /// <summary>
    /// Keeps at most one point per word, the one with the lowest priority enum value; on equal
    /// values the newer point replaces the older.
    /// </summary>
    protected override void AddInsertionPoint(JustifiedWord word, int index, bool isContinued, char current, char previous, char next)
    {
        int position;
        KashidaPriority priority = KashidaJustifier.FindInsertionPoint(word.GetLength(), index, isContinued, current, previous, next, out position);
        if (priority == KashidaPriority.None)
        {
            return;
        }
        if (!base.GetCandidates().ContainsKey(word))
        {
            base.GetCandidates().Add(word, new List<IKashidaCandidate>());
        }
        IList<IKashidaCandidate> list = base.GetCandidates()[word];
        // Any list longer than one breaks the one-point-per-word rule, so this state throws.
        if (list.Count > 1)
        {
            throw new InvalidOperationException(EncryptedStrings.Get(-745697328));
        }
        KashidaPoint item = new KashidaPoint(position, priority);
        if (list.Count == 0)
        {
            list.Add(item);
        }
        else if (list.Count == 1 && ((KashidaPoint)list[0]).GetPriority() >= priority)
        {
            list[0] = item;
        }
    }

    /// <summary>
    /// Ascending by the numeric value of KashidaPriority; Math.Sign reduces the difference to -1, 0
    /// or 1.
    /// </summary>
    private sealed class PriorityComparer : IComparer<KashidaPoint>
    {
        public int Compare(KashidaPoint x, KashidaPoint y)
        {
            return Math.Sign((int)x.GetPriority() - (int)y.GetPriority());
        }
    }
}
