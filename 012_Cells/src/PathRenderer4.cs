/// <summary>
/// Draws a shape built from path figures onto the canvas. CreatePathItems turns each figure's move,
/// line, curve and close steps into a GraphicsPath, scaling points from the figure's own width and
/// height into the shape's bounds, and records whether to fill and outline it. DrawPaths, reached
/// through RenderBorders, saves the canvas state and turns on antialiasing. It then fills and
/// outlines each path as the shape's fill and line allow, renders the base content and restores the
/// state.
/// </summary>
internal sealed class PathRenderer4 : ShapeBase2
{
    /// <summary>
    /// Returns null when the shape has no path data; otherwise returns one item per figure, in
    /// figure order.
    /// </summary>
    private PathRenderItem[] CreatePathItems(System.Drawing.RectangleF rectangle)
    {
        System.Drawing.Point[] desrPoints;
        int width, height;
        int j;
        System.Drawing.Drawing2D.GraphicsPath path = null;
        if (this.Shape.GetPathData() == null)
        {
            return null;
        }

        ItemsHolder shape = this.Shape.GetPathData();
        int pathCount = shape.GetItems().Count;
        PathRenderItem[] shapePath = new PathRenderItem[pathCount];
        for (int m = 0; m < pathCount; m++)
            shapePath[m] = new PathRenderItem();
        width = 0;
        height = 0;
        // The current point lives outside the figure loop, so it carries over between commands and
        // between figures.
        float firstMoveX = 0f;
        float firstMoveY = 0;
        float secondMoveX = 0;
        float secondMoveY = 0;
        float firstArcX = 0;
        float firstArcY = 0;
        float secondArcX = 0;
        float secondArcY = 0;
        int dstLeft = (int)rectangle.X;
        int dstTop = (int)rectangle.Y;
        int dstWidth = (int)rectangle.Width;
        int dstHeight = (int)rectangle.Height;
        PathSegmentGroup dzFigure = null;
        for (j = 0; j < pathCount; j++)
        {
            dzFigure = (PathSegmentGroup)shape.GetItems()[j];
            // The figure's coordinate space takes its width from GetEnd and its height from
            // GetStart. A zero is replaced by 1 so the divisions below never divide by zero.
            width = (int)dzFigure.GetEnd();
            height = (int)dzFigure.GetStart();
            if (width == 0)
                width = 1;
            if (height == 0)
                height = 1;
            path = new System.Drawing.Drawing2D.GraphicsPath();
            foreach (ContextHolder it in ((PathSegmentGroup)shape.GetItems()[j]).GetItems())
            {
                // Only entry counts of 1, 2 or 4 are copied, and unused slots stay at (0, 0).
                desrPoints = new System.Drawing.Point[4];
                if (it.GetEntries().Count == 1)
                {
                    desrPoints[0] = (System.Drawing.Point)it.GetEntries()[0];
                }
                else if (it.GetEntries().Count == 2)
                {
                    desrPoints[0] = (System.Drawing.Point)it.GetEntries()[0];
                    desrPoints[1] = (System.Drawing.Point)it.GetEntries()[1];
                }
                else if (it.GetEntries().Count == 4)
                {
                    desrPoints[0] = (System.Drawing.Point)it.GetEntries()[0];
                    desrPoints[1] = (System.Drawing.Point)it.GetEntries()[1];
                    desrPoints[2] = (System.Drawing.Point)it.GetEntries()[2];
                    desrPoints[3] = (System.Drawing.Point)it.GetEntries()[3];
                }
                switch (it.GetState())
                {
                    case StateObject.Close:
                        path.CloseFigure();
                        break;
                    case StateObject.MoveTo:
                        path.StartFigure();
                        // Scaling example: with width 1000, dstWidth 200 and dstLeft 10, an X of
                        // 500 maps to 500 / 1000 * 200 + 10 = 110. MoveTo only records the current
                        // point and draws nothing.
                        firstMoveX = (float)desrPoints[0].X / width * dstWidth + dstLeft;
                        firstMoveY = (float)desrPoints[0].Y / height * dstHeight + dstTop;
                        break;
                    case StateObject.LineTo:
                        // Draws a line from the current point to entry 1, which then becomes the
                        // current point.
                        secondMoveX = (float)desrPoints[1].X / width * dstWidth + dstLeft;
                        secondMoveY = (float)desrPoints[1].Y / height * dstHeight + dstTop;
                        path.AddLine(firstMoveX, firstMoveY, secondMoveX, secondMoveY);
                        firstMoveX = secondMoveX;
                        firstMoveY = secondMoveY;
                        break;
                    case StateObject.CurveTo:
                        // Draws a Bezier from the current point with controls at entries 1 and 2,
                        // ending at entry 3, which becomes the current point.
                        secondMoveX = (float)desrPoints[1].X / width * dstWidth + dstLeft;
                        secondMoveY = (float)desrPoints[1].Y / height * dstHeight + dstTop;
                        firstArcX = (float)desrPoints[2].X / width * dstWidth + dstLeft;
                        firstArcY = (float)desrPoints[2].Y / height * dstHeight + dstTop;
                        secondArcX = (float)desrPoints[3].X / width * dstWidth + dstLeft;
                        secondArcY = (float)desrPoints[3].Y / height * dstHeight + dstTop;
                        path.AddBezier(firstMoveX, firstMoveY, secondMoveX, secondMoveY, firstArcX, firstArcY, secondArcX, secondArcY);
                        firstMoveX = secondArcX;
                        firstMoveY = secondArcY;
                        break;
                }
            }
            shapePath[j].Path = path;
            // IsFilled comes from IsComplete and IsClosed from IsLocked. DrawPaths reads these two
            // to decide fill and outline.
            shapePath[j].IsFilled = dzFigure.IsComplete();
            shapePath[j].IsClosed = dzFigure.IsLocked();
        }
        return shapePath;
    }

    internal void DrawPaths()
    {
        System.Drawing.RectangleF dstBounds = this.Shape.GetBounds();
        dstBounds = new System.Drawing.RectangleF(dstBounds.X, dstBounds.Y, dstBounds.Width, dstBounds.Height);
        // State is saved before the antialias change so both exit paths can restore it.
        System.Drawing.Drawing2D.GraphicsState savedState = this.Canvas.SaveState();
        this.Canvas.SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);

        OutlinePen pen = CanvasPainter.CreateOutlinePen(this.Shape.GetLine());
        PathRenderItem[] shapePath = this.CreatePathItems(dstBounds);
        System.Drawing.Brush brush = null;

        // With no path data or no figures, the state is restored and nothing is drawn, not even
        // the base content.
        if (shapePath == null || shapePath.Length == 0)
        {
            this.Canvas.RestoreState(savedState);
            return;
        }
        int pathCount = shapePath.Length;
        for (int i = 0; i < pathCount; i++)
        {
            // Fill comes before outline so the outline lies on top. Each brush is disposed right
            // after its path is filled.
            if (!this.Shape.GetFill().IsNone() && shapePath[i].IsFilled)
            {
                brush = CanvasPainter.CreateFillBrush(this.Shape.GetFill(), shapePath[i].Path);
                this.Canvas.FillPath(brush, shapePath[i].Path);
                brush.Dispose();
            }
            // The outline is drawn only for figures flagged IsClosed, with one pen shared by all
            // figures.
            if (!this.Shape.GetLine().IsNone() && (shapePath[i].IsClosed))
                this.Canvas.DrawPath(pen, shapePath[i].Path);
        }
        // Base content is drawn over the paths before the canvas state is restored.
        base.RenderContent();
        this.Canvas.RestoreState(savedState);
    }

    internal override void RenderBorders()
    {
        this.DrawPaths();
    }
}
