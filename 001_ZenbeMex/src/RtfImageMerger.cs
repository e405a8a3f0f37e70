/*
 * Rasterizes shapes and images into bitmaps. Both internal MergeShapes overloads wrap their inputs
 * as ImageFrame and pass them to one private merge. That merge scales every frame to the highest
 * DPI present, draws them on a single canvas at their converted positions and encodes the result.
 * Shape2 input gets a white background and FloatingImage input gets Color.Empty, and the two pass
 * opposite encoding flags. RenderShape crops one shape to a sub-area by drawing it flipped and
 * rotated through RenderRotatedBitmap, then returns a new shape whose pixels already carry the
 * flip and rotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using ZenbeMex.Drawing;

internal static class RtfImageMerger
{
    internal static ImageFrame MergeShapes(IReadOnlyCollection<Shape2> shapeData)
    {
        // Encoding flag off, white background.
        return MergeShapes(
            shapeData.Select(s => new ImageFrame(s)).ToList(), false, true
            );
    }

    internal static ImageFrame MergeShapes(IReadOnlyCollection<FloatingImage> shapeData)
    {
        // Encoding flag on, background Color.Empty instead of white.
        return MergeShapes(
            shapeData.Select(s => new ImageFrame(s)).ToList(), true, false
            );
    }

    /// <summary>
    /// Process a Shapedata to crop by rendering
    /// </summary>
    /// <param name="shape">shape to crop</param>
    /// <param name="subArea">area to keep</param>
    /// <returns>new shape data cropped</returns>
    internal static Shape2 RenderShape(Shape2 shape, RectangleF subArea)
    {
        if (shape == null) throw new ArgumentNullException(StringTable2.Lookup(-2077085987));

        // When there are no image bytes, or the overlap check of the sub-area against the shape
        // bounds returns true, the input shape itself is returned rather than a copy.
        if (shape.GetImageBytes() == null || shape.GetImageBytes().Length == 0 || GeometryHelpers.OverlapsWithOptions(subArea, shape.GetBounds(), Opacity.GetOpaque(), false)) return shape;

        using (var graphicsShape = new Bitmap2(shape.GetImageBytes()))
        {
            var vinValue = RenderRotatedBitmap(graphicsShape, shape, subArea);
            using (var croppedImage = vinValue.GetBitmap())
            {
                // The new shape gets an identity matrix, zero rotation and no flip because
                // RenderRotatedBitmap already applied them to the pixels. Its bounds and display
                // size are the sub-area, and its pixel size is the cropped bitmap's.
                return new Shape2(
                    ImageEncoder3.Encode(croppedImage, false),
                    new TransformMatrix(1f, 0, 0, 1f, 0, 0),
                    new PointF(subArea.X, subArea.Y),
                    new SizeF(croppedImage.GetWidth(), croppedImage.GetHeight()),
                    subArea.Size,
                    0f,
                    subArea,
                    shape.GetRenderOptions(),
                    shape.GetSourceKey(),
                    FlipOrientation.None
                );
            }
        }
    }

    internal static RotatedBitmapResult RenderRotatedBitmap(Bitmap2 graphicsShape, Shape2 shape, RectangleF textSubArea)
    {
        var originalBoundsSize = shape.GetPixelSize();

        // Scale factor for image processing.
        var scX = originalBoundsSize.Width / shape.GetDisplaySize().Width;
        // Pixels per display unit on each axis. For example, a 200-pixel-wide image shown 100
        // units wide gives scX 2, and bounds and sub-area sizes below are multiplied by it to
        // reach pixels.
        var scY = originalBoundsSize.Height / shape.GetDisplaySize().Height;

        // Flips the decoded source in place before the rotation is drawn.
        ImageEncoder3.ApplyFlip(graphicsShape, shape.GetFlipOrientation());

        // Canvas for the whole shape, with its bounds converted to pixels and rounded up so no
        // edge pixel is cut.
        var resultBitmap = new Bitmap2(
                                (int)Math.Ceiling(shape.GetBounds().Width * scX),
                                (int)Math.Ceiling(shape.GetBounds().Height * scY)
                            );

        using (resultBitmap)
        using (var graphicsResultBitmap = new GraphicsCanvas(resultBitmap))
        {
            graphicsResultBitmap.EnableSmoothing();
            graphicsResultBitmap.SetHighQualityInterpolation();
            graphicsResultBitmap.SetHighQualityPixelOffset();
            // The transparent fill keeps the corners outside the rotated image clear.
            graphicsResultBitmap.FillRectangle(Color.Transparent, 0f, 0f, resultBitmap.GetWidth(), resultBitmap.GetHeight());

            var graphicsBitmap = graphicsResultBitmap.GetGraphics();

            // Output bitmap sized to the sub-area in pixels. It is not disposed here; it leaves
            // inside the result, and RenderShape disposes it.
            var subBitmap = new Bitmap2(
                                (int)Math.Ceiling(textSubArea.Width * scX),
                                (int)Math.Ceiling(textSubArea.Height * scY)
                            );

            using (var graphicsSubBitmap = new GraphicsCanvas(subBitmap))
            {
                var graphicsSub = graphicsSubBitmap.GetGraphics();

                var rotateAngle = shape.GetRotation() * Math.PI / 180;
                var sinRotateAngle = (float)Math.Sin(rotateAngle);
                var cosRotateAngle = (float)Math.Cos(rotateAngle);
                // The same rotation as the shape's angle, used only to find where the image
                // corners land.
                var rotateMatrix = new TransformMatrix(cosRotateAngle, sinRotateAngle, -sinRotateAngle, cosRotateAngle, 0, 0);

                var shapePoints = new PointF[4];
                shapePoints[0] = new PointF(0f, 0f);
                shapePoints[1] = new PointF(shape.GetPixelSize().Width, 0f);
                shapePoints[2] = new PointF(0f, shape.GetPixelSize().Height);
                shapePoints[3] = new PointF(shape.GetPixelSize().Width, shape.GetPixelSize().Height);

                // Example: 90 degrees on a 200 by 100 image moves the corners to (0,0), (0,200),
                // (-100,0) and (-100,200), so minX is -100 and minY is 0. Translating by (100, 0)
                // keeps the rotated image on the canvas.
                rotateMatrix.TransformPoints(shapePoints);
                float minX = shapePoints.Min(p => p.X);
                float minY = shapePoints.Min(p => p.Y);

                // Offset of the shape from the sub-area's corner in pixels, rounded down. For
                // example, bounds X 50, sub-area X 30 and scX 2 give 40. A negative value places
                // part of the shape outside subBitmap, and that part is cut off.
                var left = (int)Math.Floor((shape.GetBounds().X - textSubArea.X) * scX);
                var top = (int)Math.Floor((shape.GetBounds().Y - textSubArea.Y) * scY);

                graphicsBitmap.TranslateTransform(-minX, -minY);
                graphicsBitmap.RotateTransform(shape.GetRotation());
                graphicsBitmap.DrawImage(graphicsShape.GetImage(), 0f, 0f);

                // resultBitmap must be fully drawn before this copy because it is disposed when
                // the outer using block ends.
                graphicsSub.DrawImage(resultBitmap.GetImage(), left, top);

                return new RotatedBitmapResult(new SizeF(subBitmap.GetWidth(), subBitmap.GetHeight()), subBitmap);
            }
        }
    }

    private static ImageFrame MergeShapes(IReadOnlyCollection<ImageFrame> shapeData, bool keepBinary, bool keepWhite)
    {
        // frameBounds stays in the shapes' own units for the returned frame. An empty collection
        // makes Aggregate and Max throw.
        var frameBounds = shapeData.Select(d => d.GetBounds()).Aggregate((a, b) => RectangleF.Union(a, b));
        var maxDpi = shapeData.Max(d => d.GetDpiX());
        var maxValue = shapeData.Max(d => d.GetDpiY());
        // Pixel extent at the highest DPI on each axis, used only to test the size limit.
        var bounds = shapeData.Select(d => CalculateShapeSize(d, maxDpi, maxValue)).Aggregate((a, b) => Rectangle.Union(a, b));
        // If either side exceeds 32000 pixels, both DPIs shrink by the same factor and are clamped
        // to 1 through 96. Example: a 64000-pixel width at 300 DPI gives scale 0.5 and 150 DPI,
        // which is clamped to 96.
        if (bounds.Width > 32000f || bounds.Height > 32000f)
        {
            var scale = Math.Min(32000f / bounds.Width, 32000f / bounds.Height);
            maxDpi = Math.Max(1, Math.Min(96, Convert.ToInt32(scale * maxDpi)));
            maxValue = Math.Max(1, Math.Min(96, Convert.ToInt32(scale * maxValue)));
        }

        // Pixel rectangles are recomputed with the final DPIs.
        var imageData = shapeData.Select(s => new ImageRecord<byte[], FlipOrientation, float, Rectangle>(
            s.GetImageBytes(),
            s.GetFlipOrientation(),
            s.GetRotation(),
            CalculateShapeSize(s, maxDpi, maxValue)
        )).ToList();

        var imageTotalBounds = imageData.Select(e => e.GetItem4()).Aggregate((a, b) => Rectangle.Union(a, b));

        // Each shape is drawn relative to this corner, so the union's top-left lands at canvas
        // (0,0).
        Point imageLocation = imageTotalBounds.Location;
        int baseX = imageLocation.X;
        int headY = imageLocation.Y;
        int width = imageTotalBounds.Width;
        int height = imageTotalBounds.Height;
        int startY = headY;
        int startX = baseX;

        using (var totalBitmap = new Bitmap2(width, height))
        {
            using (var graphicsImageTotalBounds = new GraphicsCanvas(totalBitmap))
            {
                var backgroundColor = (keepWhite ? Color.White : Color.Empty);
                graphicsImageTotalBounds.FillRectangle(backgroundColor, 0f, 0f, width, height);

                foreach (var shapeStruct in imageData)
                {
                    using (var streamImage = new MemoryStream(shapeStruct.GetItem1()))
                    using (var sourceBitmap = new Bitmap2(streamImage))
                    using (var bitmapShape = new Bitmap2(sourceBitmap.GetWidth(), sourceBitmap.GetHeight()))
                    {
                        var sourceRectangle = sourceBitmap.GetBounds();
                        sourceBitmap.CopyTo(sourceRectangle, bitmapShape, sourceRectangle);

                        ImageEncoder3.ApplyFlip(bitmapShape, shapeStruct.GetItem2());

                        // A rotation other than zero turns the image clockwise by whole quarter
                        // turns, so its pixels match the swapped width and height of its rectangle.
                        if (shapeStruct.GetItem3() != 0f)
                        {
                            // Example: 270 gives 3, Rotate270FlipNone; -90 rounds to -1, and -1 &
                            // 3 is also 3.
                            bitmapShape.RotateFlip((RotateFlipType)((int)Math.Round(shapeStruct.GetItem3() / 90f) & 3));
                        }

                        using (
                            var scaledBitmap = bitmapShape.Resize(
                                bitmapShape.GetBounds(), shapeStruct.GetItem4().Size, bitmapShape.GetHorizontalResolution(), bitmapShape.GetVerticalResolution()
                            ))
                        {
                            graphicsImageTotalBounds.DrawBitmap(
                                scaledBitmap,
                                scaledBitmap.GetBounds(),
                                new Rectangle(
                                    shapeStruct.GetItem4().X - startX, shapeStruct.GetItem4().Y - startY,
                                    scaledBitmap.GetWidth(), scaledBitmap.GetHeight()
                                    ));
                        }
                    }
                }

                return new ImageFrame(
                    new RectangleF(frameBounds.Location, frameBounds.Size),
                    new SizeF(totalBitmap.GetWidth(), totalBitmap.GetHeight()),
                    ImageEncoder3.Encode(totalBitmap, keepBinary),
                    maxDpi, maxValue
                );
            }
        }
    }

    private static Rectangle CalculateShapeSize(ImageFrame data, int maxDpi, int maxValue)
    {
        // True when the angle is not an even multiple of 90, so 90 and 270 qualify but also 45;
        // width and height are then swapped.
        bool rotate = data.GetRotation() / 90f % 2f != 0f;

        int bitmapWidth = (int)data.GetSize().Width;
        if (data.GetDpiX() != 0)
            bitmapWidth = (int)((data.GetSize().Width * maxDpi) / data.GetDpiX());

        int bitmapHeight = (int)data.GetSize().Height;
        if (data.GetDpiY() != 0)
            bitmapHeight = (int)((data.GetSize().Height * maxValue) / data.GetDpiY());

        var res = new Rectangle(
            new Point((int)((data.GetLocation().X * maxDpi) / 72d), (int)((data.GetLocation().Y * maxValue) / 72d)),
            new Size(rotate ? bitmapHeight : bitmapWidth, rotate ? bitmapWidth : bitmapHeight)
        );
        return res;
    }
}
