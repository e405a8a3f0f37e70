/*
 * Converts between a PathResource of vector path records and a Figure of shapes. ToFigure groups
 * the Bezier knot records into paths and adds one Bezier shape per group. ToPathResource goes the
 * other way: it appends each shape's records in figure order and passes the given size along to
 * the record conversion.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Tiff.PathResources;
using SelneNo.Shapes;

internal static class PathResourceConverter2
{
    public static Figure ToFigure(PathResource pathInfo)
    {
        if (pathInfo == null)
        {
            throw new ArgumentNullException("GetBorder");
        }
        var figure = new Figure();
        AddShapes(figure, pathInfo);
        return figure;
    }

    public static PathResource ToPathResource(Figure figure, Size size)
    {
        if (figure == null)
        {
            throw new ArgumentNullException("SetBorder");
        }
        return new PathResource() { Records = CreateRecords(figure, size) };
    }
    #region Implementation
    private static void AddShapes(Figure figure, PathResource pathInfo)
    {
        // Each group becomes one shape, so a resource that holds two separate paths yields a
        // figure with two shapes.
        List<List<BezierKnotRecord>> pathRecords = BezierPathHelper.GroupBezierKnots(pathInfo.Records);
        foreach (List<BezierKnotRecord> pathRecord in pathRecords)
        {
            figure.AddShape((Shape)BezierShapeConverter.CreateBezierShape(pathRecord));
        }
    }

    private static List<VectorPathRecord> CreateRecords(Figure figure, Size size)
    {
        List<VectorPathRecord> pathRecords = new List<VectorPathRecord>();
        foreach (Shape shape in figure.Shapes)
        {
            if (shape is BezierShape)
            {
                pathRecords.AddRange(BezierShapeConverter.ToVectorPathRecords((BezierShape)shape, size));
                continue;
            }

            // Any shape that is not a Bezier shape aborts the whole conversion, and the records
            // gathered from earlier shapes are discarded.
            throw new System.ApplicationException(ResourceLoader.GetString("NotSupported_ShouldBeBezierShapes"));
        }

        return pathRecords;
    }
    #endregion
}
