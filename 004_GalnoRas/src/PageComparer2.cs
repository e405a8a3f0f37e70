/*
 * Compares two rendered pages of the same renderer type and records row and column changes on
 * their surfaces. ComparePages sets the shared static tolerance and threshold, gets per-row and
 * per-column match lists from ImageMerger, and asks GetPageState whether the page counts as
 * replaced. If it does, the source is marked Deleted, the target Inserted, and 3 is returned.
 * Otherwise CompareRows and CompareColumns record deletions, insertions and pixel style changes on
 * the larger side, and the result is 0 when the source is larger, else 1.
 */
using GalnoRas.Comparison.Comparer;
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;

internal static partial class PageComparer2
{
    /// <summary>
    /// Reset at the start of each ComparePages call and read by RowsAndColumnsMostlyChanged; as a
    /// static, it is shared by every caller.
    /// </summary>
    private static double threshold;

    /// <summary>
    /// Also reset per call, from ImageMerger.ToRotationIndex(source); ColorsMatch passes it to
    /// CharsWithinTolerance.
    /// </summary>
    private static int tolerance;

    /// <summary>
    /// Both statics must be set before GetPageState and the pixel comparisons run, because those
    /// read them.
    /// </summary>
    internal static byte ComparePages(IDocumentRenderer source, IDocumentRenderer target, int position)
    {
        tolerance = ImageMerger.ToRotationIndex(source);
        threshold = GetThreshold(source);
        LoggerHub.LogTrace("Start comparing page with position " + position.ToString() + ".");
        if (target.GetType() != source.GetType())
        {
            throw new ArgumentException("Type error in ComparePages (IComparisonPage)");
        }
        // Index 0 holds the row match list and index 1 the column match list; either may be null.
        List<KeyValuePair<bool, bool>>[] differences = new ImageMerger().Merge(source, target);
        bool sourceIsLarger = IsLarger(source, target);
        if (GetPageState(differences, source, target, sourceIsLarger) != 3)
        {
            // Only the passes whose list exists run; when both exist, rows are handled before
            // columns, and both use the same sourceIsLarger.
            if (differences[0] != null && differences[1] == null)
            {
                CompareRows(source, target, differences, sourceIsLarger);
            }
            else if (differences[1] != null && differences[0] == null)
            {
                CompareColumns(source, target, differences, sourceIsLarger);
            }
            else if (differences[1] != null && differences[0] != null)
            {
                CompareRows(source, target, differences, sourceIsLarger);
                CompareColumns(source, target, differences, sourceIsLarger);
            }
            if (sourceIsLarger)
            {
                return 0;
            }
            return 1;
        }
        ((IChangeTypeHolder2)source).SetChangeType(ChangeType.Deleted);
        ((IChangeTypeHolder2)target).SetChangeType(ChangeType.Inserted);
        // Reached when most entries are unmatched or both lists are null.
        return 3;
    }

    /// <summary>
    /// True when the source PageNumber is greater; otherwise PageCount decides, even if the source
    /// PageNumber is smaller. So 10/5 against 8/50 is true, 5/50 against 8/40 is also true, and
    /// equal pairs are false.
    /// </summary>
    private static bool IsLarger(IDocumentRenderer source, IDocumentRenderer target)
    {
        if (source.PageNumber() > target.PageNumber())
        {
            return true;
        }
        return source.PageCount() > target.PageCount();
    }

    private static int GetPageState(List<KeyValuePair<bool, bool>>[] differences, IDocumentRenderer source, IDocumentRenderer target, bool sourceIsLarger)
    {
        // count is passed by value and starts at zero; the helpers return only a bool, so the
        // tally never leaves them.
        int count = 0;
        bool mostlyChanged;
        if (differences[0] != null && differences[1] == null)
        {
            mostlyChanged = RowsMostlyChanged(differences, sourceIsLarger, count, source, target);
        }
        else if (differences[1] != null && differences[0] == null)
        {
            mostlyChanged = ColumnsMostlyChanged(differences, sourceIsLarger, count, source, target);
        }
        else
        {
            // Reached when both lists are present or both are null; with both null there is
            // nothing to compare, and the page is reported as replaced.
            if (differences[0] == null || differences[1] == null)
            {
                return 3;
            }
            mostlyChanged = RowsAndColumnsMostlyChanged(differences, sourceIsLarger, count, source, target);
        }
        if (mostlyChanged)
        {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// Counts row entries whose Key is false and returns true when they exceed 80% of the larger
    /// side's PageCount. With PageCount 100, 85 unmatched rows exceed 80 and return true, while 80
    /// does not.
    /// </summary>
    private static bool RowsMostlyChanged(IList<List<KeyValuePair<bool, bool>>> differences, bool sourceIsLarger, int count, IDocumentRenderer source, IDocumentRenderer target)
    {
        for (int i = 0; i < differences[0].Count; i++)
        {
            if (!differences[0][i].Key)
            {
                count++;
            }
        }
        if ((sourceIsLarger && (double)count > (double)source.PageCount() * 0.8) || (!sourceIsLarger && (double)count > (double)target.PageCount() * 0.8))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The same 80% rule, applied to column entries and measured against the larger side's
    /// PageNumber instead of PageCount.
    /// </summary>
    private static bool ColumnsMostlyChanged(IList<List<KeyValuePair<bool, bool>>> differences, bool sourceIsLarger, int count, IDocumentRenderer source, IDocumentRenderer target)
    {
        for (int i = 0; i < differences[1].Count; i++)
        {
            if (!differences[1][i].Key)
            {
                count++;
            }
        }
        if ((sourceIsLarger && (double)count > (double)source.PageNumber() * 0.8) || (!sourceIsLarger && (double)count > (double)target.PageNumber() * 0.8))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds unmatched rows and columns and checks them against PageCount plus PageNumber times the
    /// format-dependent threshold. PageCount 50 and PageNumber 40 with the UTF-16 ratio 0.45 give a
    /// limit of 40.5, so 41 unmatched entries return true.
    /// </summary>
    private static bool RowsAndColumnsMostlyChanged(IList<List<KeyValuePair<bool, bool>>> differences, bool sourceIsLarger, int count, IDocumentRenderer source, IDocumentRenderer target)
    {
        for (int i = 0; i < differences[0].Count; i++)
        {
            if (!differences[0][i].Key)
            {
                count++;
            }
        }
        for (int j = 0; j < differences[1].Count; j++)
        {
            if (!differences[1][j].Key)
            {
                count++;
            }
        }
        if ((sourceIsLarger && (double)count > (double)(source.PageCount() + source.PageNumber()) * threshold) || (!sourceIsLarger && (double)count > (double)(target.PageCount() + target.PageNumber()) * threshold))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks row entries from the first index matching the start predicate to the last index
    /// matching the end predicate. offset counts rows recorded as deleted or inserted, so later
    /// rows line up with the other page.
    /// </summary>
    private static void CompareRows(IDocumentRenderer source, IDocumentRenderer target, List<KeyValuePair<bool, bool>>[] differences, bool sourceIsLarger)
    {
        KeyValuePair<bool, bool> entry = default(KeyValuePair<bool, bool>);
        int i;
        int offset = 0;
        List<KeyValuePair<bool, bool>> rows = differences[0];
        if (PageComparer2.PredicateCache.RowStartPredicate == null)
        {
            PageComparer2.PredicateCache.RowStartPredicate = new Predicate<KeyValuePair<bool, bool>>(PageComparer2.PredicateCache.Instance.buzg);
        }
        // If nothing matches the start predicate, FindIndex gives -1 and the i >= 0 test ends the
        // loop at once. The end index is looked up again on every pass.
        for (i = rows.FindIndex(PageComparer2.PredicateCache.RowStartPredicate); i <= differences[0].FindLastIndex((PageComparer2.PredicateCache.RowEndPredicate == null) ? (PageComparer2.PredicateCache.RowEndPredicate = new Predicate<KeyValuePair<bool, bool>>(PageComparer2.PredicateCache.Instance.buzh)) : PageComparer2.PredicateCache.RowEndPredicate) && i >= 0; i++)
        {
            // Key and Value both false records the row as Deleted on a larger source or Inserted
            // on a larger target. Bumping offset makes later rows read the other page one position
            // earlier or later.
            if (BoolArrays.AllTrue(new bool[]
            {
                            !differences[0][i].Key,
                            !differences[0][i].Value
            }))
            {
                if (sourceIsLarger)
                {
                    ((IChangeTypeHolder2)source).SetChangeType(ChangeType.Modified);
                    source.Surface().__n71bd37b1a5c7ef5d7e424cc4("Row", new ChangeRecord(i, ChangeType.Deleted, null));
                    offset++;
                }
                else
                {
                    ((IChangeTypeHolder2)target).SetChangeType(ChangeType.Modified);
                    target.Surface().__n71bd37b1a5c7ef5d7e424cc4("Row", new ChangeRecord(i, ChangeType.Inserted, null));
                    offset++;
                }
            }
            else
            {
                entry = differences[0][i];
                // Key false with Value true triggers a pixel comparison; entries whose Key is true
                // are left alone.
                if (BoolArrays.AllTrue(new bool[]
                {
                                !entry.Key,
                                entry.Value
                }))
                {
                    Dictionary<int, SelneNo.Color> changes;
                    if (sourceIsLarger)
                    {
                        // Source row i pairs with target row i - offset, so after one deleted row,
                        // source row 3 is compared with target row 2. Height()/8 is the byte
                        // stride: a Height() of 32 steps 4 bytes.
                        changes = CompareRowPixels(PixelBuffers.addt(source.Output(), source.Width(), i), PixelBuffers.addt(target.Output(), target.Width(), i - offset), differences, source.Height() / 8);
                        ((IChangeTypeHolder2)source).SetChangeType(ChangeType.Modified);
                        // The page is already marked Modified even if no pixel differs; a
                        // StyleChanged record is added only when some do.
                        if (changes.Count > 0)
                        {
                            source.Surface().__n71bd37b1a5c7ef5d7e424cc4("Row", new ChangeRecord(i, ChangeType.StyleChanged, changes));
                        }
                    }
                    else if (i + offset < target.PageCount() && i < source.PageCount())
                    {
                        // Target row i + offset is compared against source row i, only while both
                        // indices stay below each side's PageCount; the record uses the target's
                        // row index.
                        List<byte> sourceRow = PixelBuffers.addt(source.Output(), source.Width(), i);
                        changes = CompareRowPixels(PixelBuffers.addt(target.Output(), target.Width(), i + offset), sourceRow, differences, target.Height() / 8);
                        ((IChangeTypeHolder2)target).SetChangeType(ChangeType.Modified);
                        if (changes.Count > 0)
                        {
                            target.Surface().__n71bd37b1a5c7ef5d7e424cc4("Row", new ChangeRecord(i + offset, ChangeType.StyleChanged, changes));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors CompareRows on the column list. Positions are recorded as column index times
    /// Height()/8, and the indices are bounded by Width() instead of PageCount.
    /// </summary>
    private static void CompareColumns(IDocumentRenderer source, IDocumentRenderer target, IList<List<KeyValuePair<bool, bool>>> differences, bool sourceIsLarger)
    {
        KeyValuePair<bool, bool> entry = default(KeyValuePair<bool, bool>);
        int i;
        int offset = 0;
        List<KeyValuePair<bool, bool>> columns = differences[1];
        if (PageComparer2.PredicateCache.ColumnStartPredicate == null)
        {
            PageComparer2.PredicateCache.ColumnStartPredicate = new Predicate<KeyValuePair<bool, bool>>(PageComparer2.PredicateCache.Instance.buzi);
        }
        for (i = columns.FindIndex(PageComparer2.PredicateCache.ColumnStartPredicate); i <= differences[1].FindLastIndex((PageComparer2.PredicateCache.ColumnEndPredicate == null) ? (PageComparer2.PredicateCache.ColumnEndPredicate = new Predicate<KeyValuePair<bool, bool>>(PageComparer2.PredicateCache.Instance.buzj)) : PageComparer2.PredicateCache.ColumnEndPredicate) && i >= 0; i++)
        {
            if (BoolArrays.AllTrue(new bool[]
            {
                            !differences[1][i].Key,
                            !differences[1][i].Value
            }))
            {
                if (sourceIsLarger)
                {
                    ((IChangeTypeHolder2)source).SetChangeType(ChangeType.Modified);
                    source.Surface().__n71bd37b1a5c7ef5d7e424cc4("Column", new ChangeRecord(i * (source.Height() / 8), ChangeType.Deleted, null));
                    offset++;
                }
                else
                {
                    ((IChangeTypeHolder2)target).SetChangeType(ChangeType.Modified);
                    target.Surface().__n71bd37b1a5c7ef5d7e424cc4("Column", new ChangeRecord(i * (target.Height() / 8), ChangeType.Inserted, null));
                    offset++;
                }
            }
            else
            {
                entry = differences[1][i];
                // Only entries with Key false and Value true reach the pixel comparison; the rest
                // are skipped.
                if (!BoolArrays.AllTrue(new bool[]
                {
                                !entry.Key,
                                entry.Value
                }))
                {
                    continue;
                }
                if (sourceIsLarger)
                {
                    List<byte> sourceColumn = PixelBuffers.addt(source.Output(), source.PageCount(), source.Width(), i, source.Height() / 8);
                    List<byte> targetColumn = PixelBuffers.addt(target.Output(), target.PageCount(), target.Width(), i - offset, source.Height() / 8);
                    Dictionary<int, SelneNo.Color> changes = CompareColumnPixels(sourceColumn, targetColumn, source.Height() / 8);
                    ((IChangeTypeHolder2)source).SetChangeType(ChangeType.Modified);
                    if (changes.Count > 0)
                    {
                        source.Surface().__n71bd37b1a5c7ef5d7e424cc4("Column", new ChangeRecord(i * (source.Height() / 8), ChangeType.StyleChanged, changes));
                    }
                }
                else if (i + offset < target.Width() && i < source.Width())
                {
                    // Target column i + offset is compared with source column i. The stride and
                    // the record position both use source.Height()/8, even for the target.
                    List<byte> sourceColumn2 = PixelBuffers.addt(source.Output(), source.PageCount(), source.Width(), i, source.Height() / 8);
                    Dictionary<int, SelneNo.Color> changes2 = CompareColumnPixels(PixelBuffers.addt(target.Output(), target.PageCount(), target.Width(), i + offset, source.Height() / 8), sourceColumn2, source.Height() / 8);
                    ((IChangeTypeHolder2)target).SetChangeType(ChangeType.Modified);
                    if (changes2.Count > 0)
                    {
                        target.Surface().__n71bd37b1a5c7ef5d7e424cc4("Column", new ChangeRecord((i + offset) * (source.Height() / 8), ChangeType.StyleChanged, changes2));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads four bytes per step as blue, green, red and alpha, and records second's colour under
    /// first's byte offset. first starts startColumn steps in while second starts at 0: startColumn
    /// 2 with step 4 compares first[8..11] with second[0..3].
    /// </summary>
    private static Dictionary<int, SelneNo.Color> CompareRowPixels(List<byte> first, IList<byte> second, IList<List<KeyValuePair<bool, bool>>> differences, int step)
    {
        int secondIndex = 0;
        int startColumn = 0;
        Dictionary<int, SelneNo.Color> changes = new Dictionary<int, SelneNo.Color>();
        if (differences[1] != null)
        {
            // FindIndex gives -1 when nothing matches; the Math.Max below turns that into a start
            // of zero.
            startColumn = differences[1].FindIndex((PageComparer2.PredicateCache.ColumnIndexPredicate == null) ? (PageComparer2.PredicateCache.ColumnIndexPredicate = new Predicate<KeyValuePair<bool, bool>>(PageComparer2.PredicateCache.Instance.buzk)) : PageComparer2.PredicateCache.ColumnIndexPredicate);
        }
        // The bound checks i, which indexes first, against second.Count, so with startColumn above
        // zero, fewer pixels of second are compared than it holds.
        for (int i = Math.Max(startColumn, 0) * step; i < second.Count; i += step)
        {
            SelneNo.Color firstColor = SelneNo.Color.FromArgb((int)first[i + 3], (int)first[i + 2], (int)first[i + 1], (int)first[i]);
            SelneNo.Color secondColor = SelneNo.Color.FromArgb((int)second[secondIndex + 3], (int)second[secondIndex + 2], (int)second[secondIndex + 1], (int)second[secondIndex]);
            if (!ColorsMatch(firstColor, secondColor))
            {
                changes.Add(i, secondColor);
            }
            secondIndex += step;
        }
        return changes;
    }

    /// <summary>
    /// Compares both buffers at the same byte offsets, step bytes apart, and records second's
    /// colour for each mismatch.
    /// </summary>
    private static Dictionary<int, SelneNo.Color> CompareColumnPixels(IList<byte> first, IList<byte> second, int step)
    {
        SelneNo.Color color = default(SelneNo.Color);
        Dictionary<int, SelneNo.Color> changes = new Dictionary<int, SelneNo.Color>();
        for (int i = 0; i < second.Count; i += step)
        {
            SelneNo.Color firstColor = SelneNo.Color.FromArgb((int)first[i + 3], (int)first[i + 2], (int)first[i + 1], (int)first[i]);
            SelneNo.Color secondColor = SelneNo.Color.FromArgb((int)second[i + 3], (int)second[i + 2], (int)second[i + 1], (int)second[i]);
            color = secondColor;
            if (!ColorsMatch(firstColor, color))
            {
                changes.Add(i, color);
            }
        }
        return changes;
    }

    /// <summary>
    /// Each colour is turned into a string by PixelBuffers.addu, and the two char arrays are
    /// checked by CharsWithinTolerance against the tolerance set by the latest ComparePages call.
    /// </summary>
    private static bool ColorsMatch(SelneNo.Color first, SelneNo.Color second)
    {
        return new ImageMerger().CharsWithinTolerance(PixelBuffers.addu(first).ToCharArray(), PixelBuffers.addu(second).ToCharArray(), tolerance);
    }

    /// <summary>
    /// UTF-16 renderers get the lower ratio 0.45 and every other format gets 0.8; this value
    /// affects only the combined rows-and-columns check.
    /// </summary>
    private static double GetThreshold(IDocumentRenderer renderer)
    {
        if (renderer.Format() != TextFormat.Utf16)
        {
            return 0.8;
        }
        return 0.45;
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
        public static readonly PredicateCache Instance = new PredicateCache();

        /// <summary>
        /// These predicate fields start null, are filled on first use by the comparison methods,
        /// and are reused on later calls.
        /// </summary>
        public static Predicate<KeyValuePair<bool, bool>> RowStartPredicate;

        public static Predicate<KeyValuePair<bool, bool>> RowEndPredicate;

        public static Predicate<KeyValuePair<bool, bool>> ColumnStartPredicate;

        public static Predicate<KeyValuePair<bool, bool>> ColumnEndPredicate;

        public static Predicate<KeyValuePair<bool, bool>> ColumnIndexPredicate;
    }
}
