/*
 * Writes shape fill descriptions through a DocumentWriter2. WriteFill picks a writer by the fill's
 * kind. Solid, linear and radial fills are written directly as writer calls. Texture, hatch,
 * path-gradient and radial fills with a positive start scale are turned into image bytes and
 * written through WriteImageData. Each writer pairs every brdo call that takes a name with a later
 * parameterless brdo, so the nesting stays balanced; adding or removing one without its partner
 * unbalances the output.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class DrawingXmlWriter
{
    internal static void WriteFill(DocumentWriter2 writer, lyt context, AnchorResult fill, RectangleF bounds)
    {
        // fill is cast through object to the concrete type that matches the kind dfzd() reports. A
        // kind outside the six cases throws NotSupportedException.
        switch (fill.dfzd())
        {
            case ShapeKind5.Solid:
                WriteSolid(writer, (ShadingEffect)(object)fill);
                break;
            case ShapeKind5.Texture:
                WriteTexture(writer, context, (TextureBrush)(object)fill);
                break;
            case ShapeKind5.Hatch:
                WriteHatch(writer, context, (HatchBrush)(object)fill);
                break;
            case ShapeKind5.LinearGradient:
                WriteLinearGradient(writer, (FramedShape)(object)fill);
                break;
            case ShapeKind5.PathGradient:
                // Path gradients have no direct form here. BrushFactory.aeoa turns them into a
                // TextureBrush using context.csjm(), and the texture path writes that brush.
                WriteTexture(writer, context, BrushFactory.aeoa((GradientBrush)(object)fill, context.csjm()));
                break;
            case ShapeKind5.RadialGradient:
                WriteRadialGradient(writer, context, (GradientFill)(object)fill, bounds);
                break;
            default:
                throw new System.NotSupportedException(jqq.cgza(1247208579));
        }
    }

    private static void WriteRadialGradient(DocumentWriter2 writer, lyt context, GradientFill fill, RectangleF bounds)
    {
        // A positive start scale sends the fill through qfv.BuildTextOutline and out as a texture.
        // Only fills whose start scale is zero or less are written as a radial gradient.
        if (fill.GetStartScale().dhgz() > 0f)
        {
            GradientBrush value = qfv.BuildTextOutline(fill, bounds);
            WriteTexture(writer, context, BrushFactory.aeoa(value, context.csjm()));
            return;
        }

        fill = fill.Transform(bounds);
        writer.brdo(jqq.cgza(1247208557));
        writer.brdp(jqq.cgza(1247208523), jqq.cgza(1247208505));
        PointF start = fill.GetStartOffset().bxfa();
        PointF end = fill.GetEndOffset().bxfa();
        float width = fill.GetEndScale().dhgz();
        // maxCoordinate starts at 0, so negative coordinates never raise it. Only a value above
        // 1000 among start, end and width triggers the rescale below.
        float maxCoordinate = 0f;
        if (start.X > maxCoordinate)
        {
            maxCoordinate = start.X;
        }

        if (start.Y > maxCoordinate)
        {
            maxCoordinate = start.Y;
        }

        if (end.X > maxCoordinate)
        {
            maxCoordinate = end.X;
        }

        if (end.Y > maxCoordinate)
        {
            maxCoordinate = end.Y;
        }

        if (width > maxCoordinate)
        {
            maxCoordinate = width;
        }

        AffineMatrix matrix = fill.ecdp();
        // Large values are shrunk to at most 1000, and the matrix gets the inverse scale prepended
        // so the drawn size is kept. A maximum of 4000 gives scale 0.25: start (4000, 200) becomes
        // (1000, 50), width 800 becomes 200, and a scale of 4 is prepended. The scale goes onto
        // the result of Clone(), or onto a new AffineMatrix when ecdp() returned null.
        if (maxCoordinate > 1000f)
        {
            float scale = 1000f / maxCoordinate;
            AffineMatrix scaling = new AffineMatrix(scale, 0f, 0f, scale, 0f, 0f);
            matrix = ((matrix != null) ? matrix.Clone() : new AffineMatrix());
            matrix.Scale(1f / scale, MatrixOrder.Prepend);
            start = scaling.TransformPoint(start);
            end = scaling.TransformPoint(end);
            width *= scaling.GetM11();
        }

        if (!AffineMatrix.IsNullOrIdentity(matrix))
        {
            writer.ckxf(jqq.cgza(1247208490), matrix);
        }

        writer.ckxf(jqq.cgza(1247208474), start);
        writer.ckxf(jqq.cgza(1247208469), end);
        // The single width value is written under two different names.
        writer.ckxf(jqq.cgza(1247206392), width);
        writer.ckxf(jqq.cgza(1247206378), width);
        writer.brdp(jqq.cgza(1247206372), GetSpreadMethod(fill));
        writer.brdo(jqq.cgza(1247206345));
        foreach (GradientStop2 item in fill.etyw())
        {
            WriteGradientStop(writer, item.bobv(), item.bobw());
        }

        // These two calls close the named brdo calls that opened the gradient and its stop list.
        writer.brdo();
        writer.brdo();
    }

    /// <summary>
    /// Tile maps to one spread value, any of the three flip modes maps to a second, and every other
    /// wrap mode maps to a third.
    /// </summary>
    private static string GetSpreadMethod(GradientFill fill)
    {
        switch (fill.ecdq())
        {
            case WrapMode.Tile:
                return jqq.cgza(1247206305);
            case WrapMode.TileFlipX:
            case WrapMode.TileFlipY:
            case WrapMode.TileFlipXY:
                return jqq.cgza(1247206300);
            default:
                return jqq.cgza(1247206286);
        }
    }

    internal static void WriteImageData(DocumentWriter2 writer, lyt context, byte[] imageBytes, CropMargins crop, RectangleF rect, WrapMode wrapMode, AffineMatrix transform)
    {
        // bdsx turns the bytes and crop into an image. Its adzb() value and the size from its
        // adzc() data are written before the placement rectangle, the optional transform and the
        // wrap mode.
        anr image = context.bdsx(imageBytes, crop);
        writer.brdo(jqq.cgza(1247206276));
        writer.brdp(jqq.cgza(1247206251), image.adzb());
        ImageData3 imageData = image.adzc();
        RectangleF rectangleF = new RectangleF(0f, 0f, (float)koy.ckax(imageData.evvj()), (float)koy.ckax(imageData.evvk()));
        writer.ckxf(jqq.cgza(1247206233), rectangleF);
        // A non-zero crop widens rect through ExpandRectF before it is written.
        if (!CropMargins.IsNullOrZero(crop))
        {
            rect = crop.ExpandRectF(rect);
        }

        // A zero or negative width or height falls back to the image's evvj()/evvk() values. This
        // is how the RectangleF.Empty passed by WriteHatch gets its size from the image.
        RectangleF value = new RectangleF(rect.X, rect.Y, (rect.Width > 0f) ? rect.Width : (float)imageData.evvj(), (rect.Height > 0f) ? rect.Height : (float)imageData.evvk());
        writer.ckxf(jqq.cgza(1247206219), value);
        writer.brdp(jqq.cgza(1247206212), jqq.cgza(1247208505));
        writer.brdp(jqq.cgza(1247206185), jqq.cgza(1247208505));
        if (transform != null)
        {
            writer.ckxf(jqq.cgza(1247208490), transform);
        }

        writer.brdp(jqq.cgza(1247206173), koy.ckax(wrapMode));
        writer.brdo();
    }

    private static void WriteSolid(DocumentWriter2 writer, ShadingEffect fill)
    {
        writer.brdo(jqq.cgza(1247206158));
        writer.ckxf(jqq.cgza(1247206128), fill.cezw());
        writer.brdo();
    }

    private static void WriteLinearGradient(DocumentWriter2 writer, FramedShape fill)
    {
        // Both gradient points use the bounds' top edge, from left to right, so before the matrix
        // the gradient line is horizontal. The spread value written is the same one
        // GetSpreadMethod returns for Tile.
        writer.brdo(jqq.cgza(1247206124));
        writer.brdp(jqq.cgza(1247208523), jqq.cgza(1247208505));
        writer.ckxf(jqq.cgza(1247206090), fill.GetBounds().X, fill.GetBounds().Y);
        writer.ckxf(jqq.cgza(1247206073), fill.GetBounds().Right, fill.GetBounds().Top);
        writer.brdp(jqq.cgza(1247206372), jqq.cgza(1247206305));
        if (fill.ecdp() != null)
        {
            writer.ckxf(jqq.cgza(1247208490), fill.ecdp());
        }

        writer.brdo(jqq.cgza(1247206058));
        // When there is no stop list, the fill color and the border color become the two end
        // stops, at positions 0 and 1.
        if (fill.etyw() == null)
        {
            WriteGradientStop(writer, fill.GetFill(), 0f);
            WriteGradientStop(writer, fill.GetBorder(), 1f);
        }
        else
        {
            foreach (GradientStop2 item in fill.etyw())
            {
                WriteGradientStop(writer, item.bobv(), item.bobw());
            }
        }

        writer.brdo();
        writer.brdo();
    }

    private static void WriteGradientStop(DocumentWriter2 writer, ColorValue color, float position)
    {
        writer.brdo(jqq.cgza(1247206018));
        writer.ckxf(jqq.cgza(1247206128), color);
        writer.ckxf(jqq.cgza(1247206007), position);
        writer.brdo();
    }

    private static void WriteHatch(DocumentWriter2 writer, lyt context, HatchBrush brush)
    {
        // slr.dzja renders the hatch to image bytes. These are tiled with no crop and no
        // transform, and the empty rectangle lets the size come from the image.
        byte[] buffer = slr.dzja(brush);
        WriteImageData(writer, context, buffer, null, RectangleF.Empty, WrapMode.Tile, null);
    }

    private static void WriteTexture(DocumentWriter2 writer, lyt context, TextureBrush brush)
    {
        byte[] buffer = null;
        try
        {
            // The Bitmap2 is disposed whether or not csji().edlj succeeds in encoding it.
            Bitmap2 bitmap = new Bitmap2(brush);
            try
            {
                buffer = context.csji().edlj(bitmap);
            }
            finally
            {
                ((System.IDisposable)bitmap).Dispose();
            }
        }
        catch (System.Exception)
        {
            // Any failure while drawing or encoding is logged as a warning and replaced by the
            // bytes from ByteTransform.abon(), so a fill is still written.
            context.csje(LogLevel.Warning, jqq.cgza(1247084945));
            buffer = ByteTransform.abon();
        }

        // The rectangle takes its size from evve()/evvf() read back from the final bytes. The
        // brush's matrix is passed through Clone().
        ImageData3 imageData = ByteTransform.abon(buffer);
        RectangleF rectangleF = new RectangleF(0f, 0f, (float)imageData.evve(), (float)imageData.evvf());
        WriteImageData(writer, context, buffer, null, rectangleF, brush.ecdq(), brush.ecdp().Clone());
    }
}
