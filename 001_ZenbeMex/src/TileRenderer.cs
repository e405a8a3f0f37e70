/*
 * Draws contours through SharedResourceState's Begin/Normal/Vertex/End calls. Filled contours
 * become triangle fans, optionally textured from non-solid fills, and outlines become line loops
 * or strips. The first textured fill creates one texture, stored in textureId, and every later
 * draw reuses it until EndRender deletes it; a later fill of another kind does not replace it.
 * Texture coordinates are the vertex position divided by the renderer's width and height, times
 * scaleX and scaleY. Solid fills pass their colour to the visitor, and every other fill passes
 * white.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TileRenderer
{
    private readonly float width;
    private readonly float height;
    private readonly ColorMode4 colorMode;
    private readonly INodeVisitor3 visitor;
    /// <summary>
    /// Zero means no texture has been created yet. The value gates texture creation, texture
    /// coordinates and deletion.
    /// </summary>
    private int textureId;
    /// <summary>
    /// Both scales stay at 1 unless a non-clamped bitmap is uploaded, which sets them in
    /// UploadBitmap.
    /// </summary>
    private float scaleX = 1f;
    private float scaleY = 1f;
    internal TileRenderer(float width, float height, ColorMode4 colorMode, INodeVisitor3 visitor)
    {
        this.width = width;
        this.height = height;
        this.colorMode = colorMode;
        this.visitor = visitor;
    }
    internal void DrawBatch(FillSource2 fill, Brush2 normal, Contour contour, float depth)
    {
        DrawBatchWithOffsets(fill, normal, contour, depth, null, null);
    }
    internal void DrawBatchWithOffsets(FillSource2 fill, Brush2 normal, Contour contour, float depth, Brush2 start, Brush2 end)
    {
        DrawCore(fill, normal, contour, depth, start, end, false);
    }
    /// <summary>
    /// Passes depth 0 and the reversed corner order, which swaps the roles of vertices 1 and 3 in
    /// ApplyVertexNormal.
    /// </summary>
    internal void DrawBatchWithColors(FillSource2 fill, Brush2 normal, Contour contour, Brush2 start, Brush2 end)
    {
        DrawCore(fill, normal, contour, 0f, start, end, true);
    }
    /// <summary>
    /// Static, so it neither uses nor creates this renderer's texture. A null writer or an empty
    /// contour returns before any state call.
    /// </summary>
    internal static void DrawGeometry(NodeWriter2 writer, Brush2 normal, Contour contour, float depth)
    {
        if (writer == null || contour.GetCount() == 0)
        {
            return;
        }
        // The width is the writer's line width divided by 4350, so 8700 gives 2.
        SharedResourceState.LineWidth((float)writer.GetLineWidth() /
            (float)4350);
        // The colour is set only for solid fills; for other fills this method makes no colour
        // call.
        if (writer.GetFill() != null && writer.GetFill().GetKind() ==
            ShapeKind2.Solid)
        {
            SharedResourceState.Color(ColorMath.ToNormalizedArray(((SolidFill)writer.GetFill()).GetColor()));
        }
        SharedResourceState.PolygonMode(GlCapability.FrontAndBack, GlState.Fill);
        // A closed contour is drawn as a loop back to its first point, and an open one as a strip.
        SharedResourceState.Begin((contour.IsClosed()) ? GlMode.LineLoop : GlMode.LineStrip);
        SharedResourceState.Normal((float)normal.GetX(), (float)normal.GetY(), (float)normal.GetZ());
        for (int i = 0; i < contour.GetCount(); i++)
        {
            ChangeSet point = contour[i];
            // Depth is added to every point's Z, lifting the whole outline by the same amount.
            SharedResourceState.Vertex((float)point.GetX(), (float)point.GetY(),
            (float)point.GetZ() + depth);
        }
        SharedResourceState.End();
    }
    internal void EndRender()
    {
        // The texture is deleted only if one was created, but 2D texturing is disabled in every
        // case.
        if (textureId != 0)
        {
            SharedResourceState.DeleteTexture(textureId);
        }
        SharedResourceState.Disable(GlTarget.Texture2D);
    }
    private void DrawCore(FillSource2 fill, Brush2 normal, Contour contour, float depth, Brush2 start, Brush2 end, bool reversed)
    {
        // Returning here, before PrepareFill, means a null fill or an empty contour never creates
        // a texture.
        if (fill == null || contour.GetCount() == 0)
        {
            return;
        }
        ColorValue2 color = PrepareFill(fill);
        visitor.Visit(color);
        SharedResourceState.PolygonMode(GlCapability.FrontAndBack, GlState.Fill);
        SharedResourceState.Begin(GlMode.TriangleFan);
        // One normal covers the whole fan only when neither start nor end is given. When both are
        // given, ApplyVertexNormal sets per-vertex normals. When only one is given, no normal call
        // is made.
        if (start == null && end == null)
        {
            SharedResourceState.Normal((float)normal.GetX(), (float)normal.GetY(), (float)normal.GetZ());
        }
        EmitVertices(contour, start, end, normal, depth, reversed);
        SharedResourceState.End();
    }
    private void EmitVertices(Contour contour, Brush2 start, Brush2 end, Brush2 normal, float depth, bool reversed)
    {
        for (int i = 0; i < contour.GetCount(); i++)
        {
            ChangeSet point = contour[i];
            ApplyVertexNormal(start, end, normal, i, reversed);
            // A point at (50, 25) with width 100, height 50 and scales of 1 gets texture
            // coordinates (0.5, 0.5).
            if (textureId != 0)
            {
                SharedResourceState.TexCoord((float)(point.GetX() / width) * scaleX,
                (float)(point.GetY() / height) * scaleY);
            }
            SharedResourceState.Vertex((float)point.GetX(), (float)point.GetY(),
            (float)point.GetZ() + depth);
        }
    }
    /// <summary>
    /// Only the first four vertices can change the normal. Vertex 0 always gets the normalized
    /// start minus normal, and vertex 2 always gets the normalized normal minus end. Vertices 1 and
    /// 3 take one of these each, swapped when reversed. Vertices from index 4 on get no call.
    /// </summary>
    private static void ApplyVertexNormal(Brush2 start, Brush2 end, Brush2 normal, int index, bool reversed)
    {
        if (start != null && end != null)
        {
            if (index == 0 || (!reversed && index == 1) || (reversed && index == 3))
            {
                Brush2 vector = start.Subtract(normal);
                vector.Normalize();
                SharedResourceState.Normal((float)vector.GetX(), (float)vector.GetY(), (float)vector.GetZ());
            }
            if (index == 2 || (!reversed && index == 3) ||
                (reversed && index == 1))
            {
                Brush2 vector = normal.Subtract(end);
                vector.Normalize();
                SharedResourceState.Normal((float)vector.GetX(), (float)vector.GetY(), (float)vector.GetZ());
            }
        }
    }
    private ColorValue2 PrepareFill(FillSource2 fill)
    {
        if (fill.GetKind() == ShapeKind2.Bitmap ||
            fill.GetKind() == ShapeKind2.Hatch ||
            fill.GetKind() == ShapeKind2.Gradient ||
            fill.GetKind() == ShapeKind2.Texture ||
            fill.GetKind() == ShapeKind2.Image)
        {
            // Blending is disabled, texturing enabled, and the new texture bound before any
            // CreateTexture runs, so the upload lands in this texture. The filter and wrap
            // parameters are set afterwards, from the value the upload returns.
            if (textureId == 0)
            {
                SharedResourceState.Disable(GlTarget.Blend);
                SharedResourceState.Enable(GlTarget.Texture2D);
                textureId = SharedResourceState.GenTexture();
                SharedResourceState.BindTexture(GlTexTarget.Texture2D, textureId);
                // Each case below overwrites this with the wrap value that UploadBitmap returns.
                int wrap = 10496;
                switch (fill.GetKind())
                {
                    case ShapeKind2.Hatch:
                        wrap = CreateTexture(
                        (HatchBrushData)fill);
                        break;
                    case ShapeKind2.Bitmap:
                        wrap = CreateTexture(
                        (BrushTarget)fill);
                        break;
                    case ShapeKind2.Gradient:
                        wrap = CreateTexture(
                            (GradientSource)fill);
                        break;
                    case ShapeKind2.Texture:
                        wrap = CreateTexture(
                            (TextureBrush2)fill);
                        break;
                    case ShapeKind2.Image:
                        wrap = CreateTexture(
                               (BitmapImage)fill);
                        break;
                }
                SharedResourceState.TexParameter(GlTexTarget.Texture2D, GlTexParam.MinFilter, 9728);
                SharedResourceState.TexParameter(GlTexTarget.Texture2D, GlTexParam.MagFilter, 9728);
                SharedResourceState.TexParameter(GlTexTarget.Texture2D, GlTexParam.WrapS, wrap);
                SharedResourceState.TexParameter(GlTexTarget.Texture2D, GlTexParam.WrapT, wrap);
            }
        }
        if (fill.GetKind() == ShapeKind2.Solid)
        {
            return ((SolidFill)fill).GetColor();
        }
        return ColorValue2.White;
    }
    /// <summary>
    /// Renders the gradient into a 128×128 bitmap. It appends a transform mapping the renderer's
    /// width×height area onto the bitmap to the transform from GetTransform, so the gradient spans
    /// the tile.
    /// </summary>
    private int CreateTexture(GradientSource gradient)
    {
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas(bitmap))
            {
                TransformMatrix transform = TransformMatrix.FromRectangles(new
                RectangleF(0f, 0f, width, height), new
                RectangleF(0f, 0f, 128f, 128f));
                gradient.GetTransform().Multiply(transform, MatrixOrder.Append);
                canvas.FillRectangle(gradient, new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }
            return UploadBitmap(bitmap, WrapMode.Clamp);
        }
    }
    private int CreateTexture(TextureBrush2 texture)
    {
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas(bitmap))
            {
                TransformMatrix transform = TransformMatrix.FromRectangles(new
                RectangleF(0f, 0f, width, height), new
                RectangleF(0f, 0f, 128f, 128f));
                texture.GetTransform().Multiply(transform, MatrixOrder.Append);
                canvas.FillRectangle(texture, new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }
            return UploadBitmap(bitmap, WrapMode.Clamp);
        }
    }
    private int CreateTexture(BitmapImage image)
    {
        // Outside the extended colour mode, the image becomes a clamped tile and goes through the
        // BrushTarget overload instead.
        if (colorMode != ColorMode4.Extended)
        {
            BrushTarget target = BitmapFactory.CreateTileFromFill(image, null);
            target.SetWrapMode(WrapMode.Clamp);
            return CreateTexture(target);
        }
        TransformMatrix original = image.GetTransform();
        // Maps the content's measured bounds onto x and y from −30 to 155. On a 128-pixel bitmap
        // this lets the content overhang 30 pixels on the left and top and 27 on the right and
        // bottom.
        TransformMatrix transform = TransformMatrix.FromRectangles(BoundsMeasurer.Measure(image.GetContent()), new RectangleF(-30f, -30f, 185f, 185f));
        transform.Multiply(original, MatrixOrder.Prepend);
        image.SetTransform(transform);
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas(bitmap))
            {
                canvas.FillRectangle(image, new Rectangle(0, 0, bitmap.GetWidth(),
                    bitmap.GetHeight()));
            }
            // The image's own transform is restored before the upload, so the temporary mapping
            // affects only this drawing.
            image.SetTransform(original);
            return UploadBitmap(bitmap, WrapMode.Clamp);
        }
    }
    /// <summary>
    /// The bitmap is built straight from the target at its own size and keeps the target's wrap
    /// mode, which decides the scale handling in UploadBitmap.
    /// </summary>
    private int CreateTexture(BrushTarget target)
    {
        using (Bitmap2 bitmap = new Bitmap2(target))
        {
            return UploadBitmap(bitmap, target.GetWrapMode());
        }
    }
    private int CreateTexture(HatchBrushData hatch)
    {
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas(bitmap))
            {
                // Draws with a new brush carrying the same style and colours as the hatch.
                HatchBrushData copy = new HatchBrushData(hatch.GetStyle(), hatch.GetForeColor(), hatch.GetBackColor());
                canvas.FillRectangle(copy, new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }
            // Hatches tile, so their upload takes the non-clamped path that sets scaleX and
            // scaleY.
            return UploadBitmap(bitmap, WrapMode.Tile);
        }
    }
    private int UploadBitmap(Bitmap2 bitmap, WrapMode wrapMode)
    {
        // Clamped bitmaps return this value and leave the scales untouched.
        int wrap = 10496;
        if (wrapMode != WrapMode.Clamp)
        {
            wrap = 10497;
            double inchesX = UnitConverter.ToInches(width);
            double inchesY = UnitConverter.ToInches(height);
            // Each scale is the renderer's size in pixels at the bitmap's resolution divided by
            // the bitmap's size. For example, 192 pixels over a 128-wide bitmap gives 1.5, so
            // texture coordinates run to 1.5 across the width. The scales come from the bitmap
            // before any resize.
            scaleX = (float)UnitConverter.ToPixels(inchesX, bitmap.GetHorizontalResolution()) / (float)bitmap.GetWidth();
            scaleY = (float)UnitConverter.ToPixels(inchesY, bitmap.GetVerticalResolution()) / (float)bitmap.GetHeight();
        }
        Size size = FitTextureSize(bitmap.GetWidth(), bitmap.GetHeight());
        // A copy resized to the fitted size is uploaded only when the bitmap does not already
        // match that size.
        if (size.Width == bitmap.GetWidth() && size.Height == bitmap.GetHeight())
        {
            UploadPixels(bitmap);
        }
        else
        {
            using (Bitmap2 resized = new Bitmap2(bitmap.GetImage(), size))
            {
                UploadPixels(resized);
            }
        }
        return wrap;
    }
    private static void UploadPixels(Bitmap2 bitmap)
    {
        PixelBuffer pixels = bitmap.LockPixels();
        // Uploads the locked RGBA bytes as mip level 0 with no border; the pixels are unlocked
        // only after the upload.
        SharedResourceState.TexImage2D<byte>(GlTexTarget.Texture2D, 0,
        GlPixelFormat.Rgba, bitmap.GetWidth(), bitmap.GetHeight(), 0,
        GlInternalFormat.Rgba, GlPixelType.UnsignedByte, pixels.GetData());
        pixels.Unlock();
    }
    /// <summary>
    /// Rounds each side up through NextPowerOfTwo, then halves it until it fits the device's
    /// maximum texture size. For example, 512 with a maximum of 256 becomes 256.
    /// </summary>
    private static Size FitTextureSize(int sourceWidth, int sourceHeight)
    {
        int maxSize = SharedResourceState.GetInteger(GlLimit.MaxTextureSize);
        int textureWidth = ArgumentValidator.NextPowerOfTwo(sourceWidth);
        int textureHeight = ArgumentValidator.NextPowerOfTwo(sourceHeight);
        for (; textureWidth > maxSize; textureWidth >>= 1)
        {
        }
        for (; textureHeight > maxSize; textureHeight >>= 1)
        {
        }
        return new Size(textureWidth, textureHeight);
    }
}
