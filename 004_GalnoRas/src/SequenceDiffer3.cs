/*
 * Aligns two lists of IChildNode elements with SequenceDiffer2. It uses a distance that first
 * tries TextComparer's object comparison and then compares the elements' Author() text, with equal
 * Author() strings counting as equal. The code treats the two result lists as columns of equal
 * length, where null marks a gap. A clean-up pass then looks at each gap and tries to fold a run
 * of unmatched elements into the neighbouring matched element. It does this when joining their
 * text raises the similarity score, moving Children across and deleting those columns from both
 * lists. Each Diff call overwrites the stored options that the distance methods read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Comparison.Options;

internal sealed class SequenceDiffer3
{
    /// <summary>
    /// Set by each Diff call and read by both Distance methods, including from inside the alignment
    /// delegates.
    /// </summary>
    private CompareOptions _compareOptions;

    /// <summary>
    /// Aligns two sequences of compare elements.
    /// </summary>
    /// <param name="first">The first sequences of compare elements.</param>
    /// <param name="second">The second sequences of compare elements.</param>
    /// <param name="options">Custom compare options.</param>
    internal List<T>[] Diff<T>(IList<T> first, IList<T> second, CompareOptions options) where T : IChildNode
    {
        // Must be set before Align runs, because the Distance delegate reads it during alignment.
        _compareOptions = options;

        SequenceDiffer2<T> hirschberg = new SequenceDiffer2<T>(
            new SequenceDiffer2<T>.AlignDelegate(Distance<T>),
            new SequenceDiffer2<T>.EqualityDelegate(NodesEqual<T>));

        List<T>[] result = hirschberg.Align(first, second);

        // Mutates the result lists and the Children of the kept elements in place before they are
        // returned.
        CompensateWhitespaceMisalignments(result);

        return result;
    }

    /// <summary>
    /// Returns any non-zero result of CompareObjects directly; only when it gives 0 are the Author
    /// texts compared, with runs of spaces collapsed first.
    /// </summary>
    private int Distance<T>(T a, T b)
    {
        TextComparer comparer = new TextComparer(_compareOptions);
        int result = comparer.CompareObjects<T>(a, b);
        if (result != 0)
        {
            return result;
        }

        IChildNode t1 = a as IChildNode;
        IChildNode t2 = b as IChildNode;
        int distance = comparer.CompareTexts(
            CollapseSpaces(t1.Author()),
            CollapseSpaces(t2.Author()),
            _compareOptions.WordSeparator,
            _compareOptions.TextFilters,
            false,
            12,
            true);
        return distance;
    }

    /// <summary>
    /// Replaces repeatedly until no double space remains: "a    b" becomes "a  b" and then "a b".
    /// </summary>
    internal static string CollapseSpaces(string source)
    {
        string value = source;
        while (value.IndexOf("  ", StringComparison.Ordinal) != -1) 
        {
            value = value.Replace("  ", " ");
        }

        return value;
    }

    /// <summary>
    /// Ordinal string equality of Author(); false when either value is not an IChildNode.
    /// </summary>
    internal static bool NodesEqual<T>(T l1, T l2)
    {
        if (l1 is IChildNode && l2 is IChildNode)
        {
            if ((l1 as IChildNode).Author().Equals((l2 as IChildNode).Author()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The first pass handles gaps in the first list, the second pass gaps in the second list.
    /// </summary>
    private void CompensateWhitespaceMisalignments<T>(List<T>[] result) where T : IChildNode
    {
        int i = 0;
        while (i < result[0].Count)
        {
            if (result[0][i] == null)
            {
                if (MatchLeft(i, result) || MatchRight(i, result))
                {
                    // A successful merge deleted the columns starting at i, so i is rechecked
                    // instead of advanced.
                    continue;
                }
            }

            i++;
        }

        i = 0;
        while (i < result[0].Count)
        {
            if (result[1][i] == null)
            {
                if (MatchLeft2(i, result) || MatchRight2(i, result))
                {
                    continue;
                }
            }

            i++;
        }
    }

    /// <summary>
    /// Needs the column before i to hold elements on both sides. Unmatched second-list texts from i
    /// onward are appended to that column's second text, one at a time, and the similarity is
    /// scored after each. If the best score beats the current one, the run is merged left. For
    /// example, with "hello" against "hel" and a gap column holding "lo", the join gives "hello",
    /// scores 100 and is merged.
    /// </summary>
    private bool MatchLeft<T>(int i, List<T>[] result) where T : IChildNode
    {
        if (i > 0 &&
            result[0][i - 1] != null &&
            result[1][i - 1] != null &&
            result[0][i - 1] != null &&
            result[1][i - 1] != null)
        {
            string curr = result[0][i - 1].Author();
            string mod = result[1][i - 1].Author();
            double current = Distance(curr, mod);

            List<double> possibilities = new List<double>();
            int j = i;
            while (result[0][j] == null)
            {
                if (result[1][j] != null)
                {
                    StringBuilder sb = new StringBuilder(mod);
                    sb.Append(result[1][j].Author());
                    mod = sb.ToString();
                    possibilities.Add(Distance(curr, mod));
                }

                j++;
                if (j >= result[0].Count)
                {
                    break;
                }
            }

            // k is the index of the best extension and also the number of extra columns after i
            // that DoLeft folds in.
            int k = Best(possibilities);
            if (possibilities[k] > current)
            {
                DoLeft(i, k, result, 1);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirror of MatchLeft: needs the column after i matched on both sides, and walks backwards
    /// from i, prepending unmatched second-list texts.
    /// </summary>
    private bool MatchRight<T>(int i, List<T>[] result) where T : IChildNode
    {
        if (i < result[0].Count - 1 &&
            result[0][i + 1] != null &&
            result[1][i + 1] != null &&
            result[0][i + 1] != null &&
            result[1][i + 1] != null)
        {
            string curr = result[0][i + 1].Author();
            string mod = result[1][i + 1].Author();
            double current = Distance(curr, mod);

            List<double> possibilities = new List<double>();
            int j = i;
            while (result[0][j] == null)
            {
                if (result[1][j] != null)
                {
                    mod = result[1][j].Author() + mod;
                    possibilities.Add(Distance(curr, mod));
                }

                j--;
                if (j < 0)
                {
                    break;
                }
            }

            int k = Best(possibilities);
            if (possibilities[k] > current)
            {
                DoRight(i, k, result, 1);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same as MatchLeft with the sides swapped: the gap is in the second list, so first-list texts
    /// are appended to curr and DoLeft merges side 0.
    /// </summary>
    private bool MatchLeft2<T>(int i, List<T>[] result) where T : IChildNode
    {
        if (i > 0 &&
            result[0][i - 1] != null &&
            result[1][i - 1] != null &&
            result[0][i - 1] != null &&
            result[1][i - 1] != null)
        {
            string curr = result[0][i - 1].Author();
            string mod = result[1][i - 1].Author();
            double current = Distance(curr, mod);

            List<double> possibilities = new List<double>();
            int j = i;
            while (result[1][j] == null)
            {
                if (result[0][j] != null)
                {
                    StringBuilder sb = new StringBuilder(curr);
                    sb.Append(result[0][j].Author());
                    curr = sb.ToString();
                    possibilities.Add(Distance(curr, mod));
                }

                j++;
                if (j >= result[1].Count)
                {
                    break;
                }
            }

            int k = Best(possibilities);
            if (possibilities[k] > current)
            {
                DoLeft(i, k, result, 0);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirror of MatchLeft2, prepending first-list texts while walking backwards from i.
    /// </summary>
    private bool MatchRight2<T>(int i, List<T>[] result) where T : IChildNode
    {
        if (i < result[0].Count - 1 &&
            result[0][i + 1] != null &&
            result[1][i + 1] != null &&
            result[0][i + 1] != null &&
            result[1][i + 1] != null)
        {
            string curr = result[0][i + 1].Author();
            string mod = result[1][i + 1].Author();
            double current = Distance(curr, mod);

            List<double> possibilities = new List<double>();
            int j = i;
            while (result[1][j] == null)
            {
                if (result[0][j] != null)
                {
                    curr = result[0][j].Author() + curr;
                    possibilities.Add(Distance(curr, mod));
                }

                j--;
                if (j < 0)
                {
                    break;
                }
            }

            int k = Best(possibilities);
            if (possibilities[k] > current)
            {
                DoRight(i, k, result, 0);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the index of the highest score; ties keep the earliest because the comparison is
    /// strict, so [40, 75, 75] gives 1. An empty list gives 0.
    /// </summary>
    private static int Best(List<double> possibilities)
    {
        if (possibilities.Count > 0)
        {
            double best = possibilities[0];
            int result = 0;
            for (int i = 0; i < possibilities.Count; i++)
            {
                if (possibilities[i] > best)
                {
                    best = possibilities[i];
                    result = i;
                }
            }

            return result;
        }

        return 0;
    }

    /// <summary>
    /// Identical strings score 100 directly; otherwise TextSimilarity scores them, and higher means
    /// more alike to its callers.
    /// </summary>
    private double Distance(string first, string second)
    {
        if (first == second)
        {
            return 100d;
        }

        return TextSimilarity.ComputeSimilarity(first, second, _compareOptions.WordSeparator);
    }

    /// <summary>
    /// Appends the Children of side boy's elements in columns a..a+b to the element in column a-1,
    /// then deletes those columns from both lists back to front so the remaining indices stay
    /// valid. With a=3 and b=1, columns 3 and 4 are moved into column 2, then column 4 is removed,
    /// then column 3.
    /// </summary>
    private static void DoLeft<T>(int a, int b, List<T>[] result, int boy) where T : IChildNode
    {
        IChildNode typePlaceholder = result[boy][a - 1] as IChildNode;
        for (int i = a; i <= a + b; i++)
        {
            if (typePlaceholder != null)
            {
                IChildNode temp = result[boy][i] as IChildNode;
                if (temp != null)
                {
                    typePlaceholder.Children().AddRange(temp.Children());
                }
            }
        }

        for (int i = a + b; i >= a; i--)
        {
            result[0].RemoveAt(i);
            result[1].RemoveAt(i);
        }
    }

    /// <summary>
    /// Walks from column a down to a-b, inserting each element's Children at the front of the
    /// element in column a+1 and then deleting that column from both lists. With a=5 and b=2,
    /// columns 5, 4 and 3 are prepended in turn, so their children end up in the order 3, 4, 5
    /// ahead of the anchor's own. The anchor is held by reference, so index shifts from the
    /// deletions do not affect it.
    /// </summary>
    private static void DoRight<T>(int a, int b, List<T>[] result, int boy) where T : IChildNode
    {
        IChildNode typePlaceholder = result[boy][a + 1] as IChildNode;
        for (int i = a; i >= a - b; i--)
        {
            if (typePlaceholder != null)
            {
                IChildNode temp = result[boy][i] as IChildNode;
                if (temp != null)
                {
                    typePlaceholder.Children().InsertRange(0, temp.Children());
                }
            }

            result[0].RemoveAt(i);
            result[1].RemoveAt(i);
        }
    }
}
