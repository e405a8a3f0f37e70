/*
 * Builds connector rectangles from two segment lists. Each adjacent pair of rows, in the order the
 * rows collection enumerates, is matched against the columns that touch both rows, and each
 * consecutive pair of such columns bounds one rectangle. MergeLists walks the row pairs while
 * AddConnectors appends to one shared list, so connectors come out grouped by row pair and then in
 * column order.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class ChainedPairBuilder : IListMerger
{
    public ChainedPairBuilder() { }

    public IEnumerable<ConnectorSegment> MergeLists(ICollection<Segment3> rows, ICollection<Segment3> columns)
    {
        List<ConnectorSegment> result = new List<ConnectorSegment>();
        LinkedList<Segment3> ordered = new LinkedList<Segment3>(rows);
        // The loop stops on the last node, so fewer than two rows give an empty result.
        for (LinkedListNode<Segment3> node = ordered.First; node != null && node.Next != null; node = node.Next)
        {
            Segment3 next = node.Next.Value;
            AddConnectors(columns, node.Value, next, result);
        }
        return result;
    }

    private static void AddConnectors(ICollection<Segment3> columns, Segment3 first, Segment3 second, List<ConnectorSegment> result)
    {
        Segment3 previous = null;
        foreach (Segment3 column in columns)
        {
            if (BoxOverlap.BoxesTouch(first, column) && BoxOverlap.BoxesTouch(second, column))
            {
                // The first touching column only opens a span; a row pair touched by one column
                // adds nothing.
                if (previous == null)
                {
                    previous = column;
                }
                else
                {
                    // The rectangle spans between the facing edges. For example, previous at 10
                    // and column at 30, both of thickness 2, give x = 11 and width = 30 - 10 - 1 -
                    // 1 = 18, so it ends at 29.
                    float x = previous.GetPosition() + previous.GetThickness() / 2f;
                    float y = first.GetPosition() + first.GetThickness() / 2f;
                    float width = column.GetPosition() - previous.GetPosition() - column.GetThickness() / 2f - previous.GetThickness() / 2f;
                    float height = second.GetPosition() - first.GetPosition() - second.GetThickness() / 2f - first.GetThickness() / 2f;
                    ConnectorSegment connector = new ConnectorSegment(new RectangleF(x, y, width, height));
                    connector.SetSources(new Segment3[] { first, second, previous, column });
                    result.Add(connector);
                    previous = column;
                }
            }
        }
    }
}
