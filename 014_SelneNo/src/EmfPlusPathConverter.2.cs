/*
 * Builds a GarmenixPath from EMF+ path points and per-point types. The points are grouped into
 * figures that begin at each Start point. Within a figure, runs of consecutive points with the
 * same type become one polyline or one Bezier call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using Aspose.Rendering;

internal static class EmfPlusPathConverter
{
    public static GarmenixPath ConvertPath(EmfPlusPath emfPlusPath)
    {
        // A path whose point flags include R is not converted, and the caller gets null instead of
        // a path.
        if ((emfPlusPath.PathPointFlags & EmfPlusPathPointFlags.R) == EmfPlusPathPointFlags.R)
            return null;
        PointF[] pts = emfPlusPath.PathPoints.ToGdiPoints();
        EmfPlusPathPointType[] types = (EmfPlusPathPointType[]) emfPlusPath.PathPointTypes;
        return EmfPlusPathConverter.BuildPath(pts, types);
    }

    /// <summary>
    /// types must be at least as long as pts. The first type is expected to be Start, because
    /// figure is only created on a Start point. A figure is closed when the last point before the
    /// next Start, or before the end, carries PathPointTypeCloseSubpath.
    /// </summary>
    public static GarmenixPath BuildPath(PointF[] pts, EmfPlusPathPointType[] types)
    {
        GarmenixPath garmenixPath = new GarmenixPath();
        garmenixPath.dpts(FillMode.Winding);
        List<PointF> pointFList = new List<PointF>();
        GarmenixPathFigure figure = null;
        EmfPlusPathPointTypeEnum plusPathPointTypeEnum = EmfPlusPathPointTypeEnum.PathPointTypeStart;
        EmfPlusPathPointTypeFlags plusPathPointTypeFlags = 0;
        if (pts == null)
            return garmenixPath;
        for (int index = 0; index < pts.Length; ++index)
        {
            // A change of type flushes the run collected so far, and the next run is seeded with
            // the previous point so the segments join. For example, with Start, Line, Line,
            // Bezier, Bezier, Bezier, points 0 to 2 become a polyline and points 2 to 5 become the
            // Bezier run.
            if (plusPathPointTypeEnum != EmfPlusPathPointTypeEnum.PathPointTypeStart && plusPathPointTypeEnum != types[index].Type)
            {
                EmfPlusPathConverter.AppendSegment(figure, pointFList, plusPathPointTypeEnum);
                pointFList.Clear();
                if (types[index].Type != EmfPlusPathPointTypeEnum.PathPointTypeStart && index > 0)
                    pointFList.Add(pts[index - 1]);
            }
            // A Start point finishes the previous figure only if it got any children, so a lone
            // Start point adds no empty figure.
            if (types[index].Type == EmfPlusPathPointTypeEnum.PathPointTypeStart)
            {
                pointFList.Clear();
                if (figure != null && figure.ChildCount() > 0)
                {
                    figure.SetClosed((plusPathPointTypeFlags & EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath) == EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath);
                    garmenixPath.AddChild(figure);
                }
                figure = new GarmenixPathFigure();
            }
            pointFList.Add(pts[index]);
            plusPathPointTypeEnum = types[index].Type;
            plusPathPointTypeFlags = types[index].Flags;
        }
        if (pointFList.Count > 0)
            EmfPlusPathConverter.AppendSegment(figure, pointFList, plusPathPointTypeEnum);
        if (figure != null && figure.ChildCount() > 0)
        {
            figure.SetClosed((plusPathPointTypeFlags & EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath) == EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath);
            garmenixPath.AddChild(figure);
        }
        return garmenixPath;
    }

    /// <summary>
    /// A line run needs at least two points to draw. Bezier runs are passed on unchanged, and any
    /// other type is ignored.
    /// </summary>
    private static void AppendSegment(GarmenixPathFigure path, List<PointF> points, EmfPlusPathPointTypeEnum pointType)
    {
        if (pointType != EmfPlusPathPointTypeEnum.PathPointTypeLine)
        {
            if (pointType != EmfPlusPathPointTypeEnum.PathPointTypeBezier)
                return;
            path.AddBeziers(points.ToArray());
        }
        else
        {
            if (points.Count <= 1)
                return;
            path.AddPolyLine(points.ToArray());
        }
    }
}
