/*
 * Compares two rendered images and builds maps of which rows and columns of the larger one line up
 * with the smaller one. Merge sets tolerance and matchRatio from the first image's format, and
 * BuildMaps then picks a strategy by comparing PageCount, used as the row count, and PageNumber,
 * used as the column count. Rows and columns come from PixelBuffers as lists of hex strings and
 * are compared digit by digit through hexValues. In each map entry, Key marks a match within
 * tolerance and Value marks the entry as kept in the alignment.
 */
using System;
using System.Collections.Generic;
using SelneNo;

#pragma warning disable 1591

internal sealed partial class ImageMerger
{
    /// <summary>
    /// Ranks lowercase hex digits 1 to 16. Any other character, uppercase included, is missing, and
    /// TryGetValue leaves it at 0, so 'A' sits one step from '0'.
    /// </summary>
    private readonly Dictionary<char, byte> hexValues =
        new Dictionary<char, byte>
        {
            {'0', 1},
            {'1', 2},
            {'2', 3},
            {'3', 4},
            {'4', 5},
            {'5', 6},
            {'6', 7},
            {'7', 8},
            {'8', 9},
            {'9', 10},
            {'a', 11},
            {'b', 12},
            {'c', 13},
            {'d', 14},
            {'e', 15},
            {'f', 16}
        };

    /// <summary>
    /// Both stay zero until Merge assigns them; until then CharsMatch demands equal ranks and
    /// LinesMostlyMatch accepts anything.
    /// </summary>
    private int tolerance;
    private double matchRatio;

    public ImageMerger()
    {
    }

    internal List<KeyValuePair<bool, bool>>[] Merge(IDocumentRenderer first, IDocumentRenderer second)
    {
        List<KeyValuePair<bool, bool>>[] result;
        tolerance = ToRotationIndex(first);
        matchRatio = GetMatchRatio(first);
        try
        {
            // Any failure is logged with its message and replaced by an ImageMergeException that
            // is built without the original exception.
            result = BuildMaps(first, second);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in ImageMerger" + ex.Message, ex);
            throw new ImageMergeException();
        }

        return result;
    }

    private List<KeyValuePair<bool, bool>>[] BuildMaps(IDocumentRenderer first, IDocumentRenderer second)
    {
        // array[0] is the row map and array[1] the column map. A branch that fills only one leaves
        // the other null. When one image has more rows but fewer columns, both stay null.
        var array = new List<KeyValuePair<bool, bool>>[2];
        var isConsistent = false;
        var num = 0;
        if (first.PageCount() != second.PageCount() &&
            first.PageNumber() == second.PageNumber())
        {
            // The image with more rows always goes first, and num is how many extra rows it has;
            // for example, 12 rows against 10 gives 2.
            if (first.PageCount() > second.PageCount())
            {
                num = first.PageCount() - second.PageCount();
                array[0] = MatchRows(first, second, isConsistent, num);
            }
            else
            {
                num = second.PageCount() - first.PageCount();
                array[0] = MatchRows(second, first, isConsistent, num);
            }
        }
        else if (first.PageNumber() != second.PageNumber() &&
                 first.PageCount() == second.PageCount())
        {
            if (first.PageNumber() > second.PageNumber())
            {
                num = first.PageNumber() - second.PageNumber();
                array[1] = MatchColumns(first, second, isConsistent, num);
            }
            else
            {
                num = second.PageNumber() - first.PageNumber();
                array[1] = MatchColumns(second, first, isConsistent, num);
            }
        }
        else if (first.PageNumber() != second.PageNumber() &&
                 first.PageCount() != second.PageCount())
        {
            // When one image is larger in both directions, the smaller one is located inside it as
            // a block, and the rows of that block are then checked again.
            if (first.PageCount() > second.PageCount() &&
                first.PageNumber() > second.PageNumber())
            {
                array = LocateSubImage(first, second);
                RefineRows(first, second, array);
            }
            else if (second.PageCount() > first.PageCount() &&
                     second.PageNumber() > first.PageNumber())
            {
                array = LocateSubImage(second, first);
                RefineRows(second, first, array);
            }
        }
        else if (first.PageNumber() == second.PageNumber() &&
                 first.PageCount() == second.PageCount())
        {
            // Equal sizes use MatchRows with sameSize true and no allowed skips, and no column map
            // is built.
            isConsistent = true;
            array[0] = MatchRows(first, second, isConsistent, num);
        }

        return array;
    }

    private List<KeyValuePair<bool, bool>> MatchRows(IDocumentRenderer larger, IDocumentRenderer smaller, bool sameSize, int difference)
    {
        // list.Count doubles as the cursor into larger: each entry added uses up one larger row,
        // so each inner scan resumes after the last row placed.
        var list = new List<KeyValuePair<bool, bool>>();
        var num = 0;
        var flag = false;
        for (var i = 0; i < smaller.PageCount(); i++)
        {
            var source = PixelBuffers.GetRowPixels(smaller.Output(), smaller.Width(), i,
                smaller.Height() / 8);
            for (var j = list.Count; j < larger.PageCount(); j++)
            {
                var source2 = PixelBuffers.GetRowPixels(larger.Output(), larger.Width(), j,
                    larger.Height() / 8);
                if (LinesMatch(source, source2))
                {
                    flag = true;
                    list.Add(new KeyValuePair<bool, bool>(true, true));
                    break;
                }

                // A near match is accepted only once every allowed skip is used, after any exact
                // match, or when the sizes are equal.
                if (LinesMostlyMatch(source, source2) && (num == difference || flag || sameSize))
                {
                    list.Add(new KeyValuePair<bool, bool>(false, true));
                    break;
                }

                // Before the first exact match, up to difference larger rows may be marked skipped
                // as (false, false); 10 rows against 8 allows two leading skips.
                if (num < difference && !flag)
                {
                    num++;
                    list.Add(new KeyValuePair<bool, bool>(false, false));
                }
                else if (sameSize)
                {
                    // With equal sizes, a row that neither matches nor nearly matches is still
                    // kept aligned as (false, true).
                    list.Add(new KeyValuePair<bool, bool>(false, true));
                    break;
                }
            }
        }

        // If skips are left over, the remaining larger rows are filled in as skipped.
        if (list.Count < larger.PageCount() && num < difference)
        {
            for (var k = list.Count; k < larger.PageCount(); k++)
            {
                list.Add(new KeyValuePair<bool, bool>(false, false));
            }
        }

        return list;
    }

    /// <summary>
    /// Mirrors MatchRows over columns, passing PageCount when taking columns from the buffer. It
    /// has no equal-size fallback, and BuildMaps only calls it with sameSize false.
    /// </summary>
    private List<KeyValuePair<bool, bool>> MatchColumns(IDocumentRenderer larger, IDocumentRenderer smaller, bool sameSize, int difference)
    {
        var list = new List<KeyValuePair<bool, bool>>();
        var num = 0;
        var flag = false;
        for (var i = 0; i < smaller.PageNumber(); i++)
        {
            var source = PixelBuffers.GetColumnPixels(smaller.Output(), smaller.PageCount(),
                smaller.Width(), i, smaller.Height() / 8);
            for (var j = list.Count; j < larger.PageNumber(); j++)
            {
                var source2 = PixelBuffers.GetColumnPixels(larger.Output(), larger.PageCount(),
                    larger.Width(), j, larger.Height() / 8);
                if (LinesMatch(source, source2))
                {
                    flag = true;
                    list.Add(new KeyValuePair<bool, bool>(true, true));
                    break;
                }

                if (LinesMostlyMatch(source, source2) && (num == difference || flag || sameSize))
                {
                    list.Add(new KeyValuePair<bool, bool>(false, true));
                    break;
                }

                if (num < difference && !flag)
                {
                    num++;
                    list.Add(new KeyValuePair<bool, bool>(false, false));
                }
            }
        }

        if (list.Count < larger.PageNumber() && num < difference)
        {
            for (var k = list.Count; k < larger.PageNumber(); k++)
            {
                list.Add(new KeyValuePair<bool, bool>(false, false));
            }
        }

        return list;
    }

    private List<KeyValuePair<bool, bool>>[] LocateSubImage(IDocumentRenderer larger, IDocumentRenderer smaller)
    {
        var list = new List<KeyValuePair<bool, bool>>[2];
        list[0] = new List<KeyValuePair<bool, bool>>();
        list[1] = new List<KeyValuePair<bool, bool>>();
        var start = default(Point);
        var end = default(Point);
        var source = PixelBuffers.GetRowPixels(smaller.Output(), smaller.Width(), 0,
            smaller.Height() / 8);
        // Finds the first larger row that contains the smaller image's first row as a consecutive
        // run; end.Y then spans the smaller row count, so a hit at row 3 with 4 smaller rows
        // covers rows 3 to 6. With no hit, start and end stay 0.
        for (var i = 0; i < larger.PageCount(); i++)
        {
            var source2 = PixelBuffers.GetRowPixels(larger.Output(), larger.Width(), i,
                larger.Height() / 8);
            if (!ContainsSequence(source, source2))
            {
                continue;
            }

            start.Y = i;
            end.Y = i + smaller.PageCount() - 1;
            break;
        }

        source = PixelBuffers.GetColumnPixels(smaller.Output(), smaller.PageCount(),
            smaller.Width(), 0, smaller.Height() / 8);
        // The same search over columns sets the horizontal extent from the smaller image's first
        // column.
        for (var j = 0; j < larger.PageNumber(); j++)
        {
            var source3 = PixelBuffers.GetColumnPixels(larger.Output(), larger.PageCount(),
                larger.Width(), j, larger.Height() / 8);
            if (!ContainsSequence(source, source3))
            {
                continue;
            }

            start.X = j;
            end.X = j + (smaller.PageNumber() - 1);
            break;
        }

        FillRegion(larger, list, end, start);
        return list;
    }

    private static void FillRegion(IDocumentRenderer image, IList<List<KeyValuePair<bool, bool>>> maps, Point end, Point start)
    {
        // Indexes inside start..end inclusive become (true, true), and all others (false, false).
        for (var i = 0; i < image.PageCount(); i++)
        {
            maps[0].Add((i < start.Y) | (i > end.Y)
                ? new KeyValuePair<bool, bool>(false, false)
                : new KeyValuePair<bool, bool>(true, true));
        }

        for (var j = 0; j < image.PageNumber(); j++)
        {
            maps[1].Add((j < start.X) | (j > end.X)
                ? new KeyValuePair<bool, bool>(false, false)
                : new KeyValuePair<bool, bool>(true, true));
        }
    }

    private bool LinesMatch(IList<string> first, IList<string> second)
    {
        // second is read at first's positions, so it needs at least as many entries; any extra
        // entries in second are ignored.
        for (var i = 0; i < first.Count; i++)
        {
            if (!CharsMatch(first[i].ToCharArray(), second[i].ToCharArray()))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Two digits match when their hexValues ranks differ by at most tolerance; with tolerance 1,
    /// '9' (10) and 'a' (11) match but '9' and 'b' do not.
    /// </summary>
    private bool CharsMatch(char[] first, char[] second)
    {
        for (var i = 0; i < first.Length; i++)
        {
            hexValues.TryGetValue(first[i], out var value);
            hexValues.TryGetValue(second[i], out var value2);
            if (Math.Abs(value - value2) > tolerance)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same test as CharsMatch, but with an explicit limit instead of the tolerance field, so it
    /// does not depend on Merge.
    /// </summary>
    public bool CharsWithinTolerance(char[] first, char[] second, int maxDifference)
    {
        for (var i = 0; i < first.Length; i++)
        {
            hexValues.TryGetValue(first[i], out var value);
            hexValues.TryGetValue(second[i], out var value2);
            if (Math.Abs(value - value2) > maxDifference)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Tries each start position in lines and compares the following entries with the pattern,
    /// resetting both counters on a mismatch. It returns true once every pattern entry has matched
    /// in a row; an empty pattern gives false.
    /// </summary>
    private bool ContainsSequence(IList<string> pattern, IList<string> lines)
    {
        var num = 0;
        var num2 = 0;
        for (var i = 0; i < lines.Count; i++)
        {
            for (var j = i; num2 < pattern.Count && j < lines.Count; j++)
            {
                if (!CharsMatch(lines[j].ToCharArray(), pattern[num2].ToCharArray()))
                {
                    break;
                }

                num++;
                num2++;
                if (num == pattern.Count)
                {
                    return true;
                }
            }

            num2 = 0;
            num = 0;
        }

        return false;
    }

    /// <summary>
    /// Needs at least first.Count times matchRatio matches: with 8 entries, ratio 0.3 needs 3 (2.4
    /// rounded up by the comparison) and 0.75 needs 6. An empty list always passes.
    /// </summary>
    private bool LinesMostlyMatch(IList<string> first, IList<string> second)
    {
        var num = 0;
        for (var i = 0; i < first.Count; i++)
        {
            if (CharsMatch(first[i].ToCharArray(), second[i].ToCharArray()))
            {
                num++;
            }
        }

        return (double)num >= first.Count * matchRatio;
    }

    private void RefineRows(IDocumentRenderer larger, IDocumentRenderer smaller, List<KeyValuePair<bool, bool>>[] maps)
    {
        // num is the last column entry and num2 the first that satisfy the cached predicates;
        // refinement runs only when num is above 0 and num2 lies before it.
        var num = maps[1].FindLastIndex(PredicateCache.LastColumnPredicate ??
            (PredicateCache.LastColumnPredicate =
                new Predicate<KeyValuePair<bool, bool>>(PredicateCache.Instance.MatchesLastColumn)));
        var num2 = maps[1].FindIndex(PredicateCache.ColumnPredicate ??
            (PredicateCache.ColumnPredicate =
                new Predicate<KeyValuePair<bool, bool>>(PredicateCache.Instance.MatchesFirstColumn)));
        if (num > 0 && num2 < num)
        {
            // Steps num2 forward at least once and keeps going until a column whose Key is true is
            // reached or the bound near the end of the map ends the loop.
            while ((num2 + 1 < maps[1].Count - 1) & !maps[1][++num2].Key)
            {
            }

            var num4 = maps[0].FindIndex(PredicateCache.RowPredicate ??
                (PredicateCache.RowPredicate =
                    new Predicate<KeyValuePair<bool, bool>>(PredicateCache.Instance.MatchesFirstRow)));
            // Starting at the row chosen by the row predicate, each smaller row is compared with
            // the pixels GetColumnPixels takes from the matching larger row using num2 and num. A
            // row that fails stays aligned but is downgraded to (false, true).
            for (var i = 0; i < smaller.PageCount() && num4 < maps[0].Count; num4++, i++)
            {
                var list = PixelBuffers.GetRowPixels(smaller.Output(), smaller.Width(), i,
                    smaller.Height() / 8);
                var source = PixelBuffers.GetColumnPixels(
                    PixelBuffers.GetRowPixels(larger.Output(), larger.Width(), num4),
                    larger.Height() / 8, num2, num);
                if (!LinesMatch(list, source))
                {
                    maps[0][num4] = new KeyValuePair<bool, bool>(false, true);
                }
            }
        }
    }

    public static int ToRotationIndex(IDocumentRenderer image)
    {
        // The result becomes CharsMatch's tolerance: format 8192 gives 0, so only identical digits
        // match; 16 gives 1, 1024 gives 5, and any other format 3.
        switch ((long)image.Format())
        {
            case 16L:
                return 1;
            case 1024L:
                return 5;
            case 8192L:
                return 0;
            default:
                return 3;
        }
    }

    private static double GetMatchRatio(IDocumentRenderer image)
    {
        // Format 1024 needs 75 percent of entries to match for a near match; every other format
        // needs 30 percent.
        if ((long)image.Format() == 1024L)
        {
            return 0.75;
        }

        return 0.3;
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
        /// <summary>
        /// RefineRows creates the predicates on first use and reuses them afterwards; Instance
        /// supplies the methods they wrap.
        /// </summary>
        public static readonly PredicateCache Instance = new PredicateCache();

        public static Predicate<KeyValuePair<bool, bool>> LastColumnPredicate;
        public static Predicate<KeyValuePair<bool, bool>> ColumnPredicate;
        public static Predicate<KeyValuePair<bool, bool>> RowPredicate;
    }
}
