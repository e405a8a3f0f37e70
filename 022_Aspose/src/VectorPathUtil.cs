/*
 * Converts vector path records into point data. GroupBezierKnots cuts a record sequence into runs
 * of consecutive Bezier knots. ToScaledPoints flattens the points of a set of knots into one array
 * mapped to image space for a given document size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal static class VectorPathUtil
{
    /// <summary>
    /// Splits the specified vectors.
    /// </summary>
    /// <param name="vectors">The vectors.</param>
    public static List<List<BezierKnotRecord>> GroupBezierKnots(IEnumerable<VectorPathRecord> vectors)
    {
        if (vectors == null)
        {
            throw new ArgumentNullException("vectors");
        }

        List<List<BezierKnotRecord>> result = new List<List<BezierKnotRecord>>();
        List<BezierKnotRecord> x = new List<BezierKnotRecord>();
        // Any non-knot record closes the current group, and consecutive non-knots create no empty
        // groups; for example K K X X K gives [K K] and [K].
        foreach (VectorPathRecord path in vectors)
        {
            BezierKnotRecord pp = path as BezierKnotRecord;

            if (pp != null)
            {
                x.Add(pp);
            }
            else
            {
                if (x.Count > 0)
                {
                    result.Add(x);
                    x = new List<BezierKnotRecord>();
                }
            }
        }

        // Knots after the last non-knot record form the final group.
        if (x.Count > 0)
        {
            result.Add(x);
        }

        return result;
    }

    /// <summary>
    /// Converts the list of VectorPathRecord to list of points.
    /// </summary>
    /// <param name="paths">The paths.</param>
    /// <param name="documentSize">The document size.</param>
    /// <exception cref="System.ArgumentNullException">paths</exception>
    public static PointF[] ToScaledPoints(IEnumerable<BezierKnotRecord> paths, Size documentSize)
    {
        if (paths == null)
        {
            throw new ArgumentNullException("paths");
        }

        List<PointF> points = new List<PointF>();
        foreach (var path in paths)
        {
            foreach (var point in path.PathPoints)
            {
                // Points keep their order, knot by knot and then point by point, each scaled
                // against the document size.
                points.Add(PointScaler.ToImageSpace(point, documentSize));
            }
        }

        return points.ToArray();
    }
}
