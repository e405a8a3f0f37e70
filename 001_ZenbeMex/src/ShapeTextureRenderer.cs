/*
 * Renders a shape's fill and outline through immediate-mode GL calls for a shape of fixed width
 * and height. A fill draw first prepares a texture for textured, hatched, framed or gradient
 * fills, creating it once and keeping its id for later draws. It then passes the solid color, or
 * an empty color, to the visitor and emits the vertices as a triangle fan with texture coordinates
 * and normals. Outlines are drawn separately by the static DrawBatch as a line loop or strip.
 * Restore is called after drawing to delete the texture and turn off 2D texturing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeTextureRenderer
{
    // Methods
    internal ShapeTextureRenderer(float width, float height, ShapeBorder border, IVisitor visitor)
    {
        this.width = width;
        this.height = height;
        this.border = border;
        this.visitor = visitor;
    }

    /// <summary>
    /// Draws a fill to OpenGL rendering
    /// </summary>
    /// <param name="fill">Fill to draw to OpenGL rendering</param>
    /// <param name="normal">Normal of the shape</param>
    /// <param name="vertices">Vertices list that should be rendered</param>
    /// <param name="normalOffset">Offset of vertex normal</param>
    internal void Draw(AnchorResult fill, RequestInfo normal, MathNodeType vertices, float normalOffset)
    {
        // With no gradient points, one shape normal is used for the whole fill.
        Draw(fill, normal, vertices, normalOffset, null, null);
    }

    /// <summary>
    /// Draws gradient to OpenGL rendering
    /// </summary>
    /// <param name="fill">Gradient to draw to OpenGL rendering</param>
    /// <param name="normal">Normal of the shape</param>
    /// <param name="vertices">Vertices list that should be rendered</param>
    /// <param name="normalOffset">Offset of vertex normal</param>
    /// <param name="startPoint">Linear gradient start point</param>
    /// <param name="endPoint">Linear gradient end point</param>
    internal void Draw(AnchorResult fill, RequestInfo normal, MathNodeType vertices, float normalOffset, RequestInfo startPoint, RequestInfo endPoint)
    {
        DrawCore(fill, normal, vertices, normalOffset, startPoint, endPoint, false);
    }

    /// <summary>
    /// Draws gradient to OpenGL rendering
    /// </summary>
    /// <param name="fill">Gradient to draw to OpenGL rendering</param>
    /// <param name="normal">Normal of the shape</param>
    /// <param name="vertices">Vertices list that should be rendered</param>
    /// <param name="startPoint">Linear gradient start point</param>
    /// <param name="endPoint">Linear gradient end point</param>
    internal void Draw(AnchorResult fill, RequestInfo normal, MathNodeType vertices, RequestInfo startPoint, RequestInfo endPoint)
    {
        // This overload uses no normal offset and sets reversed, which swaps the start and end
        // normals between vertices 1 and 3.
        DrawCore(fill, normal, vertices, 0, startPoint, endPoint, true);
    }

    /// <summary>
    /// Draws the outline of a shape
    /// </summary>
    /// <param name="stroke">Stroke to render</param>
    /// <param name="normal">Normal of the shape</param>
    /// <param name="vertices">Rendered vertices of the shape</param>
    /// <param name="normalOffset">Offset by what distance normals of vertices should be rendered</param>
    internal static void DrawBatch(StrokeStyle stroke, RequestInfo normal, MathNodeType vertices, float normalOffset)
    {
        if (stroke == null || vertices.GetCount() == 0)
        {
            return;
        }

        // Line width is the stroke width scaled down by a fixed divisor. Only a solid stroke fill
        // sets the color, so other fills draw in whatever color was current.
        GraphicsInterop.SetLineWidth(stroke.GetWidth() / 4350f);
        if (stroke.GetFill() != null && stroke.GetFill().GetKind() == ShapeKind5.Solid)
            GraphicsInterop.SetColorRgbaInt(ColorInterpolator.ToRgba(((ShadingEffect)stroke.GetFill()).GetColor()));
        GraphicsInterop.SetPolygonMode(GlFace.FrontAndBack, GlPolygonMode.Fill);
        // A closed vertex list is drawn as a loop so the last point joins the first; an open list
        // is drawn as a strip.
        GraphicsInterop.Begin(vertices.IsClosed() ? GlPrimitive.LineLoop : GlPrimitive.LineStrip);

        GraphicsInterop.SetNormal((float)normal.GetX(), (float)normal.GetY(), (float)normal.GetZ());
        for (int i = 0; i < vertices.GetCount(); i++)
        {
            Point3D vertex = vertices[i];
            // Every vertex is shifted along Z by normalOffset, as in the fill path.
            GraphicsInterop.AddVertex((float)vertex.GetX(), (float)vertex.GetY(), (float)vertex.GetZ() + normalOffset);
        }
        GraphicsInterop.End();
    }

    /// <summary>
    ///     Releases the texture created for drawing
    /// </summary>
    internal void Restore()
    {
        // A zero id means no texture was created, so there is nothing to delete. Texturing is
        // turned off in either case.
        if (textureId != 0)
        {
            GraphicsInterop.DeleteTexture(textureId);
        }

        GraphicsInterop.Disable(GlCapability.Texture2D);
    }

    private void DrawCore(AnchorResult fill, RequestInfo normal, MathNodeType vertices, float normalOffset, RequestInfo startPoint, RequestInfo endPoint, bool reversed)
    {
        if (fill == null || vertices.GetCount() == 0)
        {
            return;
        }

        // GL does not allow texture creation or binding between Begin and End, so the texture is
        // prepared before Begin.
        ColorValue color = PrepareTexture(fill);
        visitor.Accept(color);

        GraphicsInterop.SetPolygonMode(GlFace.FrontAndBack, GlPolygonMode.Fill);
        GraphicsInterop.Begin(GlPrimitive.TriangleFan);

        // When both gradient points are null, one normal covers the whole fan. When both are
        // given, EmitNormal sets per-vertex normals. When only one is given, no normal is set.
        if (startPoint == null && endPoint == null)
        {
            GraphicsInterop.SetNormal((float)normal.GetX(), (float)normal.GetY(), (float)normal.GetZ());
        }

        EmitVertices(vertices, startPoint, endPoint, normal, normalOffset, reversed);

        GraphicsInterop.End();
    }

    private void EmitVertices(MathNodeType vertices, RequestInfo startPoint, RequestInfo endPoint, RequestInfo normal, float normalOffset, bool reversed)
    {
        for (int i = 0; i < vertices.GetCount(); i++)
        {
            Point3D vertex = vertices[i];

            EmitNormal(startPoint, endPoint, normal, i, reversed);

            // Texture coordinates map the shape's extent to 0..1, scaled by the tile factor. With
            // width 200 and scale 1, a vertex at x 100 gets s = 0.5; a scale of 2 would give 1.0.
            if (textureId != 0)
            {
                GraphicsInterop.SetTexCoord((float)(vertex.GetX() / width) * textureScaleX, (float)(vertex.GetY() / height) * textureScaleY);
            }

            GraphicsInterop.AddVertex((float)vertex.GetX(), (float)vertex.GetY(), (float)vertex.GetZ() + normalOffset);
        }
    }

    private static void EmitNormal(RequestInfo startPoint, RequestInfo endPoint, RequestInfo normal, int index, bool reversed)
    {
        if (startPoint != null && endPoint != null)
        {
            // Without reversal, vertices 0 and 1 take the start direction and 2 and 3 the end
            // direction. With reversal, 0 and 3 take the start and 1 and 2 the end. Vertices past
            // index 3 set no normal and keep the last one set.
            if (index == 0 || (reversed == false && index == 1) || (reversed == true && index == 3))
            {
                // The start direction is startPoint minus the normal, and the end direction is the
                // normal minus endPoint; each is normalized before use.
                RequestInfo startDirection = startPoint.Subtract(normal);
                startDirection.Normalize();
                GraphicsInterop.SetNormal((float)startDirection.GetX(), (float)startDirection.GetY(), (float)startDirection.GetZ());
            }
            if (index == 2 || (reversed == false && index == 3) || (reversed == true && index == 1))
            {
                RequestInfo endDirection = normal.Subtract(endPoint);
                endDirection.Normalize();
                GraphicsInterop.SetNormal((float)endDirection.GetX(), (float)endDirection.GetY(), (float)endDirection.GetZ());
            }
        }
    }

    private ColorValue PrepareTexture(AnchorResult fill)
    {
        // Only these five kinds get a texture, and only when none exists yet. Later fills through
        // the same renderer therefore reuse the first texture, whatever their kind.
        if (fill.GetKind() == ShapeKind5.Texture || fill.GetKind() == ShapeKind5.Hatch ||
            fill.GetKind() == ShapeKind5.Framed || fill.GetKind() == ShapeKind5.GradientFill ||
            fill.GetKind() == ShapeKind5.GradientBrush)
        {
            if (textureId == 0)
            {
                // generate and bind texture
                GraphicsInterop.Disable(GlCapability.Blend);
                GraphicsInterop.Enable(GlCapability.Texture2D);
                textureId = GraphicsInterop.GenerateTexture();
                GraphicsInterop.BindTexture(GlTextureTarget.Texture2D, textureId);

                // set texture tiling
                int tileMode = 10496;

                switch (fill.GetKind())
                {
                    case ShapeKind5.Hatch:
                        tileMode = CreateHatchTexture((HatchBrush)fill);
                        break;
                    case ShapeKind5.Texture:
                        tileMode = CreateBrushTexture((TextureBrush)fill);
                        break;
                    case ShapeKind5.Framed:
                        tileMode = CreateFramedTexture((FramedShape)fill);
                        break;
                    case ShapeKind5.GradientFill:
                        tileMode = CreateGradientFillTexture((GradientFill)fill);
                        break;
                    case ShapeKind5.GradientBrush:
                        tileMode = CreateGradientBrushTexture((GradientBrush)fill);
                        break;
                    default:
                        break;
                }

                GraphicsInterop.SetTextureParameter(GlTextureTarget.Texture2D, GlTextureParameter.MinFilter, 9728); // GL_NEAREST
                GraphicsInterop.SetTextureParameter(GlTextureTarget.Texture2D, GlTextureParameter.MagFilter, 9728); // GL_NEAREST
                GraphicsInterop.SetTextureParameter(GlTextureTarget.Texture2D, GlTextureParameter.WrapS, tileMode);
                GraphicsInterop.SetTextureParameter(GlTextureTarget.Texture2D, GlTextureParameter.WrapT, tileMode);
            }
        }

        // Only a solid fill gives the visitor a real color; every other kind returns
        // ColorValue.Empty.
        if (fill.GetKind() == ShapeKind5.Solid)
        {
            return ((ShadingEffect)fill).GetColor();
        }

        return ColorValue.Empty;
    }

    private int CreateFramedTexture(FramedShape fill)
    {
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsScope graphics = new GraphicsScope(bitmap))
            {
                // The fill's own transform is multiplied in place by a mapping from the shape's
                // rectangle to the 128-pixel bitmap, so the fill object itself changes.
                AffineMatrix matrix = AffineMatrix.CreateRectMapping(new RectangleF(0, 0, width, height), new RectangleF(0, 0, 128, 128));
                fill.GetTransform().Multiply(matrix, MatrixOrder.Append);
                graphics.FillRectangleWithBrush(fill, new RectangleF(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }
            return UploadTexture(bitmap, WrapMode.Clamp);
        }
    }

    private int CreateGradientFillTexture(GradientFill fill)
    {
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsScope graphics = new GraphicsScope(bitmap))
            {
                AffineMatrix matrix = AffineMatrix.CreateRectMapping(new RectangleF(0, 0, width, height), new RectangleF(0, 0, 128, 128));
                fill.GetTransform().Multiply(matrix, MatrixOrder.Append);
                graphics.FillRectangleWithBrush(fill, new RectangleF(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }
            return UploadTexture(bitmap, WrapMode.Clamp);
        }
    }

    private int CreateGradientBrushTexture(GradientBrush fill)
    {
        TextureBrush brush;

        // For any border other than Custom, the gradient becomes a clamped texture brush and is
        // uploaded through CreateBrushTexture.
        if (border != ShapeBorder.Custom)
        {
            brush = BrushFactory.CreateTextureBrush(fill, null);
            brush.SetWrapMode(WrapMode.Clamp);
            return CreateBrushTexture(brush);
        }

        // For a Custom border, the brush bounds are mapped to a fixed rectangle that extends past
        // the 128-pixel bitmap on every side. That mapping is combined with the fill's existing
        // transform and replaces it.
        AffineMatrix matrix = AffineMatrix.CreateRectMapping(BrushBounds.ToRectangle(fill.GetBounds()), new RectangleF(-30, -30, 185, 185));
        matrix.Multiply(fill.GetTransform(), MatrixOrder.Prepend);
        fill.SetTransform(matrix);

        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsScope graphics = new GraphicsScope(bitmap))
            {
                graphics.FillRectangleWithBrush(fill, new RectangleF(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }

            return UploadTexture(bitmap, WrapMode.Clamp);
        }
    }

    private int CreateBrushTexture(TextureBrush brush)
    {
        // The bitmap takes its size from the brush, so it may not be a power of two; UploadTexture
        // resizes it when needed.
        Bitmap2 bitmap = new Bitmap2(brush);
        try
        {
            return UploadTexture(bitmap, brush.GetWrapMode());
        }
        finally
        {
            bitmap.Dispose();
        }
    }

    private int CreateHatchTexture(HatchBrush fill)
    {
        using (Bitmap2 bitmap = new Bitmap2(128, 128))
        {
            using (GraphicsScope graphics = new GraphicsScope(bitmap))
            {
                // Only the style and colors are taken from the fill for the new hatch brush.
                HatchBrush brush = new HatchBrush(fill.GetStyle(), fill.GetForeColor(), fill.GetBackColor());
                graphics.FillRectangleWithBrush(brush, new RectangleF(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
            }

            // Hatches upload with tiling, so UploadTexture also sets the texture scale for them.
            return UploadTexture(bitmap, WrapMode.Tile);
        }
    }

    private int UploadTexture(Bitmap2 bitmap, WrapMode wrapMode)
    {
        // GL_REPEAT = 10497, GL_CLAMP = 10496
        int mode = 10496;

        if (wrapMode != WrapMode.Clamp)
        {
            // Repeating textures get a scale equal to the number of bitmap widths the shape spans
            // at the bitmap's DPI. If the shape's width converts to 96 pixels and the bitmap is
            // 128 wide, the scale is 0.75.
            mode = 10497;

            double widthInInches = UnitConverter4.PointToInch(width);
            double heightInInches = UnitConverter4.PointToInch(height);
            textureScaleX = (float)UnitConverter4.InchToPixel(widthInInches, bitmap.GetHorizontalDpi()) / (float)(bitmap.GetWidth());
            textureScaleY = (float)UnitConverter4.InchToPixel(heightInInches, bitmap.GetVerticalDpi()) / (float)(bitmap.GetHeight());
        }

        // Allow only power-of-two textures
        Size size = GetTextureSize(bitmap.GetWidth(), bitmap.GetHeight());
        // A bitmap already at the target size is uploaded directly. Otherwise a resized copy is
        // uploaded and then disposed.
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

        return mode;
    }

    private static void UploadPixels(Bitmap2 bitmap)
    {
        BitmapPixelBuffer pixels = bitmap.LockPixels();

        // The locked pixels are uploaded as RGBA unsigned bytes at level 0 with no border, and
        // Commit follows the upload.
        GraphicsInterop.TexImage2D<byte>(GlTextureTarget.Texture2D, 0, GlInternalFormat.Rgba, bitmap.GetWidth(), bitmap.GetHeight(), 0, GlPixelFormat.Rgba, GlPixelType.UnsignedByte, pixels.GetPixels());

        pixels.Commit();
    }

    private static Size GetTextureSize(int sourceWidth, int sourceHeight)
    {
        int maxTextureSize = GraphicsInterop.GetInteger(GlParameter.MaxTextureSize);

        // Each side is rounded up to a power of two and halved until it fits the GL maximum. A
        // 300-pixel side with a maximum of 256 goes to 512, then to 256; a 128-pixel side stays
        // 128.
        int textureWidth = Mathematics.NextPowerOfTwo(sourceWidth);

        while (textureWidth > maxTextureSize)
            textureWidth /= 2;

        int textureHeight = Mathematics.NextPowerOfTwo(sourceHeight);

        while (textureHeight > maxTextureSize)
            textureHeight /= 2;

        return new Size(textureWidth, textureHeight);
    }

    // Fields
    private readonly float width;
    private readonly float height;
    private readonly ShapeBorder border;
    private readonly IVisitor visitor;
    /// <summary>
    /// Zero means no texture has been created yet; a nonzero id is reused by later draws.
    /// </summary>
    private int textureId;
    /// <summary>
    /// These texture coordinate multipliers stay 1 unless UploadTexture handles a repeating
    /// texture.
    /// </summary>
    private float textureScaleX = 1f;
    private float textureScaleY = 1f;
}
