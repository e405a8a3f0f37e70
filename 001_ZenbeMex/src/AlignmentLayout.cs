/*
 * Merges the first two shapes that FindNearbyShapes returns on each page layout into one shape. It
 * then hands all the layouts to the query provider and returns its result. The layouts are changed
 * in place before the query runs.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class AlignmentLayout : IRecordBuilder
{
    private readonly IQueryProvider queryProvider;

    public AlignmentLayout(IQueryProvider provider)
    {
        queryProvider = provider;
    }

    public IReadOnlyList<ContentSource2> Filter(IReadOnlyCollection<PageLayout2> layouts)
    {
        foreach (var el in layouts)
        {
            MergeLeadingShapes(el);
        }

        return queryProvider.Query(layouts);
    }

    private static void MergeLeadingShapes(PageLayout2 layout)
    {
        // TakeWhile with index < 2 keeps at most two shapes, so a layout with fewer than two is
        // left unchanged.
        var elements = layout.FindNearbyShapes().TakeWhile((el, index) => index < 2).ToList();
        if (elements.Count < 2)
        {
            return;
        }

        ImageFrame textGlue = RtfImageMerger.MergeShapes(elements);

        layout.RemoveShapes(elements);
        layout.AddItem(new Shape2(textGlue.amqm(), textGlue.amqn().Location, textGlue.amqo(), textGlue.amqn().Size, 0, elements.Select((el => el.amqw())).Aggregate((first, second) => first.cbof(second)), textGlue.amqk(), textGlue.amql(), ZenbeMex.Drawing.FlipOrientation.None));
        layout.GetShapes().Last().beqn(elements.First().beqn());
    }
}
