/// <summary>
/// Turns a vector path into a PNG raster node. A builder visitor produces a GraphicsPath, which is
/// moved into device space by the transform. Its bounds then size a filter canvas. The fill is
/// painted first and the stroke second, and the canvas is applied only when a clip path exists. The
/// bitmap is encoded into a memory stream, and the returned node places that image using the canvas
/// bounds.
/// </summary>
internal static class PathImageRenderer
    {
        public static RasterImageNode RenderPath(Aspose.Rendering.GarmenixPath path, Transform2D transform, MetafileRasterizer rasterizer)
        {
            FilterCanvas canvas = null;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = null;
            System.Drawing.Graphics graphics = null;
            System.Drawing.Brush brush = null;
            System.Drawing.Pen pen = null;
            System.Drawing.RectangleF canvasBounds = System.Drawing.RectangleF.Empty;
            GraphicsPathBuilder2 builder = new GraphicsPathBuilder2();
            path.Accept(builder);
            graphicsPath = builder.GetPath();
            System.Drawing.RectangleF pathBounds;
            PenStyle2 stroke;
            BrushBase fill;
            System.IO.MemoryStream imageStream;
            // The transform's fields map to the Matrix elements m11, m12, m21, m22, dx and dy in
            // that order. The matrix is disposed once the path is transformed.
            using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, transform.OffsetX, transform.OffsetY))
            {
                graphicsPath.Transform(matrix);
            }
            // The bounds are taken after the transform, so the canvas covers the area in device
            // space.
            pathBounds = graphicsPath.GetBounds();
            canvas = new FilterCanvas(rasterizer, (GraphicsStateStack)null);
            try
            {
                canvas.BeginRender(path.GetClipPath(), pathBounds, pathBounds, false);
                graphics = canvas.GetGraphics();
                stroke = path.GetStroke();
                fill = path.GetFill();
                // Fill comes before stroke so the outline is drawn on top of the fill.
                if (fill != null)
                {
                    brush = BrushConverter3.CreateBrush(fill);
                    try
                    {
                        graphics.FillPath(brush, graphicsPath);
                    }
                    finally
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }
                    }
                }

                if (stroke != null)
                {
                    // The pen is built with the graphics object's current transform, so stroke
                    // widths follow that transform.
                    pen = PenFactory.CreatePen(stroke, graphics.Transform);
                    try
                    {
                        graphics.DrawPath(pen, graphicsPath);
                    }
                    catch (System.OutOfMemoryException)
                    {
                    }
                    finally
                    {
                        if (pen != null)
                        {
                            pen.Dispose();
                        }
                    }
                }

                if (path.GetClipPath() != null)
                {
                    canvas.Render();
                }

                // The stream is handed to the returned node and left open.
                imageStream = new System.IO.MemoryStream();
                canvas.GetBitmap().Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
                canvasBounds = canvas.GetBounds();
                // The origin is the negated canvas offset. A canvas at (10, -5) gives an origin of
                // (-10, 5).
                System.Drawing.PointF origin = new System.Drawing.PointF(-canvasBounds.X, -canvasBounds.Y);
                canvasBounds = canvas.GetBounds();
                System.Drawing.SizeF size = new System.Drawing.SizeF(canvasBounds.Width, canvasBounds.Height);
                return new RasterImageNode(origin, size, imageStream);
            }
            finally
            {
                // The path and canvas are disposed even when rendering throws.
                graphicsPath.Dispose();
                ((System.IDisposable)canvas).Dispose();
            }
        }
    }
