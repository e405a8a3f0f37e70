/*
 * Replays a scene tree onto a metafile recorder, combining each node's RenderTransform with the
 * transform passed down from its parent. The constructors set exactly one source. A
 * VectorCanvasBase has its root drawn, first shifted by the EMF frame origin when the canvas is a
 * BitmapRenderer over an EmfHeaderObject. A PaperSettings has its children drawn in order. The
 * private Draw overloads dispatch by node type. Groups recurse, shapes are recorded as paths or
 * rasterized when they have an outline, text becomes a rotated, scaled string, and pictures become
 * rounded pixel rectangles.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Graphics;

/// <summary>
///     Draws scene nodes (shape groups, shapes, text and pictures) to a <see cref="MetafileRecorderGraphics2D" />.
/// </summary>
internal sealed class EmfRecordRenderer
{
    private readonly VectorCanvasBase _collection;
    private readonly PaperSettings _emfPlusCollection;
    private readonly MetafileRecorderGraphics2D _recorderGraphics;
    private readonly PrivateFontLoader _fontLoader;
    /// <summary>
    /// This value is passed to the raster adapter only when a shape with an outline is rasterized.
    /// </summary>
    private readonly object _currentPalette;

    internal EmfRecordRenderer(VectorCanvasBase collection, MetafileRecorderGraphics2D recorderGraphics, PrivateFontLoader fontLoader, object currentPalette)
        : this(recorderGraphics, fontLoader, currentPalette)
    {
        _collection = collection;
    }

    internal EmfRecordRenderer(PaperSettings collection, MetafileRecorderGraphics2D recorderGraphics, PrivateFontLoader fontLoader, object currentPalette)
        : this(recorderGraphics, fontLoader, currentPalette)
    {
        _emfPlusCollection = collection;
    }

    private EmfRecordRenderer(MetafileRecorderGraphics2D recorderGraphics, PrivateFontLoader fontLoader, object currentPalette)
    {
        _recorderGraphics = recorderGraphics;
        _fontLoader = fontLoader;
        _currentPalette = currentPalette;
    }

    internal void Render(TransformMatrix parentTransform)
    {
        int i;
        SceneNode currentNode;
        // A canvas source takes precedence, and the paper settings are walked only when no canvas
        // was given.
        if (_collection != null)
        {
            var rootGroup = _collection.GetRootCanvas();
            var bitmapRenderer = _collection as BitmapRenderer;
            EmfHeaderObject emfHeader = null;
            if (bitmapRenderer != null)
            {
                emfHeader = bitmapRenderer.Metafile as EmfHeaderObject;
            }
            if (emfHeader != null)
            {
                // The root is translated by the negative frame origin so the frame's top-left
                // lands at 0,0; for example, a frame at (100, 50) moves content by (-100, -50).
                var recordBounds = EmfBoundsConverter.GetScaledFrame(emfHeader);
                if (rootGroup.RenderTransform != null)
                {
                    rootGroup.RenderTransform.Translate(-recordBounds.X, -recordBounds.Y);
                }
                else
                {
                    rootGroup.SetRenderTransform(new TransformMatrix(1f, 0f, 0f, 1f, -recordBounds.X, -recordBounds.Y));
                }
            }
            // The root goes through the general dispatcher, so its own transform is combined with
            // parentTransform like any other node's.
            Draw((SceneNode)rootGroup, parentTransform);
            return;
        }
        for (i = 0; i < _emfPlusCollection.ChildCount(); i++)
        {
            currentNode = _emfPlusCollection[i];
            Draw(currentNode, parentTransform);
        }
    }

    private static Point GetTransformedPoint(System.Drawing.PointF point, TransformMatrix parentTransform)
    {
        // Math.Round rounds halves to even; for example, (2.5, 3.6) becomes (2, 4).
        var pointF = parentTransform != null ? parentTransform.TransformPoint(point) : point;
        return new Point((int)Math.Round(pointF.X), (int)Math.Round(pointF.Y));
    }

    private void Draw(SceneNode figure, TransformMatrix parentTransform)
    {
        TransformMatrix transformCopy;
        var collectionFigure = figure as ShapeGroup2;
        if (collectionFigure != null)
        {
            // The node's transform is cloned before it is multiplied with the parent's. When only
            // the parent has one, the parent's clone is used. When neither does, the children
            // receive null.
            transformCopy = collectionFigure.RenderTransform != null ? collectionFigure.RenderTransform.Clone() : null;
            if (parentTransform != null)
            {
                if (transformCopy == null)
                {
                    transformCopy = parentTransform.Clone();
                }
                else
                {
                    transformCopy.Multiply(parentTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }
            Draw(collectionFigure, transformCopy);
            return;
        }
        var vectorItem = figure as CompositeShape;
        if (vectorItem != null)
        {
            // The same composition as for groups: clone the own transform, then fold in the
            // parent's.
            transformCopy = vectorItem.RenderTransform != null ? vectorItem.RenderTransform.Clone() : null;
            if (parentTransform != null)
            {
                if (transformCopy == null)
                {
                    transformCopy = parentTransform.Clone();
                }
                else
                {
                    transformCopy.Multiply(parentTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }
            Draw(vectorItem, transformCopy);
            return;
        }
        var textItem = figure as TextShape2;
        if (textItem != null)
        {
            // Text uses the same composition; the combined matrix later yields both its rotation
            // and its font scale.
            transformCopy = textItem.RenderTransform != null ? textItem.RenderTransform.Clone() : null;
            if (parentTransform != null)
            {
                if (transformCopy == null)
                {
                    transformCopy = parentTransform.Clone();
                }
                else
                {
                    transformCopy.Multiply(parentTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }
            Draw(textItem, transformCopy);
            return;
        }
        var bitmapItem = figure as PictureShape;
        if (bitmapItem != null)
        {
            // Pictures ignore any transform of their own; only the parent transform reaches them.
            Draw(bitmapItem, parentTransform);
        }
    }

    private void Draw(PictureShape bitmap, TransformMatrix parentTransform)
    {
        System.Drawing.RectangleF rectangleF;
        Rectangle rectangle;
        var num = bitmap.Origin;
        var width = bitmap.Origin.X;
        num = bitmap.Origin;
        rectangleF = new System.Drawing.RectangleF(width, num.Y, bitmap.Size.Width, bitmap.Size.Height);
        if (parentTransform != null)
        {
            rectangleF = parentTransform.TransformRectangle(rectangleF);
        }
        // Position and size are rounded separately and then cast to int, so the right edge can
        // differ from the rounded sum of X and width.
        var val = (float)MathHelper.Round(rectangleF.Height);
        var val2 = (float)MathHelper.Round(rectangleF.Width);
        var val3 = (float)MathHelper.Round(rectangleF.X);
        var val4 = (float)MathHelper.Round(rectangleF.Y);
        rectangleF = new System.Drawing.RectangleF(val3, val4, val2, val);
        rectangle = new Rectangle((int)rectangleF.X, (int)rectangleF.Y, (int)rectangleF.Width,
            (int)rectangleF.Height);
        // The image is recorded in pixel units into the transformed, rounded rectangle.
        _recorderGraphics.DrawImage(bitmap.Stream, rectangle, GraphicsUnit.Pixel);
    }

    private void Draw(TextShape2 text, TransformMatrix parentTransform)
    {
        float emSize;
        double angle;
        var rotationDegrees = 0f;
        emSize = 1f;
        if (parentTransform != null)
        {
            // The rotation is atan2(M21, M11) in degrees; for example, M11 = 0 and M21 = 1 give
            // 90.
            angle = Math.Atan2(parentTransform.M21, parentTransform.M11);
            rotationDegrees = (float)(angle * 180.0 / Math.PI);
            // The vertical scale comes from the rotated matrix as M22·cos + M21·sin; with no
            // rotation and M22 = 2 it is 2. Abs keeps mirrored transforms positive.
            emSize = (float)(parentTransform.M22 * Math.Cos(angle) + parentTransform.M21 * Math.Sin(angle));
            emSize = Math.Abs(emSize);
        }
        var pt = GetTransformedPoint(text.Origin, parentTransform);
        // The point size is multiplied by the transform scale and by 4/3; for example, 12 at scale
        // 1 gives 16.
        var font = new Font(text.Font.FamilyName, text.Font.SizePoints * emSize * (4f / 3f),
            (FontStyle)text.Font.Style, GraphicsUnit.Point);
        _recorderGraphics.DrawString(text.Text, font, ImagingConverter.ToImagingColor(text.Color), pt.X, pt.Y,
            rotationDegrees);
    }

    private void Draw(ShapeGroup2 collection, TransformMatrix parentTransform)
    {
        // A group applies no transform itself here; each child gets the one already combined by
        // the caller.
        for (var i = 0; i < collection.ChildCount(); i++)
        {
            Draw(collection[i], parentTransform);
        }
    }

    private void Draw(CompositeShape vector, TransformMatrix parentTransform)
    {
        Pen imgPen;
        int i;
        Brush brush;
        GraphicsPath graphicsPath;
        TransformMatrix standardMatrix;
        PictureShape recordingBitmap;
        // Shapes with an outline are rasterized instead of being recorded as paths. The transform
        // is scaled by 0.75 after the parent's, and the resulting picture is drawn with no further
        // transform.
        if (vector.GetOutline() != null)
        {
            var rasterAdapter = new RasterImageAdapter2(_currentPalette, null);
            standardMatrix = parentTransform != null
                ? parentTransform.Clone()
                : new TransformMatrix();
            standardMatrix.Scale(0.75f, 0.75f, System.Drawing.Drawing2D.MatrixOrder.Append);
            recordingBitmap = PathRasterizer.RasterizePath(vector, standardMatrix, rasterAdapter);
            if (recordingBitmap != null)
            {
                Draw(recordingBitmap, null);
            }
        }
        else
        {
            imgPen = null;
            if (vector.GetPen() != null)
            {
                // The pen width is multiplied by M11 alone; for example, a width of 2 under M11 =
                // 1.5 becomes 3.
                var scaleX = 1f;
                if (parentTransform != null)
                {
                    scaleX = parentTransform.M11;
                }
                imgPen = ImagingConverter.ToImagingPen(vector.GetPen());
                imgPen.Width = imgPen.Width * scaleX;
            }
            brush = vector.GetBrush() == null ? null : BrushConverter3.ToGdiBrush(vector.GetBrush());
            try
            {
                graphicsPath = PathConverter.ToGraphicsPath(vector);
                if (parentTransform != null)
                {
                    var imagingMatrix = ImagingConverter.ToImagingMatrix(parentTransform);
                    graphicsPath.Transform(imagingMatrix);
                }
                // Without a brush the path is only stroked; with one it is filled and the pen is
                // passed along as well.
                if (brush == null)
                {
                    _recorderGraphics.DrawPath(imgPen, graphicsPath);
                }
                else
                {
                    _recorderGraphics.FillPath(imgPen, brush, graphicsPath);
                }
            }
            finally
            {
                // The brush is disposed even when path conversion or drawing throws.
                if (brush != null)
                {
                    ((IDisposable)brush).Dispose();
                }
            }
        }
        // Children are drawn after the shape with the same parent transform, except ClosedShape
        // children, which are skipped.
        for (i = 0; i < vector.ChildCount(); i++)
        {
            if (!(vector[i] is ClosedShape))
            {
                Draw(vector[i], parentTransform);
            }
        }
    }
}
