/*
 * Aligns two parallel lists of changes, where null marks a gap on one side. For each gap it tries
 * folding the text-collection rows opposite the gap into the matched row just above or below. A
 * fold is kept only if the similarity of the result, computed with the given regex, beats the
 * neighbour pair's current score. Folded rows are removed from both lists at the same indexes.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class RecordAligner
{
    internal void AlignLeftGaps<T>(List<T>[] a, Regex b) where T : IStyledChange
    {
        int i = 0;
        // A successful merge removes rows, so i is not advanced and the row that moved into
        // position i is checked next. The first pass handles gaps in list 0 and the second handles
        // gaps in list 1.
        while (i < a[0].Count) {
            if ((object)a[0][i] != null || !RecordAligner.TryMergeLeftForward(i, (object)a as List<IStyledChange>[], b) && !RecordAligner.TryMergeLeftBackward(i, (object)a as List<IStyledChange>[], b)) {
                i++;
            }
        }
        i = 0;
        while (i < a[0].Count) {
            if ((object)a[1][i] != null || !RecordAligner.TryMergeRightForward(i, (object)a as List<IStyledChange>[], b) && !RecordAligner.TryMergeRightBackward(i, (object)a as List<IStyledChange>[], b)) {
                i++;
            }
        }
    }

    /// <summary>
    /// Handles a gap in list 0 at index a by appending following list-1 rows to the list-1 text of
    /// the row above. The base score is that row pair's similarity. Each consecutive gap adds one
    /// candidate score, or negative infinity when the row is not a text collection or the
    /// accumulated text is a form feed. With a base of 60 and candidates [70, -inf, 80], index 2
    /// wins and rows a to a+2 are merged.
    /// </summary>
    private static bool TryMergeLeftForward(int a, List<IStyledChange>[] b, Regex c)
    {
        bool result;
        if (a > 0 && RecordAligner.HasPreviousPair(a, b)) {
            string text = b[0][a - 1].GetText();
            string text2 = b[1][a - 1].GetText();
            double num = RecordAligner.Similarity(text, text2, c);
            List<double> scores = new List<double>();
            int i = a;
            while (null == b[0][i]) {
                if ((object)b[1][i] is IStringCollection && "\f" != text2) {
                    text2 = text2 + "\r" + b[1][i].GetText();
                    scores.Add(RecordAligner.Similarity(text, text2, c));
                } else {
                    scores.Add(double.NegativeInfinity);
                }
                i++;
                // Stops at the list end so a trailing run of gaps does not index past it.
                if (i >= b[0].Count) {
                    break;
                }
            }
            int num2 = RecordAligner.IndexOfMax(scores);
            if (num2 != -1 && scores[num2] > num) {
                RecordAligner.MergeForward<IStyledChange>(a, num2, b, 1);
                result = true;
            } else {
                result = false;
            }
        } else {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Works like the forward search but moves upward. Each list-1 row is prepended to the list-1
    /// text of the pair below, and a win merges rows a down to a minus the best index into that
    /// lower row.
    /// </summary>
    private static bool TryMergeLeftBackward(int a, List<IStyledChange>[] b, Regex c)
    {
        bool result;
        if (a < b[0].Count - 1 && RecordAligner.HasNextPair(a, b)) {
            string text = b[0][a + 1].GetText();
            string text2 = b[1][a + 1].GetText();
            double num = RecordAligner.Similarity(text, text2, c);
            List<double> scores = new List<double>();
            int i = a;
            while (null == b[0][i]) {
                if ((object)b[1][i] is IStringCollection && "\f" != text2) {
                    text2 = b[1][i].GetText() + "\r" + text2;
                    scores.Add(RecordAligner.Similarity(text, text2, c));
                } else {
                    scores.Add(double.NegativeInfinity);
                }
                i--;
                if (i < 0) {
                    break;
                }
            }
            int num2 = RecordAligner.IndexOfMax(scores);
            if (num2 != -1 && scores[num2] > num) {
                RecordAligner.MergeBackward<IStyledChange>(a, num2, b, 1);
                result = true;
            } else {
                result = false;
            }
        } else {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Handles gaps in list 1 the same way, appending list-0 rows to the list-0 text above and
    /// merging them into list 0.
    /// </summary>
    private static bool TryMergeRightForward(int a, List<IStyledChange>[] b, Regex c)
    {
        bool result;
        if (a > 0 && RecordAligner.HasPreviousPair(a, b)) {
            string text = b[0][a - 1].GetText();
            string text2 = b[1][a - 1].GetText();
            double num = RecordAligner.Similarity(text, text2, c);
            List<double> scores = new List<double>();
            int i = a;
            while (null == b[1][i]) {
                if ((object)b[0][i] is IStringCollection && "\f" != text) {
                    text = text + "\r" + b[0][i].GetText();
                    scores.Add(RecordAligner.Similarity(text, text2, c));
                } else {
                    scores.Add(double.NegativeInfinity);
                }
                i++;
                if (i >= b[1].Count) {
                    break;
                }
            }
            int num2 = RecordAligner.IndexOfMax(scores);
            if (num2 != -1 && scores[num2] > num) {
                RecordAligner.MergeForward<IStyledChange>(a, num2, b, 0);
                result = true;
            } else {
                result = false;
            }
        } else {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Works upward for gaps in list 1, prepending list-0 rows to the list-0 text of the pair
    /// below.
    /// </summary>
    private static bool TryMergeRightBackward(int a, List<IStyledChange>[] b, Regex c)
    {
        bool result;
        if (a < b[0].Count - 1 && RecordAligner.HasNextPair(a, b)) {
            string text = b[0][a + 1].GetText();
            string text2 = b[1][a + 1].GetText();
            double num = RecordAligner.Similarity(text, text2, c);
            List<double> scores = new List<double>();
            int i = a;
            while (null == b[1][i]) {
                if ((object)b[0][i] is IStringCollection && "\f" != text) {
                    text = b[0][i].GetText() + "\r" + text;
                    scores.Add(RecordAligner.Similarity(text, text2, c));
                } else {
                    scores.Add(double.NegativeInfinity);
                }
                i--;
                if (i < 0) {
                    break;
                }
            }
            int num2 = RecordAligner.IndexOfMax(scores);
            if (num2 != -1 && scores[num2] > num) {
                RecordAligner.MergeBackward<IStyledChange>(a, num2, b, 0);
                result = true;
            } else {
                result = false;
            }
        } else {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Folds rows a through a+b of list l into the list-l row at a-1. Each row that is a text
    /// collection adds a carriage return to the target and then has its children added to it. All
    /// of those rows are then removed from both lists.
    /// </summary>
    private static void MergeForward<T>(int a, int b, IList<List<T>> c, int l) where T : IStyledChange
    {
        IStringCollection target = (object)c[l][a - 1] as IStringCollection;
        for (int num = a; num <= a + b; num++) {
            if (target != null) {
                IStringCollection source = (object)c[l][num] as IStringCollection;
                if (null != source) {
                    target.Add6("\r");
                    foreach (IStyledChange child in source) {
                        ((IChangeGroup)target).AddChild(child, false);
                    }
                }
            }
        }
        // Removing from the highest index down keeps the lower indexes still to be removed valid.
        for (int j = a + b; j >= a; j--) {
            c[0].RemoveAt(j);
            c[1].RemoveAt(j);
        }
    }

    /// <summary>
    /// Folds rows a down to a-b into the row at a+1. Each source gets a trailing carriage return,
    /// and its children are inserted before the target's current first child. Because row a goes in
    /// first and row a-1 then lands in front of it, the original top-to-bottom order is kept.
    /// </summary>
    private static void MergeBackward<T>(int a, int b, IList<List<T>> c, int l) where T : IStyledChange
    {
        IStringCollection target = (object)c[l][a + 1] as IStringCollection;
        int i = a;
        while (i >= a - b) {
            if (target != null) {
                IStringCollection source = (object)c[l][i] as IStringCollection;
                if (null != source) {
                    source.Add6("\r");
                    if (((IChangeGroup)target).GetChildren(false).Length != 0) {
                        IStyledChange first = ((IChangeGroup)target).GetChildren(false)[0];
                        foreach (IStyledChange child in source) {
                            ((IChangeGroup)target).InsertBefore(child, first);
                        }
                    }
                }
            }
            // Removal counts down from a, so rows below i keep their indexes for later passes.
            c[0].RemoveAt(i);
            c[1].RemoveAt(i);
            i--;
        }
    }

    /// <summary>
    /// Returns the index of the largest value, or -1 for an empty list. Only a strictly larger
    /// value replaces the current best, so ties keep the earliest index; [-inf, 50, 50] gives 1.
    /// </summary>
    private static int IndexOfMax(IList<double> a)
    {
        int result;
        if (a.Count > 0) {
            double num = a[0];
            int num2 = 0;
            for (int i = 0; i < a.Count; i++) {
                if (a[i] > num) {
                    num = a[i];
                    num2 = i;
                }
            }
            result = num2;
        } else {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// True only when both rows just above a are text collections.
    /// </summary>
    private static bool HasPreviousPair(int a, IList<List<IStyledChange>> b)
    {
        bool result;
        if (!((object)b[0][a - 1] is IStringCollection) || !((object)b[1][a - 1] is IStringCollection)) {
            result = false;
        } else {
            result = (null != b[0][a - 1] && null != b[1][a - 1]);
        }
        return result;
    }

    /// <summary>
    /// True only when both rows just below a are text collections.
    /// </summary>
    private static bool HasNextPair(int a, IList<List<IStyledChange>> b)
    {
        bool result;
        if (!((object)b[0][a + 1] is IStringCollection) || !((object)b[1][a + 1] is IStringCollection)) {
            result = false;
        } else {
            result = (null != b[0][a + 1] && null != b[1][a + 1]);
        }
        return result;
    }

    private static double Similarity(string a, string b, Regex c)
    {
        double result;
        // Identical strings score 100 without calling the scorer. Any other pair goes to
        // TextSimilarity along with the regex.
        if (a == b) {
            result = 100.0;
        } else {
            result = TextSimilarity.ComputeSimilarity(a, b, c);
        }
        return result;
    }
}
