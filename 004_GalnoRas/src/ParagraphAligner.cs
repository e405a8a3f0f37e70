/*
 * Deletes the text between two PortionTracker positions, and ranges of table rows, as a
 * CellMergeDispatcher step. Run builds an instance around a ChangeCounter and hands both positions
 * to Dispatch, and the overrides below do the removal.
 */
using Aspose.Slides;

internal sealed partial class ParagraphAligner : CellMergeDispatcher
{
    internal static void Run(PortionTracker start, PortionTracker end, ChangeCounter counter, bool flag)
    {
        new ParagraphAligner(counter).Dispatch(start, end, flag);
    }

    protected override void ApplyMerge(PortionTracker start, PortionTracker end)
    {
        IParagraph first = start.GetCurrentParagraph();
        IParagraph last = end.GetCurrentParagraph();
        int startPortion = NodeLocator.GetPortionIndex(start);
        // Within one paragraph, the portions from the start index through the end index are
        // removed. For example, indices 2 and 4 remove portions 4, 3 and 2.
        if (first == last)
        {
            RemovePortionRange(startPortion, NodeLocator.GetPortionIndex(end), first);
            return;
        }
        int startParagraph = NodeLocator.GetParagraphIndex(start);
        int endParagraph = NodeLocator.GetParagraphIndex(end);
        // The tail of the first paragraph and the head of the last are cut, and what is left is
        // joined through MovePortions. Paragraphs startParagraph through endParagraph - 1 are then
        // deleted, so the paragraph at endParagraph remains.
        RemovePortionRange(startPortion, first.Portions.Count - 1, first);
        RemovePortionRange(0, NodeLocator.GetPortionIndex(end), last);
        JoinParagraphs(first, last);
        RemoveParagraphRange(startParagraph, endParagraph - 1, start.GetParagraphs());
    }

    private void JoinParagraphs(IParagraph first, IParagraph last)
    {
        TextIndexHelper.MovePortions(first, last, first.Portions.Count, GetOwner());
    }

    private static void RemovePortionRange(int from, int to, IParagraph paragraph)
    {
        // Removing from the highest index down keeps the lower indices valid as the collection
        // shrinks.
        for (int i = to; i >= from; i--)
        {
            paragraph.Portions.RemoveAt(i);
        }
    }

    internal static void RemoveParagraphRange(int from, int to, IParagraphCollection paragraphs)
    {
        for (int i = to; i >= from; i--)
        {
            paragraphs.RemoveAt(i);
        }
    }

    protected override void ApplyPartialMerge(int from, int to, ITable table)
    {
        int remaining = to - from + 1;
        // A range that covers every row removes the whole table shape from its slide.
        if (from == 0 && remaining == table.Rows.Count)
        {
            table.Slide.Shapes.Remove(table);
            return;
        }
        // RemoveAt may take away more than one row, so remaining drops by the actual change in
        // Rows.Count.
        while (remaining > 0)
        {
            int before = table.Rows.Count;
            table.Rows.RemoveAt(from, true);
            remaining -= before - table.Rows.Count;
        }
    }
}
