/*
 * Duplicates a span of slide text or table rows in place and points tracked positions at the
 * copies. Copy builds an instance and passes the start and end trackers to the base Dispatch,
 * which calls back ApplyMerge for text or ApplyPartialMerge for rows. For each copied portion, the
 * shared lookup key is set to the source portion; if the table holds that key, its entry is
 * replaced by a tracker on the copy.
 */
using System.Collections;
using Aspose.Slides;

internal sealed class ParagraphCopier : CellMergeDispatcher
{
    private readonly IDictionary _table;
    private readonly PortionLookupKey _itemSource;

    private ParagraphCopier(IDictionary table, PortionLookupKey itemSource, ChangeCounter changeCounter) : base(changeCounter)
    {
        _table = table;
        _itemSource = itemSource;
    }

    internal static void Copy(PortionTracker start, PortionTracker end, IDictionary table, PortionLookupKey itemSource, ChangeCounter changeCounter, bool isPartial)
    {
        new ParagraphCopier(table, itemSource, changeCounter).Dispatch(start, end, isPartial);
    }

    protected override void ApplyMerge(PortionTracker start, PortionTracker end)
    {
        IParagraph firstParagraph = start.GetCurrentParagraph();
        IParagraph lastParagraph = end.GetCurrentParagraph();

        // When both ends are in one paragraph, the portions from start to end are copied into that
        // same paragraph, inserted at the start portion so that the copies come before the
        // originals.
        if (firstParagraph == lastParagraph)
        {
            int startPortion = NodeLocator.GetPortionIndex(start);
            int endPortion = NodeLocator.GetPortionIndex(end);
            CopyPortions(startPortion, endPortion, firstParagraph, startPortion, firstParagraph, start);
            return;
        }

        int paragraphIndex = NodeLocator.GetParagraphIndex(start);
        int portionIndex = NodeLocator.GetPortionIndex(start);
        IParagraph splitParagraph = SplitParagraph(paragraphIndex, portionIndex, start);
        // After the increment, this index is where the middle paragraphs are inserted, and one
        // past it is where reading of them starts.
        paragraphIndex++;

        int endParagraphIndex = NodeLocator.GetParagraphIndex(end);
        int endPortionIndex = NodeLocator.GetPortionIndex(end);
        // Read after the split, so the count reflects firstParagraph as the split leaves it.
        int portionCount = firstParagraph.Portions.Count;

        CopyPortions(0, portionCount - 1, firstParagraph, portionIndex, splitParagraph, start);
        CopyPortions(0, endPortionIndex, lastParagraph, 0, firstParagraph, start);
        CopyParagraphs(paragraphIndex + 1, endParagraphIndex - 1, paragraphIndex, start);
    }

    private IParagraph SplitParagraph(int paragraphIndex, int portionIndex, PortionTracker tracker)
    {
        return TextIndexHelper.InsertSplitParagraph(paragraphIndex, portionIndex, tracker.GetCurrentParagraph(), tracker.GetParagraphs(), GetOwner());
    }

    private void CopyParagraphs(int start, int end, int insertIndex, PortionTracker tracker)
    {
        // Source and target are the same collection, and each insert lands before the unread
        // sources, pushing them one place right. That is why index advances by two and end by one
        // per copy.
        int index = start;
        while (index <= end)
        {
            IParagraph source = tracker.GetParagraphs()[index];
            IParagraph copy = new Paragraph((Paragraph)source);
            tracker.GetParagraphs().Insert(insertIndex, copy);
            RegisterParagraph(source, copy, tracker.GetParagraphs(), tracker.GetComponent());

            index += 2;
            end++;
            insertIndex++;
        }
    }

    private void CopyPortions(int start, int end, IParagraph source, int insertIndex, IParagraph target, PortionTracker tracker)
    {
        // When source and target are the same paragraph, each insert shifts the remaining
        // originals right by one, so step becomes 2 and end grows by 1 per copy. Example: [A,B,C]
        // with start 0, end 1 and insertIndex 0 gives [A',A,B,C] and then [A',B',A,B,C], after
        // which index 4 exceeds end 3.
        int step = 1;
        int growth = 0;
        if (source == target)
        {
            step++;
            growth++;
        }

        int index = start;
        while (index <= end)
        {
            IPortion portion = source.Portions[index];
            IPortion copy = new Portion((Portion)portion);
            target.Portions.Insert(insertIndex, copy);
            RegisterPortion(portion, copy, target, tracker.GetParagraphs(), tracker.GetComponent());

            index += step;
            end += growth;
            insertIndex++;
        }
    }

    protected override void ApplyPartialMerge(int firstRow, int lastRow, ITable table)
    {
        int insertIndex = firstRow;
        while (firstRow <= lastRow)
        {
            // InsertClone can return more than one row, and inserting before the source moves it
            // down by insertedCount. Example: rows 2..3 with one row per clone puts a clone at 2
            // and copies text from 3 to 2; then firstRow is 4, lastRow is 4 and insertIndex is 3.
            // The next clone goes to 3, text is copied from 5, and firstRow becomes 6, past
            // lastRow 5.
            int insertedCount = table.Rows.InsertClone(insertIndex, table.Rows[firstRow], true).Length;
            for (int i = 0; i < insertedCount; i++)
            {
                CopyRowText(firstRow + insertedCount + i, insertIndex + i, table);
            }

            firstRow += insertedCount * 2;
            lastRow += insertedCount;
            insertIndex += insertedCount;
        }
    }

    private void CopyRowText(int sourceRowIndex, int targetRowIndex, ITable table)
    {
        IRow sourceRow = table.Rows[sourceRowIndex];
        IRow targetRow = table.Rows[targetRowIndex];

        for (int column = 0; column < sourceRow.Count; column++)
        {
            ICell cell = sourceRow[column];
            // Only the cell anchored at this row and column is processed, so a merged cell is
            // registered once. The target is indexed with the source counts, so the clone must
            // have at least as many paragraphs and portions.
            if (cell.FirstRowIndex == sourceRowIndex && cell.FirstColumnIndex == column)
            {
                ICell targetCell = targetRow[column];
                IParagraphCollection sourceParagraphs = cell.TextFrame.Paragraphs;
                IParagraphCollection targetParagraphs = targetCell.TextFrame.Paragraphs;

                for (int i = 0; i < sourceParagraphs.Count; i++)
                {
                    RegisterParagraph(sourceParagraphs[i], targetParagraphs[i], targetParagraphs, targetCell);
                }
            }
        }
    }

    private void RegisterParagraph(IParagraph source, IParagraph target, IParagraphCollection paragraphs, ISlideComponent component)
    {
        for (int i = 0; i < source.Portions.Count; i++)
        {
            RegisterPortion(source.Portions[i], target.Portions[i], target, paragraphs, component);
        }
    }

    private void RegisterPortion(IPortion source, IPortion target, IParagraph paragraph, IParagraphCollection paragraphs, ISlideComponent component)
    {
        // One key object is reassigned on every call, and the table is only updated for portions
        // it already holds; new entries are never added.
        _itemSource.Assign(source);
        if (_table.Contains(_itemSource))
        {
            _table[_itemSource] = new PortionTracker(target, paragraph, paragraphs, component, GetOwner());
        }
    }
}
