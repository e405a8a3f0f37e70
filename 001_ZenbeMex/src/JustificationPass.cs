/*
 * Shares a line's spare width between kashida marks and space-width entries. RecordTransition
 * classifies character positions and keeps at most one mark per adjacent position in
 * KashidaEntries. TrackFont fills WidthEntries from indent elements. SplitBudget divides a budget
 * between the two groups by weight, Redistribute rescales the width entries, and Distribute hands
 * out kashida increments in priority order until its budget is used. Reset clears both base maps
 * and also the pending-block state, because lastBlock and waitingBlocks carry over between
 * TrackFont calls.
 */
using System;
using System.Collections.Generic;

/// <exclude/>
internal sealed class JustificationPass : KashidaProcessor
{
    IndentElement lastBlock;
    readonly IList<IndentElement> waitingBlocks = new List<IndentElement>();

    internal JustificationPass(IEnumerable<ValueProvider> enumerable, KashidaScope scope)
        : base(enumerable, scope)
    { }

    /// <summary>
    /// Two loops are needed because the total weight (TrailingWidth times current Size) must be
    /// summed before any size changes. Each entry then gets its truncated share: weights 6 and 4
    /// with 20 available give 12 and 8.
    /// </summary>
    protected override void Redistribute(int available)
    {
        int totalWidth = 0;
        foreach (IndentElement block in WidthEntries().Keys)
        {
            WidthValue width = WidthEntries()[block];
            totalWidth += block.TrailingWidth() * width.Size();
        }
        foreach (IndentElement block in WidthEntries().Keys)
        {
            WidthValue width = WidthEntries()[block];

            var newSize = (int)((float)(block.TrailingWidth() * width.Size()) / totalWidth * available);
            width.Size(newSize);
        }
    }

    protected override void Reset()
    {
        // Clear base data
        KashidaEntries().Clear();
        WidthEntries().Clear();
        // Clear own
        waitingBlocks.Clear();
        lastBlock = null;
    }

    protected override void SplitBudget(int budget, out int kashidaPart, out int spacePart)
    {
        kashidaPart = 0;
        spacePart = 0;

        int kashidaWeight = 0;
        foreach (ProviderBase provider in KashidaEntries().Keys)
            kashidaWeight += provider.ComputeHeight();

        int spaceWeight = 0;
        foreach (IndentElement block in WidthEntries().Keys)
            spaceWeight += block.TrailingWidth() * WidthEntries()[block].Size();

        if (spaceWeight == 0 && kashidaWeight == 0)
            return;
        if (kashidaWeight == 0)
        {
            spacePart = budget;
            return;
        }
        if (spaceWeight == 0)
        {
            kashidaPart = budget;
            return;
        }

        // Space weight counts only one fifth against kashida weight, and the float divisor makes
        // this a float division. Kashida 10 and space 50 give 10 / (10 + 10) = 0.5, so a budget of
        // 30 splits into 15 and 15; any truncation remainder goes to spaces.
        float share = kashidaWeight / (kashidaWeight + spaceWeight * 0.2f);
        kashidaPart = (int)(share * budget);
        spacePart = budget - kashidaPart;
    }

    protected override void Distribute(int budget)
    {
        if (KashidaEntries().Count == 0)
            return;

        float[] priorityStep = new float[]
        {
            float.MaxValue,
            0.5f,
            0.55f,
            0.65f,
            0.75f,
            0.85f,
            0.9f,
            0.95f
        };

        var marks = new List<KashidaMark>();
        var markWidths = new Dictionary<KashidaMark, int>();
        foreach (ProviderBase provider in KashidaEntries().Keys)
        {
            foreach (KashidaSpan span in KashidaEntries()[provider])
            {
                marks.Add((KashidaMark)span);
                markWidths[(KashidaMark)span] = provider.ComputeHeight();
            }
        }
        // Sorted by ascending priority value, so within a pass lower values receive width first
        // and are the first the budget cutoff reaches.
        marks.Sort(new ByWeightComparer());

        var positions = new float[marks.Count];

        float threshold = 0f;
        int usedWidth = 0;
        bool needMore = false;

        // Each pass gives one more kashida to every mark whose position is at or below the
        // threshold, adds its provider's ComputeHeight to usedWidth, and advances the mark by its
        // priority step. Smaller steps are therefore picked more often: steps 0.5 and 0.9 both
        // fire at 0, then the first fires at 0.5, the second at 0.9, and the first again at 1.0.
        // The next threshold is the smallest position seen, which may still be the pre-pass value,
        // giving an empty pass. The mark that reaches the budget records the overshoot through
        // Offset.
        do
        {
            float minPosition = positions[0];

            for (int i = 0; i < marks.Count; i++)
            {
                if (positions[i] <= threshold)
                {
                    KashidaMark mark = marks[i];
                    int count = mark.Count();
                    mark.SetCount(count + 1);

                    positions[i] += priorityStep[(int)marks[i].Priority()];
                    usedWidth += markWidths[marks[i]];
                    needMore = usedWidth < budget;
                    if (!needMore)
                    {
                        marks[i].Offset(usedWidth - budget);
                        break;
                    }
                }

                if (positions[i] < minPosition)
                    minPosition = positions[i];
            }

            threshold = minPosition;
        }
        while (needMore);
    }

    /// <summary>
    /// Rules are tried in a fixed order and the first match wins. Tatweel and after-seen marks sit
    /// at i, the others at i - 1, and position stays 1 when nothing matches. atLineEnd holds when i
    /// is length - 1 and isLast is false.
    /// </summary>
    static KashidaPriority ClassifyPosition(int length, int i, bool isLast, char ch0, char ch1, char ch2, out int position)
    {
        KashidaPriority priority = KashidaPriority.None;
        position = 1;
        bool atLineEnd = i == length - 1 && !isLast;
        if (ch0 == '\u0640')
        {
            priority = KashidaPriority.Tatweel;
            position = i;
        }
        else if (ArabicChars.IsSeenFamily(ch0) && i < length - 1 && CanConnect(ch2, ch0))
        {
            priority = KashidaPriority.AfterSeen;
            position = i;
        }
        else if (MatchesFinalHehRule(i, atLineEnd, ch0, ch1))
        {
            priority = KashidaPriority.BeforeFinalHeh;
            position = i - 1;
        }
        else if (MatchesFinalAlefRule(i, atLineEnd, ch0, ch1))
        {
            priority = KashidaPriority.BeforeFinalAlef;
            position = i - 1;
        }
        else if (MatchesMedialBehRule(i, length, ch0, ch1, ch2))
        {
            priority = KashidaPriority.BeforeMedialBeh;
            position = i - 1;
        }
        else if (MatchesFinalWawRule(i, atLineEnd, ch0, ch1))
        {
            priority = KashidaPriority.BeforeFinalWaw;
            position = i - 1;
        }
        else if (i > 0 && CanConnect(ch0, ch1))
        {
            priority = KashidaPriority.BeforeFinalOther;
            position = i - 1;
        }
        return priority;
    }

    protected override void RecordTransition(ProviderBase provider, int i, bool isLast, char ch0, char ch1, char ch2)
    {
        int position;
        KashidaPriority priority = ClassifyPosition(provider.ComputeWidth(), i, isLast, ch0, ch1, ch2, out position);

        if (priority == KashidaPriority.None)
            return;

        if (!KashidaEntries().ContainsKey(provider))
            KashidaEntries().Add(provider, new List<KashidaSpan>());

        IList<KashidaSpan> list = KashidaEntries()[provider];

        // Only the latest entry is compared. At the same position, the stored mark is replaced
        // when the new priority value is lower; otherwise the new mark is dropped.
        if (list.Count > 0 && list[list.Count - 1].Offset() == position)
        {
            if (((KashidaMark)list[list.Count - 1]).Priority() > priority)
                list[list.Count - 1] = new KashidaMark(position, priority);
        }
        else
            list.Add(new KashidaMark(position, priority));
    }

    /// <summary>
    /// A block left pending by the previous call is first written with its full IndentWidth,
    /// replacing its reduced width. Indents whose IsBlank matches the line state are queued and
    /// recorded only once a different entry arrives. A non-matching indent becomes pending with
    /// IndentWidth - 1 when that width is above 1, so a width of 3 is held as 2 until another entry
    /// follows.
    /// </summary>
    protected override void TrackFont(ValueProvider props)
    {
        if (lastBlock != null)
        {
            WidthEntries()[lastBlock] = new WidthValue(lastBlock.IndentWidth());
            lastBlock = null;
        }

        if (props.Evaluate() == EntryKind.Indent && ((IndentElement)props).IsBlank == LineState.IsBlank())
        {
            waitingBlocks.Add((IndentElement)props);
            return;
        }

        foreach (IndentElement block in waitingBlocks)
            WidthEntries()[block] = new WidthValue(block.IndentWidth());

        waitingBlocks.Clear();

        if (props.Evaluate() == EntryKind.Indent && ((IndentElement)props).IsBlank != LineState.IsBlank())
        {
            lastBlock = (IndentElement)props;
            if (lastBlock.IndentWidth() > 1)
                WidthEntries()[lastBlock] = new WidthValue(lastBlock.IndentWidth() - 1);
        }
    }

    private sealed class ByWeightComparer : IComparer<KashidaMark>
    {
        /// <summary>
        /// Math.Sign keeps the result in -1..1. Equal priorities compare as 0, and List.Sort does
        /// not preserve their original order.
        /// </summary>
        public int Compare(KashidaMark x, KashidaMark y)
        {
            return Math.Sign((int)x.Priority() - (int)y.Priority());
        }
    }
}
