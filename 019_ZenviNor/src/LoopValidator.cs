/*
 * Checks whether a path of loop indices in a drawing model closes into a ring. Each index becomes
 * one edge, whose two endpoints come from the loop's node references or, when those are missing,
 * from points derived from its shape bounds. The edges go to a CycleFinder, and the path passes if
 * the first cycle found has at least three edges.
 */
using System.Collections.Generic;

internal sealed class LoopValidator
{
    private readonly DrawingModel2 _model;

    private readonly double _tolerance;

    internal LoopValidator(DrawingModel2 model, double tolerance = 0.001)
    {
        _model = model;
        _tolerance = tolerance;
    }

    internal bool HasValidRing(IndexedPath path, DimensionBase dimension, int index)
    {
        // An empty path counts as valid without building a graph.
        if (path.GetIndices().Length == 0)
        {
            return true;
        }

        CycleFinder finder = BuildGraph(path, dimension, index);
        if (finder == null || finder.FindCycles().Count == 0)
        {
            return false;
        }

        List<List<TablePair>> list = finder.FindCycles();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        // Only the first cycle is checked, and it fails with fewer than three edges.
        if (list[0].Count < 3)
        {
            return false;
        }

        return true;
    }

    private CycleFinder BuildGraph(IndexedPath path, DimensionBase dimension, int index)
    {
        CycleFinder finder = new CycleFinder();
        for (int i = 0; i < path.GetIndices().Length; i++)
        {
            int loopIndex = path.GetIndices()[i];
            AxisRangeOptions range = _model.GetLoops()[loopIndex];
            ShapeFactoryBase shape = range.ResolveSeries(_model);
            // The flag at position i decides which end of the loop is taken as the edge's start.
            bool isReversed = path.GetFlags()[i];
            Vector3D2 start = GetStartPoint(range, shape, isReversed);
            Vector3D2 end = GetEndPoint(range, shape, isReversed);
            TablePair item = new TablePair(start, end, loopIndex);
            finder.AddEdge(item);
        }

        return finder;
    }

    private Vector3D2 GetStartPoint(AxisRangeOptions range, ShapeFactoryBase shape, bool isReversed)
    {
        // Reversed gives the start node, or the aqhd bounds point when there is no start
        // reference. Not reversed gives the end node only when both references exist, and
        // otherwise the aqhe bounds point. The start node is resolved even when it goes unused.
        int? startRef = range.GetStartRef();
        if (startRef.HasValue)
        {
            IReadOnlyList<ValueReference> nodes = _model.GetNodes();
            Vector3D2 start = nodes[startRef.Value].Resolve(_model);
            if (!isReversed)
            {
                int? endRef = range.GetEndRef();
                if (endRef.HasValue)
                {
                    return _model.GetNodes()[endRef.Value].Resolve(_model);
                }

                return shape.CreateSegment(shape.CreateBounds().aqhe());
            }

            return start;
        }

        Vector3D2 point = shape.CreateSegment(shape.CreateBounds().aqhd());
        if (!isReversed)
        {
            return shape.CreateSegment(shape.CreateBounds().aqhe());
        }

        return point;
    }

    private Vector3D2 GetEndPoint(AxisRangeOptions range, ShapeFactoryBase shape, bool isReversed)
    {
        // Mirror of GetStartPoint with start and end swapped, so each edge's two endpoints are the
        // loop's opposite ends.
        int? endRef = range.GetEndRef();
        if (endRef.HasValue)
        {
            IReadOnlyList<ValueReference> nodes = _model.GetNodes();
            Vector3D2 end = nodes[endRef.Value].Resolve(_model);
            if (!isReversed)
            {
                int? startRef = range.GetStartRef();
                if (startRef.HasValue)
                {
                    return _model.GetNodes()[startRef.Value].Resolve(_model);
                }

                return shape.CreateSegment(shape.CreateBounds().aqhd());
            }

            return end;
        }

        Vector3D2 point = shape.CreateSegment(shape.CreateBounds().aqhe());
        if (!isReversed)
        {
            return shape.CreateSegment(shape.CreateBounds().aqhd());
        }

        return point;
    }
}
