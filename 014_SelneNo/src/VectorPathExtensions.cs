/*
 * Turns vector path records into point data. GroupBezierKnots splits a record sequence into runs
 * of consecutive BezierKnotRecord items. FlattenBezierPoints joins the PathPoints of a knot
 * sequence into one array.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal static class VectorPathExtensions
{
    public static List<List<BezierKnotRecord>> GroupBezierKnots(IEnumerable<VectorPathRecord> machineHandles)
    {
        if (machineHandles == null)
        {
            throw new ArgumentNullException("vectorPaths");
        }

        var list = new List<List<BezierKnotRecord>>();
        var list2 = new List<BezierKnotRecord>();
        foreach (var current in machineHandles)
        {
            BezierKnotRecord bezierKnotRecord;
            if ((bezierKnotRecord = (current as BezierKnotRecord)) != null)
            {
                list2.Add(bezierKnotRecord);
            }
            else
            {
                // Any non-knot record ends the current run, and repeated non-knot records add no
                // empty groups; knot, knot, other, other, knot yields groups of 2 and 1.
                if (list2.Count > 0)
                {
                    list.Add(list2);
                    list2 = new List<BezierKnotRecord>();
                }
            }
        }
        // Adds a trailing run that no non-knot record closed.
        if (list2.Count > 0)
        {
            list.Add(list2);
        }
        return list;
    }

    public static PointF[] FlattenBezierPoints(IEnumerable<BezierKnotRecord> machineHandles)
    {
        if (machineHandles == null)
        {
            throw new ArgumentNullException("curves");
        }

        var list = new List<PointF>();
        foreach (var current in machineHandles)
        {
            list.AddRange(current.PathPoints);
        }
        // With two or more points, the last two are prepended in order, so A, B, C, D becomes C,
        // D, A, B, C, D, and A, B becomes A, B, A, B.
        if (list.Count > 1)
        {
            list.Insert(0, list[list.Count - 1]);
            list.Insert(0, list[list.Count - 2]);
        }
        return list.ToArray();
    }
}
