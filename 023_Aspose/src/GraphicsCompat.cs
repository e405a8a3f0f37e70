using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Generic GDI+ method helpers.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "!")]
internal static class GraphicsCompat
{
    /// <summary>
    /// Indicates that win32 operations emulation is enabled.
    /// </summary>
    /// <returns>
    /// True, if emulation is enabled; otherwise - false.
    /// </returns>
    public static bool IsStandardMode()
    {
        // Emulation is keyed only to the reported platform kind; every other platform kind takes
        // the native GDI+ paths below.
        return DefaultValues2.Empty() == PlatformKind.Linux || DefaultValues2.Empty() == PlatformKind.MacOs;
    }

    /// <summary>
    /// Indicates that the fast path is disabled.
    /// </summary>
    /// <returns>
    /// Always false.
    /// </returns>
    public static bool IsFastPathDisabled()
    {
        return false;
    }

    /// <summary>
    /// Indicates that methods support is enabled.
    /// </summary>
    /// <returns>
    /// True, if emulation is enabled; otherwise - false.
    /// </returns>
    public static bool NeedsCompatibility()
    {
        // Both conditions must hold, and the fast-path check always returns false, so every
        // compatibility branch gated on this method is skipped as the code stands.
        return GraphicsCompat.IsStandardMode() && GraphicsCompat.IsFastPathDisabled();
    }

    /// <summary>
    /// Sets graphics clip area as combination of current clip area and region specified.
    /// </summary>
    /// <param name="g">Graphics context.</param>
    /// <param name="region">Region to set as clip.</param>
    public static void ClipToRegion(Graphics g, Region region)
    {
        if (GraphicsCompat.NeedsCompatibility())
        {
            GraphicsCompat.IntersectClipSafe(g, region);
        }
        else
        {
            g.IntersectClip(region);
        }
    }

    /// <summary>
    /// General implementation for DrawImage method.
    /// </summary>
    /// <param name="image">Image to be drawn.</param>
    /// <param name="destPoints">Destination points.</param>
    /// <param name="srcRect">Source rectangle.</param>
    /// <param name="srcUnit">Source units.</param>
    /// <param name="imageAttr">Image attribtes.</param>
    /// <param name="g">Graphics context.</param>
    public static void DrawImageCompat(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr, Graphics g)
    {
        if (GraphicsCompat.IsStandardMode())
        {
            GraphicsCompat.DrawImageScaled(image, destPoints, srcRect, srcUnit, imageAttr, g);
        }
        else
        {
            g.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);
        }
    }

    /// <summary>
    /// Enforce current transformation on clipping region.
    /// </summary>
    /// <param name="g">Graphics context.</param>
    /// <param name="region">Clipping region.</param>
    /// <param name="matr">Matrix to enforce.</param>
    /// <param name="disposeMatrix">Whether the region should be set as clip or not.</param>
    /// <returns>True, if transformation has been applied to region; otherwise - false.</returns>
    public static bool ApplyClipWithMatrix(Graphics g, Region region, Matrix matr, bool disposeMatrix)
    {
        if (GraphicsCompat.NeedsCompatibility())
        {
            GraphicsCompat.EnforceTransform(g, region, matr);
            return true;
        }

        // Transform region.
        Matrix matrix = g.Transform;
        // The clip is assigned with an identity transform in place so the region is stored in
        // device space; the saved transform is restored afterwards and the matrix is applied to
        // drawing only.
        g.ResetTransform();
        if (disposeMatrix)
        {
            g.Clip = region.Clone();
        }

        // Restore before multiplying, otherwise the new matrix would be combined with the identity
        // instead of the caller's transform.
        g.Transform = matrix;
        g.MultiplyTransform(matr);

        // No region transformation.
        return false;
    }

    /// <summary>
    /// Clip region by another region.
    /// </summary>
    /// <param name="b">Base region.</param>
    /// <param name="region">Clip-area.</param>
    /// <returns>Region resulted (cropped) by clip-area.</returns>
    public static Region IntersectRegionSafe(Region b, Region region)
    {
        // Clip
        try
        {
            b.Intersect(region);
        }
        catch (Exception)
        {
            // On failure the clip area replaces the base region outright, so the result may be
            // larger than a true intersection.
            b = region;
        }

        // Done
        return b;
    }

    /// <summary>
    /// Converts GraphicsPath to region with transformation correcting.
    /// </summary>
    /// <param name="gp">Graphics path.</param>
    /// <param name="matrix">Matrix transformation.</param>
    /// <returns>Converted region.</returns>
    public static Region PathToRegion(GraphicsPath gp, Matrix matrix)
    {
        if (GraphicsCompat.NeedsCompatibility())
        {
            return GraphicsCompat.TransformPathToRegion(gp, matrix);
        }

        Region region = new Region(gp);
        region.Transform(matrix);
        return region;
    }

    /// <summary>
    /// Enforce transformations when emulation of Win32 functions is enabled.
    /// </summary>
    /// <param name="g">Target graphics context.</param>
    /// <param name="region">Target region.</param>
    /// <param name="matr">Matrix.</param>
    [SuppressMessage("ReSharper", "TooWideLocsytaFenbleScope", Justification = "!")]
    [SuppressMessage("ReSharper", "RedundantCatchClause", Justification = "!")]
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause", Justification = "!")]
    private static void EnforceTransform(Graphics g, Region region, Matrix matr)
    {
        // Save original transform state
        Matrix original;

        // Enforce matrix
        original = g.Transform;
        g.MultiplyTransform(matr);

        // Correct region
        Matrix matrix;

        // Inverted matrix copy.
        matrix = original;
        // Matrix is a reference type, so this multiplies the matrix returned by the Transform
        // getter rather than the context's own state; the context already received the matrix
        // above.
        matrix.Multiply(matr);
        matrix.Invert();

        // Transform region
        try
        {
            Region region_;

            // Get matrix
            region_ = new Region(region.GetBounds(g));
            region_.Transform(matrix);

            // Done
            g.Clip = region_;
        }
        catch (Exception)
        {
            // Ignore
        }
    }

    /// <summary>
    /// Set clip mask to graphics context.
    /// </summary>
    /// <param name="g">Target graphics context.</param>
    /// <param name="mask">Target mask.</param>
    private static void IntersectClipSafe(Graphics g, Region mask)
    {
        // Apply clipping if it's needed
        if (!mask.IsInfinite(g))
        {
            try
            {
                g.IntersectClip(mask);
            }
            catch (Exception)
            {
                // If intersection throws, the mask replaces the whole current clip instead of
                // narrowing it.
                g.Clip = mask;
            }
        }
    }

    /// <summary>
    /// Converts GraphicsPath to region with transformation correcting.
    /// </summary>
    /// <param name="gp">Graphics path.</param>
    /// <param name="matrix">Matrix transformation.</param>
    /// <returns>Converted region.</returns>
    private static Region TransformPathToRegion(GraphicsPath gp, Matrix matrix)
    {
        // Flatten path for being free of curves
        gp.Flatten();

        // Transform points of path
        PointF[] t = gp.PathPoints;
        matrix.TransformPoints(t);

        // Create transformed path
        return new Region(new GraphicsPath(t, gp.PathTypes));
    }

    /// <summary>
    /// Draws the image, converting point page units to pixels first.
    /// </summary>
    /// <param name="image">Image to be drawn.</param>
    /// <param name="destPoints">Destination points.</param>
    /// <param name="srcRect">Source rectangle.</param>
    /// <param name="srcUnit">Source units.</param>
    /// <param name="imageAttr">Image attribtes.</param>
    /// <param name="g">Graphics context.</param>
    public static void DrawImageScaled(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr, Graphics g)
    {
        GraphicsUnit unit = g.PageUnit;

        if (g.PageUnit == GraphicsUnit.Point)
        {
            // 4/3 converts points to pixels at 96 DPI, e.g. 72 pt becomes 96 px.
            Matrix matrix = new Matrix(4.0f / 3f, 0, 0, 4.0f / 3f, 0, 0);

            matrix.TransformPoints(destPoints);

            g.PageUnit = GraphicsUnit.Pixel;
        }

        // Destination points are mapped through the world transform by hand, so the drawing call
        // works in device pixels rather than page units.
        Matrix world = g.Transform;
        world.TransformPoints(destPoints);
        g.ResetTransform();

        g.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);

        g.Transform = world;

        // Restores the caller's page unit, which is switched to pixels only in point mode.
        g.PageUnit = unit;
    }

    /// <summary>
    /// Ставит <see cref="T:System.Drawing.Bitmap"/> на обой для перекрытия цветов по краям при поворотах.
    /// </summary>
    /// <param name="bmp"><see cref="T:System.Drawing.Bitmap"/> для обработки.</param>
    public static void ClearBitmapWithTexture(Bitmap bmp)
    {
        if (!PathHelper2.IsModeOne)
        {
            return;
        }

        if (!PathHelper2.IsNotModeZero)
        {
            return;
        }

        using (Graphics g = Graphics.FromImage(bmp))
        {
            Rectangle bounds = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // The brush samples the bitmap before the clear, so the fill repaints the same pixels
            // over a transparent background.
            using (TextureBrush brush = new TextureBrush(bmp, bounds))
            {
                g.Clear(Color.FromArgb(0, 0, 0, 0));
                g.FillRectangle(brush, bounds);
            }
        }
    }

    /// <summary>
    /// Создаём на основе <see cref="T:System.Drawing.Image"/> <see cref="T:System.Drawing.TextureBrush"/> с эмулированным <see cref="T:System.Drawing.Drawing2D.WrapMode"/> и размерами <see cref="T:System.Drawing.Rectangle"/>
    /// </summary>
    /// <param name="image"><see cref="T:System.Drawing.TextureBrush"/> для обработки.</param>
    /// <param name="wrapMode"><see cref="T:System.Drawing.Drawing2D.WrapMode"/> для установки.</param>
    /// <param name="bounds"><see cref="T:System.Drawing.Rectangle"/> для установки.</param>
    /// <param name="noWrapMode">Применять ли wrapMode при эмуляции.</param>
    public static TextureBrush CreateTiledBrush(Image image, WrapMode wrapMode, Rectangle bounds, bool noWrapMode)
    {
        if (!GraphicsCompat.NeedsCompatibility())
        {
            return new TextureBrush(image, wrapMode, new Rectangle(0, 0, bounds.Width, bounds.Height));
        }

        // The image is first redrawn into a fresh bitmap, and the final brush is built from that
        // copy.
        Bitmap texture = new Bitmap(image.Width, image.Height);
        try
        {
            using (Graphics screen = Graphics.FromImage(texture))
            {
                Rectangle @internal = new Rectangle(0, 0, image.Width, image.Height);
                using (TextureBrush brush = noWrapMode ? new TextureBrush(image, wrapMode, @internal) : new TextureBrush(image, @internal))
                {
                    screen.FillRectangle(brush, @internal);
                }
            }

            // TextureBrush copies the texture, so the temporary bitmap can be disposed in finally
            // while the returned brush stays usable.
            return new TextureBrush(texture, wrapMode, new Rectangle(0, 0, bounds.Width, bounds.Height));
        }
        finally
        {
            texture.Dispose();
        }
    }

    public static TextureBrush CreateTextureBrush(Image image)
    {
        if (!GraphicsCompat.NeedsCompatibility())
        {
            return new TextureBrush(image);
        }

        Bitmap texture = new Bitmap(image.Width, image.Height);
        try
        {
            using (Graphics g = Graphics.FromImage(texture))
            {
                Rectangle bounds = new Rectangle(0, 0, image.Width, image.Height);
                using (TextureBrush brush = new TextureBrush(image, bounds))
                {
                    g.FillRectangle(brush, bounds);
                }
            }

            return new TextureBrush(texture);
        }
        finally
        {
            texture.Dispose();
        }
    }

    /// <summary>
    /// Устанавливает видимую область с учетом реализованных 
    /// и нереализованных функциональностей WIN32, 
    /// позволяя операцию umion.
    /// </summary>
    /// <param name="g"><see cref="T:System.Drawing.Graphics"/> конекст.</param>
    /// <param name="clip">Отсекатель рисунка <paramref name="g"/>.</param>
    /// <param name="restorePath">Контур-образец.</param>
    /// <param name="mode">Режим объединения.</param>
    public static void SetClipPath(Graphics g, Region clip, GraphicsPath restorePath, CombineMode mode)
    {
        if (GraphicsCompat.NeedsCompatibility() && restorePath != null)
        {
            restorePath = restorePath.Clone() as GraphicsPath;
            restorePath.Flatten();

            // A flattened four-point path is treated as a rectangle and clipped by its bounds; any
            // other shape is clipped by the path itself.
            if (restorePath.PointCount == 4)
            {
                g.SetClip(restorePath.GetBounds(), mode);
            }
            else
            {
                g.SetClip(restorePath, mode);
            }
        }
        else
        {
            g.SetClip(clip, mode);
        }
    }

    /// <summary>
    /// Устанавливает для заданного графического объекта объект Matrix, обозначающий совокупное преобразование при попытках умножения.
    /// </summary>
    /// <param name="g">GDI+ <see cref="T:System.Drawing.Graphics"/>.</param>
    /// <param name="transform">GDI+ преобразование <see cref="T:System.Drawing.Drawing2D.Matrix"/>.</param>
    /// <param name="order">GDI+ <see cref="T:System.Drawing.Drawing2D.MatrixOrder"/>, обозначающий порядок операции умножения.</param>
    public static void MultiplyTransformSafe(Graphics g, Matrix transform, MatrixOrder order)
    {
        if (GraphicsCompat.NeedsCompatibility() && !g.Clip.IsInfinite(g))
        {
            Matrix mtx = g.Transform;
            g.ResetTransform();
            // Here the transform is always prepended and the order argument is ignored.
            mtx.Multiply(transform, MatrixOrder.Prepend);
            g.Transform = mtx;
        }
        else
        {
            g.MultiplyTransform(transform, order);
        }
    }

    /// <summary>
    /// Create image from stream
    /// </summary>
    /// <param name="stream">Stream.</param>
    /// <returns>Image object.</returns>
    public static Image LoadImageFromStream(Stream stream)
    {
        if (GraphicsCompat.NeedsCompatibility())
        {
            // If it's not good image we can try to fix it
            byte[] data = DataUtils.ReadAllBytes(stream);
            // Only data that the classifier reports as a bitmap takes the byte-array route;
            // anything else falls through to the stream below.
            if (Vm.kek(data) == Im.Bitmap && GraphicsCompat.NeedsCompatibility())
            {
                return GraphicsCompat.BitmapFromBytes(data);
            }
        }

        // Get and return image from stream
        return Image.FromStream(stream);
    }

    /// <summary>
    /// Создает из массива обрабатываемый битовый образ.
    /// </summary>
    /// <param name="data">Массив обработанного растрового изображения.</param>
    /// <returns>Готовый битовый образ</returns>
    [SuppressMessage("ReSharper", "RedundantOverflowCheckingContext", Justification = "!")]
    private static Bitmap BitmapFromBytes(byte[] data)
    {
        // Create image from stream and return as bitmal
        Image image = Image.FromStream(new MemoryStream(data));
        return (Bitmap)image;
    }

    /// <summary>
    /// Returns a matrix that shrinks the region until its bounding area is small enough; identity
    /// when no compatibility is needed.
    /// </summary>
    public static Matrix ComputeScaleMatrix(Region target, Graphics g)
    {
        Matrix matrix = new Matrix();

        if (!GraphicsCompat.NeedsCompatibility())
        {
            return matrix;
        }

        Region temp;
        const float scale = 0.5f;

        // GDI+ sometimes may raise error when
        // graphics path is too big. Attempt to
        // safe path.
        temp = target.Clone();
        while (true)
        {
            try
            {
                // Validate size
                RectangleF rect = temp.GetBounds(g);
                // Budget is width times height times 4 bytes under 2048 by 4096; each retry halves
                // both axes, cutting the area to a quarter.
                if ((rect.Width * rect.Height * 4) < (2048 * 4096))
                {
                    // Size is acceptable
                    return matrix;
                }
            }
            catch (Exception)
            {
            }

            // Region too big -- try again
            matrix.Scale(scale, scale);
            temp = target.Clone();
            temp.Transform(matrix);
        }
    }
}
