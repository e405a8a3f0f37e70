/// <summary>
/// Builds a path from drawing commands, using state shared through the target's configuration.
/// RenderSettings holds the current point in untransformed coordinates, ExportSettings maps points
/// to output coordinates, and ImportSettings.Items collects the path elements in order. Each Add
/// method updates the current point, transforms it, then appends and returns a new element.
/// AddClosingLine instead reuses coordinates already stored in Items.
/// </summary>
internal sealed class PathOperations
{
    public PathOperations()
    {
    }

    /// <summary>
    /// Moves the current point by (dx, dy) and appends a ScalePair. AddClosingLine later returns to
    /// the most recent ScalePair.
    /// </summary>
    public static ScalePair AddLine(IVisitorTarget target, double dx, double dy)
    {
        ConfigurationBundle configuration = target.GetContext().GetConfiguration();
        ScalePair point;
        double offsetX = dx;
        double offsetY = dy;
        configuration.SetRenderSettings(new RenderSettings(configuration.GetRenderSettings().GetX() + offsetX, configuration.GetRenderSettings().GetY() + offsetY));
        double x, y;
        configuration.GetExportSettings().Transform(configuration.GetRenderSettings().GetX(), configuration.GetRenderSettings().GetY(), out x, out y);
        point = new ScalePair(x, y);
        configuration.GetImportSettings().Items().Add(point);
        return point;
    }

    /// <summary>
    /// Sets the current point to the absolute position before transforming, so earlier moves do not
    /// affect the result.
    /// </summary>
    public static LineArgs AddAbsolutePoint(IVisitorTarget target, double absoluteX, double absoluteY)
    {
        ConfigurationBundle configuration = target.GetContext().GetConfiguration();
        LineArgs point;
        double positionX = absoluteX;
        double positionY = absoluteY;
        configuration.SetRenderSettings(new RenderSettings(positionX, positionY));
        double x, y;
        configuration.GetExportSettings().Transform(configuration.GetRenderSettings().GetX(), configuration.GetRenderSettings().GetY(), out x, out y);
        point = new LineArgs(x, y);
        configuration.GetImportSettings().Items().Add(point);
        return point;
    }

    /// <summary>
    /// Same steps as AddLine, but it records a LineArgs, which AddClosingLine does not treat as a
    /// point to return to.
    /// </summary>
    public static LineArgs AddPoint(IVisitorTarget target, double dx, double dy)
    {
        ConfigurationBundle configuration = target.GetContext().GetConfiguration();
        LineArgs point;
        double offsetX = dx;
        double offsetY = dy;
        configuration.SetRenderSettings(new RenderSettings(configuration.GetRenderSettings().GetX() + offsetX, configuration.GetRenderSettings().GetY() + offsetY));
        double x, y;
        configuration.GetExportSettings().Transform(configuration.GetRenderSettings().GetX(), configuration.GetRenderSettings().GetY(), out x, out y);
        point = new LineArgs(x, y);
        configuration.GetImportSettings().Items().Add(point);
        return point;
    }

    /// <summary>
    /// Each offset is relative to the previous point, not to the start. From (10, 10) with offsets
    /// (1, 0), (0, 2) and (3, 0), the controls are (11, 10) and (11, 12) and the end is (14, 12),
    /// which becomes the current point.
    /// </summary>
    public static AffineMatrix AddBezier(IVisitorTarget target, double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
    {
        ConfigurationBundle configuration = target.GetContext().GetConfiguration();
        double control1X, control1Y, control2X, control2Y, endX, endY;
        AffineMatrix curve;
        double currentX = configuration.GetRenderSettings().GetX();
        double currentY = configuration.GetRenderSettings().GetY();
        control1X = currentX + dx1;
        control1Y = currentY + dy1;
        control2X = control1X + dx2;
        control2Y = control1Y + dy2;
        endX = control2X + dx3;
        endY = control2Y + dy3;
        configuration.SetRenderSettings(new RenderSettings(endX, endY));
        double firstX, firstY;
        configuration.GetExportSettings().Transform(control1X, control1Y, out firstX, out firstY);
        double secondX, secondY;
        configuration.GetExportSettings().Transform(control2X, control2Y, out secondX, out secondY);
        double lastX, lastY;
        configuration.GetExportSettings().Transform(endX, endY, out lastX, out lastY);
        curve = new AffineMatrix(firstX, firstY, secondX, secondY, lastX, lastY);
        configuration.GetImportSettings().Items().Add(curve);
        return curve;
    }

    /// <summary>
    /// Searches backwards for the latest ScalePair and appends a CoordinatePair at its stored,
    /// already transformed coordinates. The current point is not changed. With no ScalePair in
    /// Items, nothing is added and null is returned.
    /// </summary>
    internal static CoordinatePair AddClosingLine(IVisitorTarget target)
    {
        ConfigurationBundle configuration = target.GetContext().GetConfiguration();
        CoordinatePair closing = null;
        for (int index = configuration.GetImportSettings().Items().Count - 1; index >= 0; index--)
        {
            if (configuration.GetImportSettings().Items()[index] is ScalePair)
            {
                ScalePair start = (ScalePair)configuration.GetImportSettings().Items()[index];
                closing = new CoordinatePair(start.Horizontal(), start.Vertical());
                configuration.GetImportSettings().Items().Add(closing);
                break;
            }
        }
        return closing;
    }
}
