internal static class BezierPathHelper
{
    /// <summary>
    /// Groups consecutive bezier knots of a given collection of vector path points into a list of lists.
    /// </summary>
    /// <param name="records">The collection of vector path points.</param>
    /// <returns>Returns a list of a list of bezier knots.</returns>
    public static System.Collections.Generic.List<System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord>> GroupBezierKnots(System.Collections.Generic.IEnumerable<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> records)
    {
        // Null input throws at once, before any list is built.
        if (records == null) { throw new System.ArgumentNullException(StringTable.GetString(1522754820)); }
        System.Collections.Generic.List<System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord>> list = new System.Collections.Generic.List<System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord>>();
        System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord> list2 = new System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord>();
        foreach (SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord vectorPathRecord in records)
        {
            SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord bezierKnotRecord = vectorPathRecord as SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord;
            // A record that is not a knot closes the current run; two such records in a row add no
            // empty group.
            if (bezierKnotRecord != null) { list2.Add(bezierKnotRecord); continue; }
            if (list2.Count > 0)
            {
                list.Add(list2);
                list2 = new System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord>();
            }
        }
        // A run of knots at the end is kept even without a record after it.
        if (list2.Count > 0) { list.Add(list2); }
        return list;
    }

    /// <summary>
    /// Extracts the points that form the bezier knots from a collection of vector path points.
    /// </summary>
    /// <param name="records">The collection of vector path points</param>
    /// <returns>A list of points.</returns>
    public static SelneNo.PointF[] FlattenBezierPoints(System.Collections.Generic.IEnumerable<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord> records)
    {
        if (records == null) { throw new System.ArgumentNullException(StringTable.GetString(1522754825)); }
        System.Collections.Generic.List<SelneNo.PointF> list = new System.Collections.Generic.List<SelneNo.PointF>();
        foreach (SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord record in records)
        {
            list.AddRange(record.PathPoints);
        }
        // With two or more points, the last two are placed in front in their original order;
        // [a,b,c] becomes [b,c,a,b,c]. With one point or none, the list is left as it is.
        if (list.Count > 1)
        {
            list.Insert(0, list[list.Count - 1]);
            list.Insert(0, list[list.Count - 2]);
        }
        return list.ToArray();
    }
}
