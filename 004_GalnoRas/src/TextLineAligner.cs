/// <summary>
/// Aligns two parallel lists of record sets, columns[0] and columns[1], where a null cell means
/// that side has no counterpart in that row. When one side of a row is empty, it tries to fold the
/// other side's run of unmatched cells into the fully paired row just before or after it. A merge
/// happens only if it raises that pair's text similarity. Merges remove rows from both columns, so
/// the lists must be the same length and stay that way.
/// </summary>
internal static class TextLineAligner
{
    internal static void AlignLines(System.Collections.Generic.List<IRecordSet>[] columns, System.Text.RegularExpressions.Regex pattern)
    {
        int index = 0;
        while (index < columns[0].Count)
        {
            // If the left cell is empty, right-side merges are tried, first backward and then
            // forward; the right cell is checked only when the left is not empty or both merges
            // failed.
            if (columns[0][index] != null || (!TryMergeRightIntoPrevious(index, columns, pattern) && !TryMergeRightIntoNext(index, columns, pattern)))
            {
                if (columns[1][index] != null || (!TryMergeLeftIntoPrevious(index, columns, pattern) && !TryMergeLeftIntoNext(index, columns, pattern)))
                {
                    // The index advances only when no merge happened, because a merge removes rows
                    // and the same index then holds a new row.
                    index++;
                }
            }
        }
    }

    private static bool TryMergeRightIntoPrevious(int index, System.Collections.Generic.IList<System.Collections.Generic.List<IRecordSet>> columns, System.Text.RegularExpressions.Regex pattern)
    {
        // Merging needs the previous row to be paired on both sides; its current similarity is the
        // baseline that any merge must beat.
        if (index > 0 && columns[0][index - 1] != null && columns[1][index - 1] != null)
        {
            string leftText = columns[0][index - 1].__n6011926a8ddaf510f98b2413();
            string rightText = columns[1][index - 1].__n6011926a8ddaf510f98b2413();
            double baseline = Similarity(leftText, rightText, pattern);
            System.Collections.Generic.List<double> scores = new System.Collections.Generic.List<double>();
            // scores[k] scores the pair after k+1 extra right cells are appended. For example,
            // with index 3, rows 3 and 4 empty on the left, and row 2 paired, scores[0] adds row 3
            // and scores[1] adds rows 3 and 4.
            for (int i = index; i < columns[0].Count && columns[0][i] == null; i++)
            {
                rightText = rightText + "\r\n" + columns[1][i].__n6011926a8ddaf510f98b2413();
                scores.Add(Similarity(leftText, rightText, pattern));
            }
            int best = IndexOfMax(scores);
            // If best is 1 in that example, rows 3 and 4 are folded into row 2 and then removed.
            if (best != -1 && scores[best] > baseline)
            {
                MergeIntoPrevious(index, best, columns, 1);
                return true;
            }
        }
        return false;
    }

    private static bool TryMergeRightIntoNext(int index, System.Collections.Generic.IList<System.Collections.Generic.List<IRecordSet>> columns, System.Text.RegularExpressions.Regex pattern)
    {
        // This mirrors the previous-row case: it uses the next row as the paired target and walks
        // backward from index, prepending cells.
        if (index < columns[0].Count - 1 && columns[0][index + 1] != null && columns[1][index + 1] != null)
        {
            string leftText = columns[0][index + 1].__n6011926a8ddaf510f98b2413();
            string rightText = columns[1][index + 1].__n6011926a8ddaf510f98b2413();
            double baseline = Similarity(leftText, rightText, pattern);
            System.Collections.Generic.List<double> scores = new System.Collections.Generic.List<double>();
            for (int i = index; i >= 0 && columns[0][i] == null; i--)
            {
                rightText = columns[1][i].__n6011926a8ddaf510f98b2413() + "\r\n" + rightText;
                scores.Add(Similarity(leftText, rightText, pattern));
            }
            int best = IndexOfMax(scores);
            if (best != -1 && scores[best] > baseline)
            {
                MergeIntoNext(index, best, columns, 1);
                return true;
            }
        }
        return false;
    }

    private static bool TryMergeLeftIntoPrevious(int index, System.Collections.Generic.IList<System.Collections.Generic.List<IRecordSet>> columns, System.Text.RegularExpressions.Regex pattern)
    {
        if (index > 0 && columns[0][index - 1] != null && columns[1][index - 1] != null)
        {
            string leftText = columns[0][index - 1].__n6011926a8ddaf510f98b2413();
            string rightText = columns[1][index - 1].__n6011926a8ddaf510f98b2413();
            double baseline = Similarity(leftText, rightText, pattern);
            System.Collections.Generic.List<double> scores = new System.Collections.Generic.List<double>();
            // This is the same backward search with the sides swapped: left cells are appended
            // while the right stays empty.
            for (int i = index; i < columns[1].Count && columns[1][i] == null; i++)
            {
                leftText = leftText + "\r\n" + columns[0][i].__n6011926a8ddaf510f98b2413();
                scores.Add(Similarity(leftText, rightText, pattern));
            }
            int best = IndexOfMax(scores);
            if (best != -1 && scores[best] > baseline)
            {
                MergeIntoPrevious(index, best, columns, 0);
                return true;
            }
        }
        return false;
    }

    private static bool TryMergeLeftIntoNext(int index, System.Collections.Generic.IList<System.Collections.Generic.List<IRecordSet>> columns, System.Text.RegularExpressions.Regex pattern)
    {
        if (index < columns[0].Count - 1 && columns[0][index + 1] != null && columns[1][index + 1] != null)
        {
            string leftText = columns[0][index + 1].__n6011926a8ddaf510f98b2413();
            string rightText = columns[1][index + 1].__n6011926a8ddaf510f98b2413();
            double baseline = Similarity(leftText, rightText, pattern);
            System.Collections.Generic.List<double> scores = new System.Collections.Generic.List<double>();
            for (int i = index; i >= 0 && columns[1][i] == null; i--)
            {
                leftText = columns[0][i].__n6011926a8ddaf510f98b2413() + "\r\n" + leftText;
                scores.Add(Similarity(leftText, rightText, pattern));
            }
            int best = IndexOfMax(scores);
            if (best != -1 && scores[best] > baseline)
            {
                MergeIntoNext(index, best, columns, 0);
                return true;
            }
        }
        return false;
    }

    private static void MergeIntoPrevious(int start, int count, System.Collections.Generic.IList<System.Collections.Generic.List<IRecordSet>> columns, int column)
    {
        // The target is captured before removal, so the removals do not affect it.
        IRecordSet target = columns[column][start - 1];
        for (int i = start; i <= start + count; i++)
        {
            if (target != null)
            {
                IRecordSet source = columns[column][i];
                if (source != null)
                {
                    target.Rows().AddRange(source.Rows());
                }
            }
        }
        // Rows are removed from the highest index down, so the indices still to be removed stay
        // valid; both columns lose the same rows to stay parallel.
        for (int i = start + count; i >= start; i--)
        {
            columns[0].RemoveAt(i);
            columns[1].RemoveAt(i);
        }
    }

    private static void MergeIntoNext(int start, int count, System.Collections.Generic.IList<System.Collections.Generic.List<IRecordSet>> columns, int column)
    {
        IRecordSet target = columns[column][start + 1];
        // Walking downward and inserting each source at position 0 keeps the original order;
        // removing row i leaves lower indices unchanged.
        for (int i = start; i >= start - count; i--)
        {
            if (target != null)
            {
                IRecordSet source = columns[column][i];
                if (source != null)
                {
                    target.Rows().InsertRange(0, source.Rows());
                }
            }
            columns[0].RemoveAt(i);
            columns[1].RemoveAt(i);
        }
    }

    /// <summary>
    /// Returns -1 for an empty list; because the comparison is strict, ties go to the earliest
    /// index, which means the fewest merged rows.
    /// </summary>
    private static int IndexOfMax(System.Collections.Generic.IList<double> values)
    {
        if (values.Count > 0)
        {
            double max = values[0];
            int result = 0;
            for (int i = 0; i < values.Count; i++)
            {
                if (values[i] > max)
                {
                    max = values[i];
                    result = i;
                }
            }
            return result;
        }
        return -1;
    }

    private static double Similarity(string first, string second, System.Text.RegularExpressions.Regex pattern)
    {
        // Identical texts score 100.0 without calling ComputeSimilarity.
        if (first == second)
        {
            return 100.0;
        }
        return TextSimilarity.ComputeSimilarity(first, second, pattern);
    }
}
