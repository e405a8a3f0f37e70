/// <summary>
/// Turns an indexed point aggregate into a list of 3D line segments. Each index list yields one
/// segment per pair of consecutive indices. When IsComposite is true, it also adds a closing
/// segment from the first index to the last. The indices are 1-based positions into the point
/// groups.
/// </summary>
internal sealed class EdgeListBuilder : IEntityConverter2 {
    public ItemCollections Convert(IIfcCollectionOwner owner) {
        int index;
        IIfcAggregate aggregate = (IIfcAggregate)owner;
        System.Collections.Generic.List<IRelatedItems> segments = new System.Collections.Generic.List<IRelatedItems>();
        ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IfcCollection<IScalarValue2>> points = aggregate.GetPartGroups();
        foreach (IEntityIdProvider indices in aggregate.GetIndexLists()) {
            // Example: ids [4,7,2] give segments 4–7 and 7–2. A list of zero or one id yields none
            // in this loop.
            for (index = 0; index < indices.GetIds().Count - 1; index++) {
                segments.Add(CreateSegment(indices, points, index, index + 1));
            }
            // For [4,7,2] this adds 4–2. A single-id list gets a zero-length segment from that
            // point to itself.
            if (aggregate.IsComposite() && indices.GetIds().Count > 0) {
                segments.Add(CreateSegment(indices, points, 0, indices.GetIds().Count - 1));
            }
        }
        return new ItemCollections(segments);
    }
    private static LineSegment4 CreateSegment(IEntityIdProvider indices, ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IfcCollection<IScalarValue2>> points, int fromIndex, int toIndex) {
        long startId = indices.GetIds()[fromIndex];
        long endId = indices.GetIds()[toIndex];
        // Ids are 1-based, so id 1 selects points[0]. Each point group needs at least three
        // coordinates.
        ZenviNor.FileFormats.Ifc.IfcCollection<IScalarValue2> start = points[(int)startId - 1];
        ZenviNor.FileFormats.Ifc.IfcCollection<IScalarValue2> end = points[(int)endId - 1];
        return new LineSegment4(start[0].Value, start[1].Value, start[2].Value, end[0].Value, end[1].Value, end[2].Value);
    }
}
