/*
 * Writes fill brushes as elements through an attribute writer, alongside a few small helper types.
 * DrawShape dispatches on the brush kind: solid colours and unrotated linear gradients are written
 * directly, while hatches, textures, rotated linear gradients and path gradients all become image
 * brushes through DrawImageBrush. A gradient that is not written directly is rasterized into a PNG
 * texture. The transform taken off its brush is stored on that texture, so the transform is
 * written as an attribute and is not baked into the pixels. The ExportContext is passed down so
 * each image is registered through LoadCompiled, and the brush element references the label that
 * call returns.
 */
using System;
using System.IO;

internal sealed class LoadOptionsFactory
{
    /// <summary>
    /// The options argument is not read; every call returns a new, default-constructed LoadContext.
    /// </summary>
    public static LoadContext CreateContext(ZenviNor.LoadOptions loadOptions)
    {
        return new LoadContext();
    }
}

internal sealed class DefaultNodeWrapper : ArrayValue
{
    /// <summary>
    /// Returns this same instance, so the "copy" and the original are one object.
    /// </summary>
    internal override TypedValue Copy() => this;
}

internal sealed class EmptyStyleApplier : NamedReference
{
    /// <summary>
    /// Pushes a new SentinelValue onto the reader, or does nothing when the reader is null.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        var byte_fill = reader;

        if (byte_fill is null) { return; }
        var byte_fillb = reader;

        byte_fillb.PushItem(new SentinelValue());
    }
}

internal static class BrushRenderer
{
    /// <summary>
    /// Each handled kind writes one brush element and returns, and any other kind throws
    /// NotSupportedException. The casts assume that GetKind agrees with the runtime type; if it
    /// does not, an InvalidCastException is thrown.
    /// </summary>
    internal static void DrawShape(AttributeWriter2 writer, ExportContext context, Brush3 brush)
    {
        switch (brush.GetKind())
        {
            case BrushType3.Solid:
                WriteSolidBrush(writer, (SolidFill)brush);
                return;
            case BrushType3.Texture:
                WriteTextureBrush(writer, context, (TextureData)brush);
                return;
            case BrushType3.Hatch:
                WriteHatchBrush(writer, context, (HatchEntityAdapter)brush);
                return;
            case BrushType3.LinearGradient:
                WriteLinearGradientBrush(writer, context, (LinearGradientFill)brush);
                return;
            case BrushType3.PathGradient:
                WriteTextureBrush(writer, context, RenderToTexture((PathGradientFill)brush));
                return;
        }

        throw new NotSupportedException(ResourceStrings2.GetString(-922779687));
    }

    /// <summary>
    /// Registers the image with the context and writes one image-brush element. The element's
    /// viewbox is the image's scaled size passed through ToScreenDpi, and its viewport is the
    /// target area, which non-zero margins rescale first.
    /// </summary>
    internal static void DrawImageBrush(AttributeWriter2 writer, ExportContext context, byte[] imageData, Margins4 margins, FloatRect viewport, WrapMode2 wrapMode, Transform2 transform)
    {
        NamedPayload payload = context.LoadCompiled(imageData, margins);
        writer.WriteStartElement(ResourceStrings2.GetString(-922777098));
        writer.WriteAttribute(ResourceStrings2.GetString(-922777147), payload.GetLabel());
        RasterBounds bounds = payload.GetOwner();
        FloatRect viewbox = new FloatRect(0f, 0f, (float)EnumNames.ToScreenDpi(bounds.GetScaledWidth()), (float)EnumNames.ToScreenDpi(bounds.GetScaledHeight()));
        writer.WriteAttribute(ResourceStrings2.GetString(-923394654), viewbox);
        if (!Margins4.IsNullOrZero(margins))
        {
            viewport = margins.ScaleRectangle(viewport);
        }

        // A viewport width or height that is not positive falls back to the image's scaled size,
        // e.g. width 0 over an image of scaled width 64 gives a target width of 64; X and Y are
        // kept as given.
        FloatRect target = new FloatRect(
            viewport.GetX(),
            viewport.GetY(),
            viewport.GetWidth() > 0f ? viewport.GetWidth() : (float)bounds.GetScaledWidth(),
            viewport.GetHeight() > 0f ? viewport.GetHeight() : (float)bounds.GetScaledHeight());
        writer.WriteAttribute(ResourceStrings2.GetString(-923394636), target);
        writer.WriteAttribute(ResourceStrings2.GetString(-922777133), ResourceStrings2.GetString(-922777184));
        writer.WriteAttribute(ResourceStrings2.GetString(-922777167), ResourceStrings2.GetString(-922777184));
        if (transform != null)
        {
            writer.WriteAttribute(ResourceStrings2.GetString(-923394618), transform);
        }

        writer.WriteAttribute(ResourceStrings2.GetString(-923394571), EnumNames.GetWrapModeName(wrapMode));
        writer.WriteEndElement();
    }

    private static void WriteSolidBrush(AttributeWriter2 writer, SolidFill fill)
    {
        writer.WriteStartElement(ResourceStrings2.GetString(-922777203));
        writer.WriteAttribute(ResourceStrings2.GetString(-923395569), fill.GetShape());
        writer.WriteEndElement();
    }

    private static void WriteLinearGradientBrush(AttributeWriter2 writer, ExportContext context, LinearGradientFill fill)
    {
        // Any non-zero angle, however small, sends the gradient through rasterization, since the
        // direct element written below carries no angle attribute.
        if (!fill.GetAngle().Equals(0d))
        {
            TextureData texture = RenderToTexture(fill);
            WriteTextureBrush(writer, context, texture);
            return;
        }

        writer.WriteStartElement(ResourceStrings2.GetString(-922777241));
        writer.WriteAttribute(ResourceStrings2.GetString(-922777219), ResourceStrings2.GetString(-922777184));
        Offset2D start = fill.GetStartPoint();
        Offset2D end = fill.GetEndPoint();
        // Explicit start and end points are used only when both are non-zero; otherwise the
        // gradient runs along the top edge of the bounds, from the top-left corner to the right
        // edge at the same Y.
        if (!start.IsZero() && !end.IsZero())
        {
            writer.WriteAttribute(ResourceStrings2.GetString(-923394867), start.GetX(), start.GetY());
            writer.WriteAttribute(ResourceStrings2.GetString(-922799612), end.GetX(), end.GetY());
        }
        else
        {
            FloatRect bounds = fill.GetBounds();
            writer.WriteAttribute(ResourceStrings2.GetString(-923394867), bounds.GetX(), bounds.GetY());
            writer.WriteAttribute(ResourceStrings2.GetString(-922799612), bounds.GetRight(), bounds.GetTop());
        }

        // TileFlipX selects one spread value, and every other wrap mode gets the other.
        if (fill.GetOwner() == WrapMode2.TileFlipX)
        {
            writer.WriteAttribute(ResourceStrings2.GetString(-922777269), ResourceStrings2.GetString(-922777256));
        }
        else
        {
            writer.WriteAttribute(ResourceStrings2.GetString(-922777269), ResourceStrings2.GetString(-922777302));
        }

        if (fill.GetTransform() != null)
        {
            writer.WriteAttribute(ResourceStrings2.GetString(-923394618), fill.GetTransform());
        }

        writer.WriteStartElement(ResourceStrings2.GetString(-922777283));
        // Without segments the gradient gets two stops: the start colour at offset 0 and the end
        // colour at offset 1. With segments, each one supplies a colour and an offset, written in
        // order.
        if (fill.GetSegments() == null)
        {
            WriteGradientStop(writer, fill.GetStartColor(), 0f);
            WriteGradientStop(writer, fill.GetEndColor(), 1f);
        }
        else
        {
            foreach (UnitScaleInfo stop in fill.GetSegments())
            {
                WriteGradientStop(writer, stop.GetUnits(), stop.GetScale());
            }
        }

        // The first end closes the stops collection opened above and the second closes the
        // gradient element; dropping or reordering either would mis-nest the output.
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    private static void WriteGradientStop(AttributeWriter2 writer, ArgbColor3 color, float offset)
    {
        writer.WriteStartElement(ResourceStrings2.GetString(-922776859));
        writer.WriteAttribute(ResourceStrings2.GetString(-923395569), color);
        writer.WriteAttribute(ResourceStrings2.GetString(-922776846), offset);
        writer.WriteEndElement();
    }

    private static void WriteHatchBrush(AttributeWriter2 writer, ExportContext context, HatchEntityAdapter hatch)
    {
        // A hatch becomes cached image bytes drawn tiled, with no margins or transform and
        // FloatRect.Empty as the viewport.
        byte[] bytes = ResourceCache3.GetCachedBytes(hatch);
        DrawImageBrush(writer, context, bytes, null, FloatRect.Empty, WrapMode2.Tile, null);
    }

    private static void WriteTextureBrush(AttributeWriter2 writer, ExportContext context, TextureData texture)
    {
        // The texture is encoded to bytes and measured so that the viewport matches its pixel
        // size; its wrap mode and the result of cloning its transform go to DrawImageBrush.
        using (ImageBuffer buffer = new ImageBuffer(texture))
        {
            byte[] void_image = ImageDataHelper.SaveToBytes(buffer);
            RasterBounds info = ImageFormatDetector.ReadImageInfo(void_image);
            FloatRect viewport = new FloatRect(0f, 0f, (float)info.GetWidth(), (float)info.GetHeight());
            DrawImageBrush(writer, context, void_image, null, viewport, texture.GetOwner(), texture.GetTransform().Clone());
        }
    }

    private static TextureData RenderToTexture(PathGradientFill fill)
    {
        PathBuilderVisitor builder = new PathBuilderVisitor();
        FloatRect bounds = builder.Build(fill.GetPathData());
        // Casting to int truncates the path bounds, e.g. bounds of 12.7 by 8.2 give a 12 by 8
        // pixel image.
        using (ImageBuffer buffer = new ImageBuffer((int)bounds.GetWidth(), (int)bounds.GetHeight()))
        using (PathGradientBrush brush = (PathGradientBrush)BrushConverter2.CreateBrush(fill))
        {
            // The brush matrix is converted into a Transform2 and kept for the texture, and a new
            // AffineMatrix8 is set on the brush in its place before painting.
            Transform2 transform = TransformHexConverter.ToTransform(brush.GetPath());
            brush.SetPath(new AffineMatrix8());
            using (CanvasScope scope = new CanvasScope(buffer))
            {
                scope.GetCanvas().FillRectangle(brush, 0f, 0f, (float)buffer.GetWidth(), (float)buffer.GetHeight());
            }

            byte[] bytes;
            using (MemoryStream stream = new MemoryStream())
            {
                buffer.Save(stream, ImageFormat.Png);
                bytes = stream.ToArray();
            }

            TextureData texture = new TextureData(bytes);
            texture.SetTransform(transform);
            return texture;
        }
    }

    private static TextureData RenderToTexture(LinearGradientFill fill)
    {
        FloatRect originalBounds = fill.GetBounds();
        Transform2 originalTransform = fill.GetTransform();
        // The bounds snap outward to whole pixels: X and Y are floored and width and height are
        // ceiled, e.g. (2.5, 3.2, 10.1, 4.0) becomes (2, 3, 11, 4).
        FloatRect bounds = new FloatRect(
            (float)Math.Floor((double)originalBounds.GetX()),
            (float)Math.Floor((double)originalBounds.GetY()),
            (float)Math.Ceiling((double)originalBounds.GetWidth()),
            (float)Math.Ceiling((double)originalBounds.GetHeight()));
        float scaleX = 1f;
        float scaleY = 1f;
        using (ShapePath shape = (ShapePath)BrushConverter2.CreateBrush(fill))
        {
            // Measures the top edge before and after the brush transform. If the transform
            // lengthens it, the bitmap is widened to that length and scaleX records the factor
            // that maps it back, e.g. width 10 stretched to 14.1 gives width 15 and scaleX 10/15 ≈
            // 0.667.
            Offset2D[] points = new Offset2D[] { new Offset2D(bounds.GetLeft(), bounds.GetTop()), new Offset2D(bounds.GetRight(), bounds.GetTop()) };
            double before = Distance(points[0], points[1]);
            shape.Transform().TransformPoints(points);
            double after = Distance(points[0], points[1]);
            if (before < after)
            {
                bounds = new FloatRect(
                    (float)Math.Floor((double)originalBounds.GetX()),
                    (float)Math.Floor((double)originalBounds.GetY()),
                    (float)Math.Ceiling(after),
                    (float)Math.Ceiling((double)originalBounds.GetHeight()));
                scaleX = originalBounds.GetWidth() / bounds.GetWidth();
            }
        }

        // The fill's bounds change only for the duration of rendering, so the brush built below
        // covers the widened bitmap; the bounds and the transform are both put back before
        // returning.
        fill.SetBounds(bounds);
        using (ImageBuffer buffer = new ImageBuffer((int)bounds.GetWidth(), (int)bounds.GetHeight()))
        using (CanvasScope scope = new CanvasScope(buffer))
        using (ShapePath shape = (ShapePath)BrushConverter2.CreateBrush(fill))
        using (MemoryStream stream = new MemoryStream())
        {
            Transform2 transform = TransformHexConverter.ToTransform(shape.Transform());
            shape.SetTransform(new AffineMatrix8());
            scope.GetCanvas().FillRectangle(shape, 0f, 0f, (float)buffer.GetWidth(), (float)buffer.GetHeight());
            buffer.Save(stream, ImageFormat.Png);
            TextureData texture = new TextureData(stream.ToArray());
            // These are appended in order: a move to the snapped origin, a scale by 1/scaleX (1.5
            // in the example above, with Y unscaled because scaleY stays 1), then a shift back by
            // the original origin.
            transform.Translate((double)bounds.GetX(), (double)bounds.GetY(), MatrixOrder.Append);
            transform.Scale((double)(1f / scaleX), (double)(1f / scaleY), MatrixOrder.Append);
            transform.Translate((double)(-originalBounds.GetX()), (double)(-originalBounds.GetY()), MatrixOrder.Append);
            texture.SetTransform(transform);
            fill.SetTransform(originalTransform);
            fill.SetBounds(originalBounds);
            return texture;
        }
    }

    private static double Distance(Offset2D first, Offset2D second)
    {
        double dx = first.GetX() - second.GetX();
        double dy = first.GetY() - second.GetY();
        return Math.Sqrt(dx * dx + dy * dy);
    }
}
