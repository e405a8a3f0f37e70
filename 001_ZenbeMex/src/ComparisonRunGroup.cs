/*
 * Splits a list of diff tokens into groups such as words, numbers and symbol runs, and gives each
 * group an integer id that it shares with every group having the same key text. GroupRuns walks
 * the tokens once and holds the open group's text and original indexes. IsBoundary decides between
 * each adjacent pair whether a new group starts, and AddGroup interns the finished text in the
 * caller's dictionary. Passing one dictionary for two token lists makes equal groups in both
 * compare by id.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZenbeMex.Comparing;

internal sealed class ComparisonRunGroup : TokenSpan
{
    internal readonly List<int> Indexes = new List<int>();

    /// <summary>
    /// The text argument is not stored. Indexes are copied because GroupRuns clears and reuses its
    /// list right after each group is built.
    /// </summary>
    private ComparisonRunGroup(int id, int paragraph, string text, List<int> indexes) : base(id, paragraph)
    {
        this.Indexes.AddRange(indexes);
    }

    internal static ItemList4 GroupRuns(ItemList4 tokens, IDictionary<string, int> ids, CompareOptions options)
    {
        ItemList4 groups = new ItemList4();
        StringBuilder text = new StringBuilder();
        int start = 0;
        List<int> indexes = new List<int>();
        DiffToken previous = null;
        for (int i = 0; i < tokens.GetCount(); i++)
        {
            DiffToken current = (DiffToken)tokens[i];
            if (previous != null)
            {
                // Each token is appended one step late, after the boundary test against its
                // successor, so a group flushed at a boundary ends just before current. For tokens
                // A, B, C with boundaries before B and C: i=1 flushes A, and i=2 flushes B and
                // then, being last, emits C alone.
                text.Append(previous.Text);
                indexes.Add(previous.OriginalIndex);
            }

            bool boundary = ComparisonRunGroup.IsBoundary(previous, current);
            bool last = i == tokens.GetCount() - 1;
            if (boundary || last)
            {
                // On the final token with no boundary, current joins the open group; a one-token
                // list ends here as a one-token group.
                if (last && !boundary)
                {
                    text.Append(current.Text);
                    indexes.Add(current.OriginalIndex);
                }

                ComparisonRunGroup.AddGroup(groups, ids, text.ToString(), tokens[start].Paragraph, indexes, options);
                start = i;
                text.Length = 0;
                indexes.Clear();

                if (last && boundary)
                {
                    indexes.Add(current.OriginalIndex);
                    ComparisonRunGroup.AddGroup(groups, ids, current.Text, tokens[i].Paragraph, indexes, options);
                    indexes.Clear();
                }
            }

            previous = current;
        }

        return groups;
    }

    /// <summary>
    /// Returns true when current begins a new group. The rules are tried in order and the first
    /// match decides. A break after a letter stays joined, as does a paragraph mark after a break,
    /// yet any other token after a break starts a new group. A letter followed by a number stays
    /// joined, while a separator on either side splits.
    /// </summary>
    private static bool IsBoundary(DiffToken previous, DiffToken current)
    {
        if (previous == null)
            return false;

        if (current.IsMark() && !previous.IsSeparator())
            return false;

        if (current.IsNumber() && !previous.IsSeparator())
            return false;

        if (current.IsNumber() && previous.IsNumber())
            return false;

        if (current.IsSymbol() && previous.IsSymbol())
            return false;

        if (current.Text == CharClassifier.ParagraphMark && previous.IsBreak())
            return false;

        if (current.Text != CharClassifier.ParagraphMark && previous.Text == CharClassifier.ParagraphMark)
            return true;

        if (previous.IsLetter() && current.IsBreak())
            return false;

        if (previous.IsBreak())
            return true;

        if (previous.IsLetter() && current.IsLetter())
            return false;

        if (previous.IsLetter() && !current.IsSeparator())
            return false;

        if (current.IsLetter() && !previous.IsSeparator())
            return false;

        if (previous.IsSeparator() || current.IsSeparator())
            return true;

        return false;
    }

    private static void AddGroup(ItemList4 groups, IDictionary<string, int> ids, string text, int paragraph, List<int> indexes, CompareOptions options)
    {
        // Empty text yields no group, and the indexes collected for it are dropped.
        if (!StringHelper.HasText(text))
            return;

        string key = options.IgnoreCaseChanges ? text.ToLower() : text;
        int id;
        if (!ids.TryGetValue(key, out id))
        {
            // Ids are Count + 1, so while only this method fills the dictionary they run 1, 2, 3
            // in first-seen order: keys the, cat, the get 1, 2, 1.
            id = ids.Count + 1;
            ids[key] = id;
        }

        ComparisonRunGroup group = new ComparisonRunGroup(id, paragraph, null, indexes);
        groups.Add(group);
    }
}
