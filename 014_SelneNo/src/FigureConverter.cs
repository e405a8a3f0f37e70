using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Tiff.PathResources;
using SelneNo.Shapes;

/// <summary>
/// Conversions between PathResource and Figure.
/// </summary>
internal static class FigureConverter
{
    /// <summary>
    /// To the figure.
    /// </summary>
    /// <param name="resource">Path resource</param>
    /// <returns>Figure object.</returns>
    /// <exception cref="System.ArgumentNullException">resource</exception>
    public static Figure ToFigure(PathResource resource)
    {
        if (resource == null)
        {
            throw new System.ArgumentNullException("resource");
        }

        Figure figure = new Figure();

        // Each group of Bezier knot records becomes one shape, added in the order the groups are
        // returned.
        foreach (List<BezierKnotRecord> bezierKnotRecords in VectorPathExtensions.GroupBezierKnots(resource.Records))
        {
            figure.AddShape(BezierShapeConverter.CreateBezierShape(bezierKnotRecords));
        }

        return figure;
    }

    /// <summary>
    /// Converted to <see cref="PathResource"/> instance.
    /// </summary>
    /// <param name="figure">Figure object.</param>
    /// <param name="imageSize">Size of image.</param>
    /// <returns><see cref="PathResource"/> instance.</returns>
    /// <exception cref="System.ArgumentNullException">figure</exception>
    /// <exception cref="System.ApplicationException">Only bezier shapes are currently supported for encoding.</exception>
    public static PathResource ToPathResource(Figure figure, Size imageSize)
    {
        // A null figure throws before any record is built.
        if (figure == null)
        {
            throw new System.ArgumentNullException("figure");
        }

        return new PathResource()
        {
            Records = ConvertFigureToRecords(figure, imageSize)
        };
    }

    /// <summary>
    /// Converts Figure to list of <see cref="PathResource"/> records.
    /// </summary>
    /// <param name="figure">Figure object.</param>
    /// <param name="imageSize">Size of image.</param>
    /// <returns>Vector path records.</returns>
    /// <exception cref="System.ApplicationException">Only bezier shapes are currently supported for encoding.</exception>
    private static List<VectorPathRecord> ConvertFigureToRecords(Figure figure, Size imageSize)
    {
        // 16 is only the initial capacity; the list grows as more records are added.
        List<VectorPathRecord> records = new List<VectorPathRecord>(16);

        foreach (Shape shape in figure.Shapes)
        {
            // Shapes are converted in figure order, and their records are appended one after
            // another.
            BezierShape bezierShape = shape as BezierShape;
            if (bezierShape != null)
            {
                records.AddRange(BezierShapeConverter.ConvertToVectorPaths(bezierShape, imageSize));
            }
            else
            {
                // Any non-Bezier shape aborts the whole conversion, and records gathered so far
                // are discarded.
                throw new System.ApplicationException("Only bezier shapes are currently supported for encoding.");
            }
        }

        return records;
    }
}
