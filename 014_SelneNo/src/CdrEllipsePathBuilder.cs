using SelneNo.FileFormats.Cdr.Objects;
using Aspose.Rendering;

/// <summary>
/// Builds elipse paths for further transparency applying
/// </summary>
internal sealed class CdrEllipsePathBuilder : CdrClipPathBase
{
    internal override void EndObject(CdrRasterizer rasterizer, CdrObject obj)
    {
    }

    /// <summary>
    /// Converts CDR ellipse object to GarmenixPath object
    /// </summary>
    /// <param name="path">CDR object to convert</param>
    /// <param name="rasterizer">The rasterizer.</param>
    /// <returns>Aspose.Rendering.GarmenixPath object</returns>
    protected override GarmenixPath CreateClipPath(CdrObject path, CdrRasterizer rasterizer)
    {
        CdrEllipse cdrPath = path as CdrEllipse;
        if (cdrPath == null)
        {
            return null;
        }

        float startAngle = (float)(cdrPath.Angle1 * 57.29577951308232);
        float endAngle = (float)(cdrPath.Angle2 * 57.29577951308232);
        endAngle -= startAngle;
        endAngle = System.Math.Abs(endAngle) < 0.1 ? 360 : endAngle;
        SelneNo.RectangleF rect = new SelneNo.RectangleF(0, 0, CdrConversion.ToPixels(cdrPath.Width), -CdrConversion.ToPixels(cdrPath.Height));

        return cdrPath.Pie ? CreatePiePath(rect, startAngle, endAngle) : CreateElipsePath(rect);
    }

    /// <summary>
    /// Creates elipse path
    /// </summary>
    /// <param name="rect">The rectangle that encloses elipse</param>
    /// <returns>Aspose.Rendering.GarmenixPath object</returns>
    private GarmenixPath CreateElipsePath(SelneNo.RectangleF rect)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect));
        figure.AddGeometry(arc);
        GarmenixPath result = new GarmenixPath();
        figure.SetClosed(true);
        result.AddChild(figure);
        return result;
    }

    /// <summary>
    /// Creates part of the elipse in pie appearance
    /// </summary>
    /// <param name="rect">The rectangle that encloses elipse</param>
    /// <param name="startAngle">Arc start angle</param>
    /// <param name="endAngle">Arc end angle</param>
    /// <returns>Aspose.Rendering.GarmenixPath object</returns>
    private GarmenixPath CreatePiePath(SelneNo.RectangleF rect, float startAngle, float endAngle)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        float cx = rect.X + (rect.Width / 2);
        float cy = rect.Y + (rect.Height / 2);
        figure.AddGeometry(new EllipticalArc(GraphicsConversions.ToDrawing(rect), startAngle, endAngle));
        SelneNo.PointF startPoint = figure.ChildCount() > 0 ? GraphicsConversions.ToAspose(((BezierNode)(object)figure[0]).GetCurve().GetStartPoint()) : SelneNo.PointF.Empty;
        figure.AddLine(GraphicsConversions.ToDrawing(new SelneNo.PointF(cx, cy)), GraphicsConversions.ToDrawing(startPoint));
        figure.SetClosed(true);
        GarmenixPath result = new GarmenixPath();
        result.AddChild(figure);
        return result;
    }
}
