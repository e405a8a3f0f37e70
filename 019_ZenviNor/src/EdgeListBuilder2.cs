/*
 * Builds an edge list from an owner's ordered profiles. Each neighbouring pair of profiles is
 * resolved to line segments, and each side is moved by its own coordinate offset. Both sides are
 * collected, plus connecting edges between matching segment starts and matching segment ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Ifc;

internal sealed class EdgeListBuilder2 : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        var holder = (IIfcCollectionHolder)owner;
        var edges = new List<IRelatedItems>();
        var profiles = holder.GetItems();
        // The first profile must exist or this index throws; with exactly one profile the loop
        // never runs and an empty collection is returned.
        var lineAlignment = profiles[0];
        for (int stationIndex = 1; stationIndex < profiles.Count; stationIndex++)
        {
            var alignment = profiles[stationIndex];
            var leftRail = TypeHandlerRegistry3.GetInstance().Resolve(lineAlignment).GetPrimaryItems();
            var rightRail = TypeHandlerRegistry3.GetInstance().Resolve(alignment).GetPrimaryItems();
            var pointRecordCollection = holder.GetRelations();
            // Relation stationIndex - 1 belongs to the previous profile and relation stationIndex
            // to the current one, so there must be at least as many relations as profiles.
            TranslateItems(leftRail, pointRecordCollection[stationIndex - 1].GetUnit().GetValues());
            TranslateItems(rightRail, pointRecordCollection[stationIndex].GetUnit().GetValues());
            edges.AddRange(leftRail);
            edges.AddRange(rightRail);
            // Only the first Math.Min(leftRail.Count, rightRail.Count) segments are bridged; for
            // example, rails of 3 and 5 segments give 3 pairs and 6 connecting edges. Each item
            // must be a LineSegment4 or the cast throws.
            for (int j = 0; j < Math.Min(leftRail.Count, rightRail.Count); j++)
            {
                var leftPoint = (LineSegment4)leftRail[j];
                var rightPoint = (LineSegment4)rightRail[j];
                edges.Add(new LineSegment4(leftPoint.GetStart(), rightPoint.GetStart()));
                edges.Add(new LineSegment4(leftPoint.GetEnd(), rightPoint.GetEnd()));
            }
            lineAlignment = alignment;
        }

        return new ItemCollections(edges);
    }

    private static void TranslateItems(
        List<IRelatedItems> items,
        ZenviNor.FileFormats.Ifc.IfcCollection<double> coordinates)
    {
        // Only the first three values are used, as the x, y and z of the offset.
        var offset = new Vector34(coordinates[0], coordinates[1], coordinates[2]);
        foreach (var item in items)
        {
            item.Move(offset);
        }
    }
}
