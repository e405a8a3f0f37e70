/*
 * Draws bitmaps with raster operation codes and forwards three render hooks to the renderer
 * returned by GetRenderer. DrawBitmapRop picks a path by code: D draws nothing, PATCOPY fills with
 * the state brush, WHITENESS and BLACKNESS fill with a fixed color, and SRCCOPY (or a target of
 * height 1 or less) draws the image through the renderer. Any other code is mixed per pixel: the
 * image is drawn into a temporary ARGB buffer, an optional mask is built from the brush, and rU4.d
 * combines source, target pixel and mask into the bitmap from state.jsk(). Two static helpers
 * apply six matrix elements to a point.
 */
using System.Runtime.InteropServices;
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Imaging;

/// <summary>
/// A base painter that forwards rendering to its renderer and draws bitmaps with raster operations.
/// </summary>
internal abstract class GdiRopPainter : h1
{
    /// <summary>
    /// The graphics state.
    /// </summary>
    protected GraphicsState savedState;

    /// <summary>
    /// Gets the renderer used for drawing operations.
    /// </summary>
    public abstract bU3 GetRenderer();

    /// <summary>
    /// Renders the record.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="state">The drawing state.</param>
    public abstract void Render(FileHeader3 header, DrawingState state);

    protected override void OnRenderFirst(FileHeader3 header, DrawingState state)
    {
        this.GetRenderer().bU3iFd(header, state);
    }

    protected override void OnRenderSecond(FileHeader3 header, DrawingState state)
    {
        this.GetRenderer().bU3iFv(header, state);
    }

    protected sealed override void OnRenderThird(FileHeader3 header, DrawingState state)
    {
        this.GetRenderer().bU3iFc(header, state);
    }

    /// <summary>
    /// Draws a bitmap onto the current target using a raster operation.
    /// </summary>
    /// <param name="rawOperation">The raster operation.</param>
    /// <param name="image">The bitmap to draw.</param>
    /// <param name="rect">The source rectangle.</param>
    /// <param name="drawRect">The destination rectangle.</param>
    /// <param name="imageColor">The image color.</param>
    /// <param name="matrix">The transformation matrix.</param>
    /// <param name="state">The drawing state.</param>
    public void DrawBitmapRop(RasterOperationCode rawOperation, Bitmap image, Rectangle rect, Rectangle drawRect, Color imageColor, Matrix matrix, DrawingState state)
    {
        // usesPattern decides further down whether the brush contributes a per-pixel mask.
        var usesPattern = RasterOperationTable.UsesPattern(rawOperation);
        // When state.jrn() returns null, a SolidBrush of state.jrv() is used, so brush is never
        // null below.
        var brush = state.jrn() ?? new SolidBrush(state.jrv());
        bool isSolidBrush = brush is SolidBrush;
        // The source rectangle is transformed by matrix and passed to the renderer; a non-empty
        // rounded result replaces rect, while an empty one leaves rect unchanged.
        var region = new Region(rect);
        region.Transform(matrix);
        var clipped = Rectangle.Round(this.GetRenderer().bU3iFd(region, state));
        if (clipped != Rectangle.Empty)
        {
            rect = clipped;
        }

        // D returns only after the clip step, drawing nothing.
        if (rawOperation == RasterOperationCode.D)
        {
            return;
        }

        if (rawOperation == RasterOperationCode.PATCOPY)
        {
            // For a texture brush, each scale entry becomes the inverse of the Graphics scale
            // times the size from state.jsn().d(), while shear and translation are copied. For
            // example, a Graphics scale of 2 and a width of 8 give an x scale of 4.
            if (brush is TextureBrush)
            {
                var transform = state.d<Graphics>().Transform;
                ((TextureBrush)brush).Transform = new Matrix(
                    1f / transform.Elements[0] * state.jsn().d().Width,
                    transform.Elements[1],
                    transform.Elements[2],
                    1f / transform.Elements[3] * state.jsn().d().Height,
                    transform.Elements[4],
                    transform.Elements[5]);
            }

            this.GetRenderer().bU3iFd(brush, drawRect, state);
            return;
        }

        if (rawOperation == RasterOperationCode.WHITENESS)
        {
            this.GetRenderer().bU3iFd(new SolidBrush(Color.White), drawRect, state);
            return;
        }

        if (rawOperation == RasterOperationCode.BLACKNESS)
        {
            this.GetRenderer().bU3iFd(new SolidBrush(Color.Black), drawRect, state);
            return;
        }

        // A target of height 1 or less also takes this direct draw and never reaches the per-pixel
        // mixing.
        if (rawOperation == RasterOperationCode.SRCCOPY || state.jsk().Height <= 1)
        {
            // The GraphicsState returned here is handed back to the renderer after the image is
            // drawn.
            GraphicsState graphicsState = this.GetRenderer().bU3iFd(state);

            // rect is combined with the full image bounds by QU8.d before it is used as the source
            // rectangle.
            rect = QU8.d(rect, new Rectangle(0, 0, image.Width, image.Height));

            var imageAttribute = new ImageAttributes();

            try
            {
                // flip at x, like -1 0 0 1 x 0
                if (matrix.Elements[0] == -1f)
                {
                    // RotateFlip changes the caller's image in place. Both diagonal entries at -1
                    // rotate it by 180 degrees, and only the x entry at -1 flips it horizontally.
                    if (matrix.Elements[3] == -1f)
                    {
                        // flip both
                        image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else
                    {
                        image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                }
                else if (matrix.Elements[3] == -1f)
                {
                    // flip at y, like 1 0 0 -1 0 y
                    image.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                else
                {
                    // With no flip, the TileFlipXY wrap mode makes samples taken beyond the image
                    // edge mirror the image.
                    imageAttribute.SetWrapMode(WrapMode.TileFlipXY);
                }

                this.GetRenderer().bU3iFd(image, drawRect, rect, imageAttribute, state);
            }
            finally
            {
                imageAttribute.Dispose();
            }

            this.GetRenderer().bU3iFd(graphicsState, state);
            return;
        }

        // Every remaining code is mixed per pixel, and this needs both a target bitmap and an
        // image.
        if (state.jsk() != null && image != null)
        {
            Region visibleRegion = this.GetRenderer().bU3iFd(state);

            // expectValue is drawRect mapped by the renderer and rounded to whole target pixels.
            var expectValue = Rectangle.Round(this.GetRenderer().bU3iFd(drawRect, state));

            // Negative offsets are clipped at 0, and the part of the image left of or above the
            // target is skipped.
            var offsetX = 0;
            var offsetY = 0;
            if (expectValue.X < 0)
            {
                // For example, X = -3 with Width 10 becomes offsetX 3, X 0 and Width 7.
                offsetX = -expectValue.X;
                expectValue.Width -= offsetX;
                expectValue.X = 0;
            }

            if (expectValue.Y < 0)
            {
                offsetY = -expectValue.Y;
                expectValue.Height -= offsetY;
                expectValue.Y = 0;
            }

            // A destination with no width or height left means nothing would be visible.
            if (expectValue.Width <= 0 || expectValue.Height <= 0)
            {
                return;
            }

            // A destination reaching past the right or bottom edge of the target bitmap is skipped
            // entirely, not cropped.
            if (state.jsk().Width < expectValue.X + expectValue.Width ||
                state.jsk().Height < expectValue.Y + expectValue.Height)
            {
                return;
            }

            // The image is drawn at destination size into this buffer. Drawing at (-offsetX,
            // -offsetY) with the enlarged size pushes the skipped part outside it.
            var temporaryBitmap = new Bitmap(expectValue.Width, expectValue.Height, PixelFormat.Format32bppArgb);
            var graphics = Graphics.FromImage(temporaryBitmap);

            try
            {
                var imAttr = new ImageAttributes();
                try
                {
                    imAttr.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, new Rectangle(-offsetX, -offsetY, expectValue.Width + offsetX, expectValue.Height + offsetY), rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel, imAttr);
                }
                finally
                {
                    imAttr.Dispose();
                }
            }
            finally
            {
                graphics?.Dispose();
            }

            // pixels stays empty unless a pattern brush that is not solid is used. In that case it
            // holds that brush painted over the buffer's area, one ARGB int per pixel in row
            // order.
            var pixels = new int[0];
            if (usesPattern && !isSolidBrush)
            {
                var bmp2 = new Bitmap(temporaryBitmap.Width, temporaryBitmap.Height, PixelFormat.Format32bppArgb);
                var temp = Graphics.FromImage(bmp2);
                try
                {
                    temp.FillRectangle(brush, new Rectangle(0, 0, temporaryBitmap.Width, temporaryBitmap.Height));
                }
                finally
                {
                    temp?.Dispose();
                }

                var isv = bmp2.LockBits(new Rectangle(0, 0, temporaryBitmap.Width, temporaryBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                pixels = new int[isv.Width * isv.Height];
                // At 32 bits per pixel the stride is exactly width * 4, so Width * Height ints
                // cover the locked rows with no padding.
                Marshal.Copy(isv.Scan0, pixels, 0, pixels.Length);
                bmp2.UnlockBits(isv);
                bmp2.Dispose();
            }

            var sourceData = temporaryBitmap.LockBits(new Rectangle(0, 0, temporaryBitmap.Width, temporaryBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var source = sourceData.Scan0;

            var backGround = state.jsk().LockBits(new Rectangle(0, 0, state.jsk().Width, state.jsk().Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            var dest = backGround.Scan0;

            // original holds state.jrv() as ARGB. A semitransparent target pixel is blended with
            // it before mixing.
            var pixel = state.jrv();
            var original = (uint)pixel.ToArgb();
            for (var y = 0; y < sourceData.Height; y++)
            {
                for (var x = 0; x < sourceData.Width; x++)
                {
                    // Visibility is tested at the offset target position of each pixel.
                    if (visibleRegion.IsVisible((float)(x + expectValue.X), (float)(y + expectValue.Y)))
                    {
                        // xy indexes the target pixel shifted by the destination origin; its byte
                        // offset is xy * 4 because rows are unpadded at 32 bits per pixel.
                        var xy = ((y + expectValue.Y) * backGround.Width) + x + expectValue.X;
                        var result = (uint)Marshal.ReadInt32(source, ((y * sourceData.Width) + x) * 4);
                        int maskValue;
                        if (!usesPattern)
                        {
                            // Without a pattern, the mask is the constant 0xFF000000.
                            maskValue = -16777216;
                        }
                        else if (!isSolidBrush)
                        {
                            maskValue = pixels[(y * sourceData.Width) + x];
                        }
                        else
                        {
                            // A solid brush gives the same mask, its color, for every pixel;
                            // original was taken before the loop and does not change.
                            pixel = ((SolidBrush)brush).Color;
                            maskValue = pixel.ToArgb();
                        }

                        var mask = (uint)maskValue;
                        var currentPixel = (uint)Marshal.ReadInt32(dest, xy * 4);
                        var currentAlpha = (byte)(currentPixel >> 24);

                        // a semitransparent pixel is blended with the background color first
                        if (currentAlpha > 0 && currentAlpha < 255)
                        {
                            currentPixel = DrawingHelpers.BlendColor(currentPixel, original, currentAlpha);
                        }

                        // rU4.d receives source, target pixel, mask and operation code, and its
                        // result overwrites the target pixel.
                        var res = rU4.d(result, currentPixel, mask, rawOperation);
                        Marshal.WriteInt32(dest, xy * 4, (int)res);
                    }
                }
            }

            // Both locks are released only after the loop. The temporary buffer is disposed here,
            // and the target bitmap stays with the state.
            state.jsk().UnlockBits(backGround);
            temporaryBitmap.UnlockBits(sourceData);
            temporaryBitmap.Dispose();
        }
    }

    /// <summary>
    /// Transforms a point given by its coordinates with the matrix elements.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="elements">The matrix elements.</param>
    /// <returns>The transformed coordinates.</returns>
    protected internal static float[] TransformPointArray(float x, float y, float[] elements)
    {
        // For example, elements {2, 0, 0, 3, 5, 7} map (1, 1) to (7, 10): x is 2 * 1 + 0 * 1 + 5,
        // and y is 0 * 1 + 3 * 1 + 7.
        float transformedX = elements[0] * x + elements[1] * y + elements[4];
        float transformedY = elements[2] * x + elements[3] * y + elements[5];
        return new float[] { transformedX, transformedY };
    }

    /// <summary>
    /// Transforms a point with the matrix.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="matrix">The matrix.</param>
    /// <returns>The transformed point.</returns>
    protected internal static PointF TransformPointF(PointF point, Matrix matrix)
    {
        // Uses the same formula as TransformPointArray on the matrix's Elements.
        float[] elements = matrix.Elements;
        float transformedX = elements[0] * point.X + elements[1] * point.Y + elements[4];
        float transformedY = elements[2] * point.X + elements[3] * point.Y + elements[5];
        return new PointF(transformedX, transformedY);
    }
}
