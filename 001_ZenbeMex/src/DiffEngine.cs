/*
 * Computes the differences between the old and new text sequences behind two NodeCursor4 cursors
 * and replays them through abstract hooks that subclasses implement. ApplyChanges builds DiffBlock
 * intervals (old and new start and length) either directly over characters or over word tokens. In
 * the word case it diffs token ids, merges nearby intervals, shifts and trims them, and converts
 * them back to character offsets. It then walks the intervals in order, emitting the unchanged
 * text between them and applying each change. Subclasses move the old and new positions from
 * inside their hooks, and ApplyInterval throws InvalidOperationException when a position does not
 * end where the interval says.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Comparing;

internal abstract class DiffEngine
{
    /// <summary>
    /// Current character offsets in the old and new sequences. This class only reads them;
    /// subclasses change them through SetOldPosition and SetNewPosition.
    /// </summary>
    private int mOldPosition;
    private int mNewPosition;
    private readonly NodeCursor4 mOriginal;
    private readonly NodeCursor4 mNew;
    private readonly ComparisonOptions mSettings;
    /// <summary>
    /// Token lists filled by ComputeWordIntervals. ToCharInterval, ShiftInsertionBack and
    /// TrimTrailingEqualTokens index into them, so those methods need tokenization to have run
    /// first.
    /// </summary>
    private ItemList4 mOldTokens;
    private ItemList4 mNewTokens;
    /// <summary>
    /// Running sum of the values returned by MeasureNewChars. It is added to every old-side
    /// interval offset, because the old position is required to move past each measured insertion.
    /// </summary>
    private int mInsertedShift;

    /// <summary>
    /// Measure hooks return a count that ApplyInterval adds to mInsertedShift. The old position
    /// must have advanced by exactly that total, or an exception is thrown.
    /// </summary>
    protected abstract int MeasureRun(int length);

    /// <summary>
    /// The emit loops below restart at the current position after each flush, so these hooks are
    /// expected to advance the positions past what they emit.
    /// </summary>
    protected abstract void EmitCommonRun(int length);

    protected abstract void EmitDeleteRun(int length);

    protected abstract int MeasureChar(char specialChar);

    protected abstract void EmitInsertChar(char specialChar);

    protected abstract void EmitCommonChar(char specialChar);

    /// <summary>
    /// When true, tokens are grouped into runs before diffing (see DiffGroupedTokens).
    /// </summary>
    protected abstract bool UsesWordTokens();

    protected DiffEngine(NodeCursor4 original, NodeCursor4 @new, ComparisonOptions settings)
    {
        mOriginal = original;
        mNew = @new;
        mSettings = settings;
    }

    /// <summary>
    /// Merges intervals in place through JoinIntervals, tracing the count before and after with the
    /// join trace indented one level.
    /// </summary>
    private void OptimizeIntervals(IList<DiffBlock> intervals)
    {
        int intervalsCount = intervals.Count;

        Log(StringTable.GetString(1247273958));
        BeginLevel();
        JoinIntervals(intervals);
        EndLevel();

        int newIntervalsCount = intervals.Count;
        Log(StringTable.GetString(1247273940), intervalsCount, newIntervalsCount);
    }

    private IList<DiffBlock> ComputeCharIntervals()
    {
        // Character-level path: diffs the two sequences directly. Case is ignored when
        // IgnoreCaseChanges is set, and each block loses the paragraph marks the two sides share
        // at its end.
        List<DiffBlock> intervals = TextDiffer.DiffSequences(OldSequence(), NewSequence(), mSettings.Options.IgnoreCaseChanges);
        foreach (DiffBlock interval in intervals)
            TrimTrailingParagraphMarks(interval);

        OptimizeIntervals(intervals);
        return intervals;
    }

    private IList<DiffBlock> ComputeWordIntervals()
    {
        // One shared dictionary, so equal token text gets the same id in both lists and the id
        // arrays can be compared.
        IDictionary<string, int> tokenIds = new Dictionary<string, int>();
        mOldTokens = DiffToken.Tokenize(OldSequence(), tokenIds, mSettings.Options);
        mNewTokens = DiffToken.Tokenize(NewSequence(), tokenIds, mSettings.Options);

        IList<DiffBlock> tokenIntervals = DiffTokens(mOldTokens, mNewTokens, tokenIds);
        OptimizeIntervals(tokenIntervals);

        List<DiffBlock> result = new List<DiffBlock>();
        for (int i = 0; i < tokenIntervals.Count; i++)
        {
            DiffBlock interval = tokenIntervals[i];

            // The first interval has no predecessor to check against, so it is never shifted.
            if (i > 0)
                ShiftInsertionBack(interval, tokenIntervals[i - 1]);

            TrimTrailingEqualTokens(interval);
            result.Add(ToCharInterval(interval));
        }
        return result;
    }

    /// <summary>
    /// Moves an insertion earlier while the token just before it equals the last token inside it,
    /// which leaves the new text unchanged. It stops at a boundary token, or where the shifted old
    /// start would reach the previous block's old end. The shift is kept only when the moved tokens
    /// span more than one character.
    /// </summary>
    private void ShiftInsertionBack(DiffBlock interval, DiffBlock previous)
    {
        if (!interval.IsInsertion() || interval.NewIndex == 0)
            return;

        int shift = 0;
        int shiftedLength = 0;
        int index = interval.NewIndex - 1;
        // The loop condition tests the index from the previous pass, so an insertion at new token
        // 1 is never shifted.
        while (index > 0)
        {
            index = interval.NewIndex - 1 - shift;
            DiffToken before = (DiffToken)mNewTokens[index];
            DiffToken last = (DiffToken)mNewTokens[index + interval.NewLength];
            // This stops the shift before the interval's old start would reach or cross the end of
            // the previous block.
            bool overlapsPrevious = previous.OriginalIndex + previous.OriginalLength >= interval.OriginalIndex - shift;
            if (before.Id != last.Id || before.IsBoundary() || overlapsPrevious)
                break;

            shift++;
            shiftedLength += before.Length;
        }

        if (shift > 0 && shiftedLength > 1)
        {
            string description = string.Format(StringTable.GetString(1247273903), previous, interval);
            interval.OriginalIndex -= shift;
            interval.NewIndex -= shift;
            Log(StringTable.GetString(1247273870), description, interval, shift);
        }
    }

    /// <summary>
    /// Removes matching token pairs from the end of a block, one pair at a time, until either side
    /// is empty. Two separators count as equal when both of them are whitespace. Other tokens must
    /// have the same id.
    /// </summary>
    private void TrimTrailingEqualTokens(DiffBlock interval)
    {
        // These builders only collect the trimmed text for the trace.
        StringBuilder oldText = new StringBuilder();
        StringBuilder newText = new StringBuilder();

        while (interval.OriginalLength > 0 && interval.NewLength > 0)
        {
            DiffToken oldToken = (DiffToken)mOldTokens[interval.OriginalIndex + interval.OriginalLength - 1];
            DiffToken newToken = (DiffToken)mNewTokens[interval.NewIndex + interval.NewLength - 1];

            bool equal;
            if (oldToken.IsSeparator() && newToken.IsSeparator())
                equal = oldToken.IsWhitespace() && newToken.IsWhitespace();
            else
                equal = oldToken.Id == newToken.Id;

            if (!equal)
                break;

            interval.OriginalLength--;
            interval.NewLength--;
            oldText.Append(DebugTrace.EscapeText(oldToken.Text));
            newText.Append(DebugTrace.EscapeText(newToken.Text));
        }

        if (oldText.Length > 0 || newText.Length > 0)
            Log(StringTable.GetString(1247273826), oldText, newText);
    }

    /// <summary>
    /// Drops paragraph marks that end both sides of a block, one pair at a time, until either side
    /// is empty or one side's last character is not a mark.
    /// </summary>
    private void TrimTrailingParagraphMarks(DiffBlock interval)
    {
        while (interval.OriginalLength > 0 && interval.NewLength > 0)
        {
            char oldChar = OldSequence()[interval.OriginalIndex + interval.OriginalLength - 1];
            char newChar = NewSequence()[interval.NewIndex + interval.NewLength - 1];
            if (!CharClassifier.IsParagraphMark(oldChar) || !CharClassifier.IsParagraphMark(newChar))
                break;

            interval.OriginalLength--;
            interval.NewLength--;
        }
    }

    /// <summary>
    /// Diffs run groups first and then maps each group block back to token positions. Pure
    /// deletions and insertions become one token block each. Mixed blocks are diffed again at token
    /// level within their own tokens.
    /// </summary>
    private List<DiffBlock> DiffGroupedTokens(ItemList4 oldTokens, ItemList4 newTokens, IDictionary<string, int> tokenIds)
    {
        ItemList4 oldGroups = ComparisonRunGroup.GroupRuns(oldTokens, tokenIds, mSettings.Options);
        ItemList4 newGroups = ComparisonRunGroup.GroupRuns(newTokens, tokenIds, mSettings.Options);
        int[] oldIds = ToIdArray(oldGroups);
        int[] newIds = ToIdArray(newGroups);

        List<DiffBlock> groupIntervals = TextDiffer.DiffArrays(oldIds, newIds, null, null, GetCompareSettings().Options.DiffLimits);
        // Merges group blocks whose old-side gap holds only whitespace tokens, before they are
        // mapped back to tokens.
        JoinWhitespaceSeparatedGroups(groupIntervals, oldGroups, oldTokens);

        List<DiffBlock> result = new List<DiffBlock>();
        foreach (DiffBlock group in groupIntervals)
        {
            // The token start is the sum of the token counts of all earlier groups, so groups are
            // treated as covering consecutive tokens in order. For example, groups of 2, 3 and 1
            // tokens give group 2 a token start of 5.
            int oldStart = 0;
            for (int i = 0; i < group.OriginalIndex; i++)
                oldStart += ((ComparisonRunGroup)oldGroups[i]).Indexes.Count;

            int newStart = 0;
            for (int i = 0; i < group.NewIndex; i++)
                newStart += ((ComparisonRunGroup)newGroups[i]).Indexes.Count;

            if (group.IsDeletion())
            {
                int oldLength = 0;
                for (int i = group.OriginalIndex; i < group.OriginalIndex + group.OriginalLength; i++)
                    oldLength += ((ComparisonRunGroup)oldGroups[i]).Indexes.Count;
                result.Add(new DiffBlock(oldStart, newStart, oldLength, 0));
            }
            else if (group.IsInsertion())
            {
                int newLength = 0;
                for (int i = group.NewIndex; i < group.NewIndex + group.NewLength; i++)
                    newLength += ((ComparisonRunGroup)newGroups[i]).Indexes.Count;
                result.Add(new DiffBlock(oldStart, newStart, 0, newLength));
            }
            else
            {
                // The tokens of every group in the block are gathered and diffed again. Each
                // result is then offset by the block's token start.
                ItemList4 oldPart = new ItemList4();
                ItemList4 newPart = new ItemList4();

                for (int i = group.OriginalIndex; i < group.OriginalIndex + group.OriginalLength; i++)
                {
                    foreach (int index in ((ComparisonRunGroup)oldGroups[i]).Indexes)
                        oldPart.Add(oldTokens.GetItem(index));
                }

                for (int i = group.NewIndex; i < group.NewIndex + group.NewLength; i++)
                {
                    foreach (int index in ((ComparisonRunGroup)newGroups[i]).Indexes)
                        newPart.Add(newTokens.GetItem(index));
                }

                int[] oldPartIds = ToIdArray(oldPart);
                int[] newPartIds = ToIdArray(newPart);
                foreach (DiffBlock part in TextDiffer.DiffArrays(oldPartIds, newPartIds, oldTokens, newTokens, GetCompareSettings().Options.DiffLimits))
                {
                    DiffBlock shifted = new DiffBlock(oldStart + part.OriginalIndex, newStart + part.NewIndex, part.OriginalLength, part.NewLength);
                    result.Add(shifted);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Word-token mode diffs grouped runs; otherwise each token's id is diffed directly.
    /// </summary>
    private List<DiffBlock> DiffTokens(ItemList4 oldTokens, ItemList4 newTokens, IDictionary<string, int> tokenIds)
    {
        List<DiffBlock> intervals;
        if (UsesWordTokens())
        {
            intervals = DiffGroupedTokens(oldTokens, newTokens, tokenIds);
        }
        else
        {
            int[] oldIds = ToIdArray(oldTokens);
            int[] newIds = ToIdArray(newTokens);
            intervals = TextDiffer.DiffArrays(oldIds, newIds, oldTokens, newTokens, GetCompareSettings().Options.DiffLimits);
        }
        return intervals;
    }

    /// <summary>
    /// Repeats each token id Weight() times, so heavier tokens count for more in the diff. For
    /// example, id 7 with weight 2 followed by id 9 with weight 1 gives [7, 7, 9].
    /// </summary>
    private static int[] ToIdArray(ItemList4 tokens)
    {
        int total = 0;
        for (int i = 0; i < tokens.Size(); i++)
            total += tokens[i].Weight();

        int[] ids = new int[total];
        int position = 0;
        for (int i = 0; i < tokens.Size(); i++)
        {
            TokenSpan span = tokens[i];
            for (int j = 0; j < span.Weight(); j++)
                ids[position++] = span.Id;
        }
        return ids;
    }

    /// <summary>
    /// Entry point for subclasses. It emits every character of the old sequence once, either as
    /// unchanged text or as part of an interval.
    /// </summary>
    protected void ApplyChanges()
    {
        IList<DiffBlock> intervals = new List<DiffBlock>();
        // When both cursors return the same sequence object, no diff runs and everything is
        // emitted as unchanged text.
        if (!ReferenceEquals(OldSequence(), NewSequence()))
        {
            intervals = mSettings.Options.Granularity == Granularity.WordLevel
                ? ComputeWordIntervals()
                : ComputeCharIntervals();
        }

        int commonLength;
        foreach (DiffBlock interval in intervals)
        {
            // Unchanged text runs from the current old position up to the interval's shifted
            // start. For example, position 10, interval start 14 and shift 0 emit 4 characters.
            commonLength = mInsertedShift + interval.OriginalIndex - OldPosition();
            if (commonLength > 0)
                EmitCommon(commonLength);

            ApplyInterval(interval);
        }

        // Emits whatever remains after the last interval, or the whole text when there are no
        // intervals.
        commonLength = OldSequence().Length() - OldPosition();
        if (commonLength > 0)
            EmitCommon(commonLength);
    }

    protected void FlushOldBuffer()
    {
        mOriginal.Flush();
    }

    private void EmitCommon(int length)
    {
        string oldText = OldSequence().Substring(mOldPosition, length);
        string newText = NewSequence().Substring(mNewPosition, length);

        oldText = mSettings.Options.IgnoreCaseChanges ? oldText.ToLower() : oldText;
        newText = mSettings.Options.IgnoreCaseChanges ? newText.ToLower() : newText;
        oldText = oldText.Replace('\uE10E', '\uE10D');
        newText = newText.Replace('\uE10E', '\uE10D');

        if (oldText != newText)
        {
            if (!IsSingleBreak(oldText) || !IsSingleBreak(newText))
                throw new InvalidOperationException(StringTable.GetString(1247273797));
        }

        // Emission is driven from the new side starting at the current new position.
        EmitNewChars(length);
    }

    /// <summary>
    /// Applies one interval: first the old-side part through EmitOldChars, then the new-side part
    /// through MeasureNewChars. Before and after each part, it checks that the positions are
    /// exactly where the interval says.
    /// </summary>
    private void ApplyInterval(DiffBlock interval)
    {
        int oldStart = mInsertedShift + interval.OriginalIndex;
        int oldLength = interval.OriginalLength;
        string oldText = OldSequence().Substring(oldStart, oldLength);
        int newStart = interval.NewIndex;
        int newLength = interval.NewLength;
        string newText = NewSequence().Substring(newStart, newLength);

        // A change from one break character to another is emitted as one unchanged character.
        if (IsSingleBreak(oldText) && IsSingleBreak(newText))
        {
            EmitCommon(1);
            return;
        }

        if (oldLength > 0)
        {
            if (mOldPosition != oldStart)
                throw new InvalidOperationException(StringTable.GetString(1247273775));

            Log(StringTable.GetString(1247273744), oldStart, oldLength, Escape(oldText), interval.OriginalIndex);
            EmitOldChars(oldLength);

            if (mOldPosition != oldStart + interval.OriginalLength)
                throw new InvalidOperationException(StringTable.GetString(1247273775));
        }

        if (newLength > 0)
        {
            // Inserted text goes after the removed old text, at the shifted old offset.
            int insertAt = mInsertedShift + interval.OriginalIndex + interval.OriginalLength;
            if (mOldPosition != insertAt || mNewPosition != newStart)
                throw new InvalidOperationException(StringTable.GetString(1247273713));

            Log(StringTable.GetString(1247273690), insertAt, newStart, newLength, Escape(newText), interval.OriginalIndex, interval.NewIndex);
            int inserted = MeasureNewChars(newLength);
            // Later intervals are offset by this much on the old side.
            mInsertedShift += inserted;

            if (mOldPosition != insertAt + inserted || mNewPosition != newStart + interval.NewLength)
                throw new InvalidOperationException(StringTable.GetString(1247273713));
        }
    }

    /// <summary>
    /// Walks count new-side characters and sends plain runs to EmitDeleteRun. A special character
    /// whose node is not a Run is sent to EmitCommonChar on its own. The last call is made even
    /// when the run is empty.
    /// </summary>
    private void EmitNewChars(int count)
    {
        int run = 0;
        for (; count > 0; count--)
        {
            // The offset restarts from mNewPosition after each flush, so the loop moves forward
            // only if the hooks advance the new position.
            int position = mNewPosition + run;
            char c = NewSequence()[position];
            if (CharClassifier.IsSpecial(c) && NewNodeSource().GetNode(position).NodeType != NodeType.Run)
            {
                EmitDeleteRun(run);
                EmitCommonChar(c);
                run = 0;
            }
            else
            {
                run++;
            }
        }
        EmitDeleteRun(run);
    }

    /// <summary>
    /// Same walk as EmitNewChars but through the measure hooks, returning the sum of their results.
    /// Unlike EmitNewChars, it skips empty runs.
    /// </summary>
    private int MeasureNewChars(int count)
    {
        int total = 0;
        int run = 0;
        for (; count > 0; count--)
        {
            int position = mNewPosition + run;
            char c = NewSequence()[position];
            if (CharClassifier.IsSpecial(c) && NewNodeSource().GetNode(position).NodeType != NodeType.Run)
            {
                if (run > 0)
                    total += MeasureRun(run);
                total += MeasureChar(c);
                run = 0;
            }
            else
            {
                run++;
            }
        }

        if (run > 0)
            total += MeasureRun(run);
        return total;
    }

    /// <summary>
    /// Old-side version of EmitNewChars: plain runs go to EmitCommonRun and special characters
    /// outside Run nodes go to EmitInsertChar.
    /// </summary>
    private void EmitOldChars(int count)
    {
        int run = 0;
        for (; count > 0; count--)
        {
            int position = mOldPosition + run;
            char c = OldSequence()[position];
            if (CharClassifier.IsSpecial(c) && OldNodeSource().GetNode(position).NodeType != NodeType.Run)
            {
                EmitCommonRun(run);
                EmitInsertChar(c);
                run = 0;
            }
            else
            {
                run++;
            }
        }
        EmitCommonRun(run);
    }

    /// <summary>
    /// In word mode, it first tries to extend the first interval back to the start of the text. It
    /// then merges neighbours from left to right.
    /// </summary>
    private void JoinIntervals(IList<DiffBlock> intervals)
    {
        if (intervals.Count > 0 && mSettings.Options.Granularity == Granularity.WordLevel)
            JoinLeadingInterval(intervals);

        int i = 0;
        while (i < intervals.Count - 1)
        {
            // i stays put after a merge, so the merged block is tried again against its new
            // neighbour.
            if (!TryJoinWithNext(intervals, i))
                i++;
        }
    }

    /// <summary>
    /// Converts a token-index block into character offsets. Starts come from the first token on
    /// each side; an index past the end maps to the end of the last token. Lengths are the sums of
    /// the token lengths.
    /// </summary>
    private DiffBlock ToCharInterval(DiffBlock interval)
    {
        DiffBlock result = new DiffBlock();
        DiffToken oldToken = interval.OriginalIndex >= mOldTokens.Size() ? null : (DiffToken)mOldTokens[interval.OriginalIndex];
        DiffToken newToken = interval.NewIndex >= mNewTokens.Size() ? null : (DiffToken)mNewTokens[interval.NewIndex];

        result.OriginalIndex = oldToken == null ? GetTokensEnd(mOldTokens) : oldToken.Start;
        result.NewIndex = newToken == null ? GetTokensEnd(mNewTokens) : newToken.Start;

        if (oldToken != null)
        {
            for (int i = 0; i < interval.OriginalLength; i++)
            {
                oldToken = (DiffToken)mOldTokens[interval.OriginalIndex + i];
                result.OriginalLength += oldToken.Length;
            }
        }

        if (newToken != null)
        {
            for (int i = 0; i < interval.NewLength; i++)
            {
                newToken = (DiffToken)mNewTokens[interval.NewIndex + i];
                result.NewLength += newToken.Length;
            }
        }
        return result;
    }

    /// <summary>
    /// Character offset just past the last token, or 0 for an empty list.
    /// </summary>
    private static int GetTokensEnd(ItemList4 tokens)
    {
        if (tokens.Size() == 0)
            return 0;

        DiffToken last = (DiffToken)tokens[tokens.Size() - 1];
        return last.Start + last.Length;
    }

    private bool TryJoinWithNext(IList<DiffBlock> intervals, int indexOfCurrentInterval)
    {
        DiffBlock current = intervals[indexOfCurrentInterval];
        DiffBlock next = intervals[indexOfCurrentInterval + 1];

        if (mSettings.Options.Granularity != Granularity.CharLevel)
            return TryJoinWordIntervals(intervals, indexOfCurrentInterval, current, next);

        return TryJoinCharIntervals(intervals, indexOfCurrentInterval, current, next);
    }

    private bool TryJoinCharIntervals(IList<DiffBlock> intervals, int indexOfCurrentInterval, DiffBlock current, DiffBlock next)
    {
        int gapStart = current.OriginalIndex + current.OriginalLength;
        int gapLength = next.OriginalIndex - gapStart;
        string gap = OldSequence().Substring(gapStart, gapLength);
        string oldText = OldSequence().Substring(current.OriginalIndex, current.OriginalLength);
        string newText = NewSequence().Substring(current.NewIndex, current.NewLength);

        if (gapLength > 2
            || !IsJoinableGap(gapStart, current.OriginalLength, gap)
            || !IsJoinableGap(current.NewIndex, current.NewLength, newText)
            || !IsJoinableGap(current.OriginalIndex, current.OriginalLength, oldText))
        {
            return false;
        }

        current.OriginalLength = current.OriginalLength + gapLength + next.OriginalLength;
        current.NewLength = current.NewLength + gapLength + next.NewLength;
        intervals.RemoveAt(indexOfCurrentInterval);
        intervals.RemoveAt(indexOfCurrentInterval);
        intervals.Insert(indexOfCurrentInterval, current);
        return true;
    }

    private void JoinLeadingInterval(IList<DiffBlock> intervals)
    {
        DiffBlock first = intervals[0];
        DiffBlock firstChars = ToCharInterval(first);

        int leadingLength = firstChars.OriginalIndex;
        if (leadingLength == 0)
            return;

        string leading = OldSequence().Substring(0, leadingLength);
        foreach (char c in leading)
        {
            if (CharClassifier.IsSpecial(c) && c != '\uE019')
                return;
        }

        string oldText = OldSequence().Substring(firstChars.OriginalIndex, firstChars.OriginalLength);
        string newText = NewSequence().Substring(firstChars.NewIndex, firstChars.NewLength);

        if (oldText.IndexOf('\uE10D') != -1)
            oldText = oldText.Substring(0, oldText.IndexOf('\uE10D') + 1);

        if (newText.IndexOf('\uE10D') != -1)
            newText = newText.Substring(0, newText.IndexOf('\uE10D') + 1);

        int oldLength = oldText.Length;
        int newLength = newText.Length;
        int leadingTextLength = leading.Length;

        Log(StringTable.GetString(1247273649), Escape(leading), leadingTextLength);
        Log(StringTable.GetString(1247273627), Escape(oldText), oldLength);
        Log(StringTable.GetString(1247273613), Escape(newText), newLength);

        int changedLength = newLength + oldLength;
        // Rejected when the leading length times 8 is more than old plus new changed length. For
        // example, 3 leading characters against 10 + 12 changed gives 24 > 22, so no join; with 2
        // leading characters, 16 ≤ 22, so they join.
        if (leadingTextLength > 0 && leadingTextLength * 8 > changedLength)
        {
            Log(StringTable.GetString(1247273591), oldLength, newLength, changedLength, changedLength / leadingTextLength);
            Log(string.Empty);
            return;
        }

        Log(StringTable.GetString(1247273546), oldLength, newLength, changedLength);
        Log(string.Empty);

        // Both sides are lengthened by the block's old token start, measured in tokens.
        int shift = first.OriginalIndex;
        first.OriginalIndex = 0;
        first.NewIndex = 0;
        first.OriginalLength += shift;
        first.NewLength += shift;
        intervals.RemoveAt(0);
        intervals.Insert(0, first);
    }

    /// <summary>
    /// Merges two word intervals when the old-side gap passes IsJoinableGap and, like
    /// JoinLeadingInterval, the gap times 8 is at most the changed length.
    /// </summary>
    private bool TryJoinWordIntervals(IList<DiffBlock> intervals, int indexOfCurrentInterval, DiffBlock current, DiffBlock next)
    {
        DiffBlock currentChars = ToCharInterval(current);
        DiffBlock nextChars = ToCharInterval(next);

        int gapLength = nextChars.OriginalIndex - (currentChars.OriginalIndex + currentChars.OriginalLength);
        string gap = OldSequence().Substring(currentChars.OriginalIndex + currentChars.OriginalLength, gapLength);
        string currentOld = OldSequence().Substring(currentChars.OriginalIndex, currentChars.OriginalLength);
        string currentNew = NewSequence().Substring(currentChars.NewIndex, currentChars.NewLength);
        string nextOld = OldSequence().Substring(nextChars.OriginalIndex, nextChars.OriginalLength);
        string nextNew = NewSequence().Substring(nextChars.NewIndex, nextChars.NewLength);

        int currentOldLength = currentOld.Length;
        int currentNewLength = currentNew.Length;
        int nextOldLength = nextOld.Length;
        int nextNewLength = nextNew.Length;
        int gapTextLength = gap.Length;

        Log(StringTable.GetString(1247273627), Escape(currentOld), currentOldLength);
        Log(StringTable.GetString(1247273613), Escape(currentNew), currentNewLength);
        Log(StringTable.GetString(1247273649), Escape(gap), gapTextLength);
        Log(StringTable.GetString(1247273627), Escape(nextOld), nextOldLength);
        Log(StringTable.GetString(1247273613), Escape(nextNew), nextNewLength);

        int oldChanged = TrailingTextLength(currentOld) + nextOld.Length;
        int newChanged = currentNewLength + nextNewLength;
        int changedLength = newChanged + oldChanged;

        if (!IsJoinableGap(currentChars.OriginalIndex, currentChars.OriginalLength, gap)
            || gapTextLength > 0 && gapTextLength * 8 > changedLength)
        {
            Log(StringTable.GetString(1247273591), oldChanged, newChanged, changedLength, changedLength / gapTextLength);
            Log(string.Empty);
            return false;
        }

        Log(StringTable.GetString(1247273524), StringTable.GetString(1247024385), oldChanged, newChanged, changedLength);
        Log(string.Empty);

        // The merge is done in token units, using the token gap rather than the character gap.
        int gapInTokens = next.OriginalIndex - (current.OriginalIndex + current.OriginalLength);
        current.OriginalLength = current.OriginalLength + gapInTokens + next.OriginalLength;
        current.NewLength = current.NewLength + gapInTokens + next.NewLength;
        intervals.RemoveAt(indexOfCurrentInterval);
        intervals.RemoveAt(indexOfCurrentInterval);
        intervals.Insert(indexOfCurrentInterval, current);
        return true;
    }

    /// <summary>
    /// Merges adjacent group blocks when every token in the old groups between them is whitespace.
    /// Blocks with no gap at all are merged too.
    /// </summary>
    private static void JoinWhitespaceSeparatedGroups(IList<DiffBlock> intervals, ItemList4 groups, ItemList4 tokens)
    {
        int i = 0;
        while (i < intervals.Count - 1)
        {
            DiffBlock current = intervals[i];
            DiffBlock next = intervals[i + 1];
            if (IsWhitespaceGap(current, next, groups, tokens))
            {
                int gap = next.OriginalIndex - (current.OriginalIndex + current.OriginalLength);
                current.OriginalLength = current.OriginalLength + gap + next.OriginalLength;
                current.NewLength = current.NewLength + gap + next.NewLength;
                intervals.RemoveAt(i);
                intervals.RemoveAt(i);
                intervals.Insert(i, current);
            }
            else
            {
                i++;
            }
        }
    }

    private static bool IsWhitespaceGap(DiffBlock current, DiffBlock next, ItemList4 groups, ItemList4 tokens)
    {
        for (int i = current.OriginalIndex + current.OriginalLength; i < next.OriginalIndex; i++)
        {
            foreach (int index in ((ComparisonRunGroup)groups[i]).Indexes)
            {
                if (!((DiffToken)tokens.GetItem(index)).IsWhitespace())
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The start and length describe the block that comes before text. In word mode, they locate
    /// paragraphs in the old cursor.
    /// </summary>
    private bool IsJoinableGap(int start, int length, string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (CharClassifier.IsSpecial(c) && c != '\uE019' && c != '\uE10D' && c != '\uE10E')
                return false;
        }

        if (mSettings.Options.Granularity == Granularity.WordLevel && !ParagraphMarksAllowJoin(start, length, text))
            return false;

        return true;
    }

    /// <summary>
    /// Each paragraph mark in text is looked up in the old cursor at start + length + its index. A
    /// mark in a non-blank paragraph is allowed only if it is the first mark, its paragraph starts
    /// at or after start, and everything from the mark onward is blank.
    /// </summary>
    private bool ParagraphMarksAllowJoin(int start, int length, string text)
    {
        int marks = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (CharClassifier.IsParagraphMark(text[i]))
            {
                marks++;
                Paragraph paragraph = (Paragraph)mOriginal.GetNode(start + length + i);
                int paragraphStart = mOriginal.GetNodeStart(start + length + i) - (paragraph.GetText().Length - 1);
                if (!IsBlankParagraph(paragraph))
                {
                    if (paragraphStart < start || marks > 1 || !IsBlankFrom(text, i))
                        return false;
                }
            }
        }
        return true;
    }

    private static bool IsBlankFrom(string text, int startIndex)
    {
        for (int i = startIndex; i < text.Length; i++)
        {
            char c = text[i];
            CharCategory2 category = CharClassifier.GetCategory(c);
            if (c != '\uE10D' && c != '\uE10E' && category != CharCategory2.Whitespace && category != CharCategory2.Separator)
                return false;
        }
        return true;
    }

    private static bool IsBlankParagraph(Paragraph paragraph)
    {
        string text = paragraph.GetText();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            CharCategory2 category = CharClassifier.GetCategory(c);
            if (c != '\uE10D' && c != '\uE10E' && category != CharCategory2.Whitespace && category != CharCategory2.Separator)
                return false;
        }
        return true;
    }

    private static bool IsSingleBreak(string text)
    {
        return text.Length == 1 && CharClassifier.IsBreak(text[0]);
    }

    /// <summary>
    /// Formats only when arguments are given, so a message with no arguments is written as is, and
    /// nothing is written while tracing is off.
    /// </summary>
    private static void Log(string format, params object[] args)
    {
        if (DebugTrace.IsEnabled)
            DebugTrace.TraceLine(args.Length == 0 ? format : string.Format(format, args));
    }

    private static void BeginLevel()
    {
        DebugTrace.IncreaseIndent();
    }

    private static void EndLevel()
    {
        DebugTrace.DecreaseIndent();
    }

    private static string Escape(string text)
    {
        return DebugTrace.EscapeText(text);
    }

    protected bool IsAtEnd()
    {
        return OldPosition() >= OldSequence().Length();
    }

    protected Node CurrentOldNode()
    {
        return mOriginal.GetNode(mOldPosition);
    }

    protected Node CurrentNewNode()
    {
        return mNew.GetNode(mNewPosition);
    }

    protected int OldPosition()
    {
        return mOldPosition;
    }

    protected void SetOldPosition(int position)
    {
        mOldPosition = position;
    }

    protected int NewPosition()
    {
        return mNewPosition;
    }

    protected void SetNewPosition(int position)
    {
        mNewPosition = position;
    }

    private SequenceInput OldSequence()
    {
        return mOriginal.GetSequence();
    }

    private SequenceInput NewSequence()
    {
        return mNew.GetSequence();
    }

    protected string OldTextValue()
    {
        return DebugTrace.EscapeBuffer(OldSequence());
    }

    protected string NewTextValue()
    {
        return DebugTrace.EscapeBuffer(NewSequence());
    }

    /// <summary>
    /// Offset of the current position inside the node that holds it.
    /// </summary>
    protected int OldOffsetInRun()
    {
        return mOldPosition - mOriginal.GetNodeStart(mOldPosition);
    }

    protected int NewOffsetInRun()
    {
        return mNewPosition - mNew.GetNodeStart(mNewPosition);
    }

    protected NodeCursor4 OldNodeSource()
    {
        return mOriginal;
    }

    protected NodeCursor4 NewNodeSource()
    {
        return mNew;
    }

    protected ComparisonOptions GetCompareSettings()
    {
        return mSettings;
    }

    protected CompareOptions GetCompareOptions()
    {
        return GetCompareSettings().Options;
    }

    protected bool UsesFormatAwareCompare()
    {
        return GetCompareSettings().IsFormatAwareCompare();
    }

    private static int TrailingTextLength(string text)
    {
        int length = 0;
        if (StringHelper.IsNotEmpty(text))
        {
            int last = text.Length - 1;
            char lastChar = text[text.Length - 1];
            if (lastChar == '\uE10D' || lastChar == '\uE10E')
                last--;

            if (last >= 0)
            {
                int paragraphMark = text.LastIndexOf('\uE10D', last);
                int cellMark = text.LastIndexOf('\uE10E', last);
                length = text.Length - (Math.Max(paragraphMark, cellMark) + 1);
            }
        }
        return length;
    }
}
