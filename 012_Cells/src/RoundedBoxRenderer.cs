/*
 * Draws a rounded rectangle shape: its outline path, a shadowed background and its text. The
 * corner size is the first geometry adjustment, taken in hundred-thousandths of the shorter side,
 * or 0.2 of that side when there is no adjustment. The same formula drives the path, the shadow
 * mesh and the inset of the text area. DrawBackground records in hasShadowOffset whether the
 * shadow is offset, and DrawContent reads that flag, so the background must be drawn first. With
 * an offset, the text is drawn on a separate canvas, passed through the shape's effects and
 * centred back onto the main canvas.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

internal sealed partial class RoundedBoxRenderer : ShapeBase3
{
    /// <summary>
    /// Set by DrawBackground only when a styled shadow exists; otherwise it keeps its last value.
    /// </summary>
    private bool hasShadowOffset;
    float GetCornerDiameter(RectangleF bounds)
    {
        float r;
        if (ShapeSettings.GetGeometry() != null)
        {
            if (ShapeSettings.GetGeometry().Adjustments.Count > 0)
            {
                // Example: bounds of 200 by 100 with adjustment 16667 give r = 100 × 16667 /
                // 100000 ≈ 16.67. With no adjustment, r = 20.
                r = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(ShapeSettings.GetGeometry().Adjustments[0]) / 100000f;
            }
            else
            {
                r = Math.Min(bounds.Width, bounds.Height) * 0.2f;
            }
        }
        else
            r = Math.Min(bounds.Width, bounds.Height) * 0.2f;
        // Returns a diameter, twice the radius, because arcs are sized by their bounding square.
        // The default on 200 by 100 bounds gives 40.
        return r * 2f;
    }
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(RectangleF bounds)
    {
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        float diameter = GetCornerDiameter(bounds);
        // A zero or negative size falls back to a plain rectangle.
        if (diameter <= 0f)
        {
            path.AddRectangle(bounds);
            path.CloseFigure();

            return path;
        }

        SizeF cornerSize = new SizeF(diameter, diameter);
        RectangleF corner = new RectangleF(bounds.Location, cornerSize);
        // The arcs run clockwise from the top-left corner, a quarter turn each. GraphicsPath joins
        // consecutive arcs with straight edges, so only the corners need adding.
        path.AddArc(corner, 180.0f, 90.0f);
        corner.X = bounds.Right - diameter;
        path.AddArc(corner, 270.0f, 90.0f);
        corner.Y = bounds.Bottom - diameter;
        path.AddArc(corner, 0.0f, 90.0f);
        corner.X = bounds.Left;
        path.AddArc(corner, 90.0f, 90.0f);

        path.CloseFigure();
        return path;
    }
    internal override void DrawBackground(Canvas canvas, float x, float y, float width, float height)
    {
        ShapeElement shadow = ShapeSettings.Shape.GetShadow();
        if (shadow != null)
        {
            if (shadow.HasStyle())
            {
                // Nonzero padding on any of the three sides marks the shadow as offset.
                bool offset = shadow.PaddingRight() != 0d || shadow.PaddingTop() != 0d || shadow.PaddingBottom() != 0d;
                this.hasShadowOffset = offset;
                // The non-short-circuit OR evaluates both sides. Either positive extents in both
                // directions or an offset is enough to draw the shadow.
                if ((shadow.ExtentXRaw() > 0 && shadow.ExtentYRaw() > 0) | offset)
                {
                    bool useParentBounds = false;
                    // When the shape is grouped and the parent's shadow has extras, the mesh uses
                    // the parent's bounds instead of this shape's.
                    if (ShapeSettings.IsGrouped)
                    {
                        ShapeElement parentShadow = ShapeSettings.Shape.GetParent().GetShadow();
                        if (parentShadow != null)
                            if (parentShadow.HasExtras())
                            {
                                useParentBounds = true;
                            }
                    }
                    RectangleF bounds = new RectangleF(x, y, width, height);

                    // The fill is drawn at the origin into a bitmap the size of the shape, rounded
                    // to the nearest pixel.
                    RectangleF local = new RectangleF(0, 0, bounds.Width, bounds.Height);
                    Brush fill = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), CreatePath(local));
                    Bitmap image = new Bitmap((int)(bounds.Width + 0.5), (int)(bounds.Height + 0.5));

                    Graphics graphics = Graphics.FromImage(image);
                    try
                    {
                        graphics.FillRectangle(fill is BrushProvider ? ((BrushProvider)fill).GetBrush() : fill, local);
                    }
                    finally
                    {
                        // Graphics is disposed before the bitmap is handed to the builder.
                        if (graphics != null)
                            ((IDisposable)graphics).Dispose();
                    }
                    float diameter = GetCornerDiameter(bounds);
                    MeshBuilderBase builder;
                    // Square corners use a tiling builder, while rounded ones pass the corner
                    // diameter to the mesh builder.
                    if (diameter <= 0f)
                    {
                        builder = new ImageTiler(bounds.Width, bounds.Height, image, shadow);
                    }
                    else
                    {
                        builder = new ShadowMeshBuilder(diameter, bounds, useParentBounds ? ShapeSettings.Shape.GetParent().GetBounds() : bounds, image, shadow);
                    }

                    Bitmap result = builder.Build().GetBitmap();

                    // The shadow image can differ in size from the shape, so it is centred on the
                    // bounds. Width 100 and a result width of 120 give left = x − 10.
                    float left = bounds.X + ((bounds.Width - result.Width) / 2.0f);
                    float top = bounds.Y + ((bounds.Height - result.Height) / 2.0f);
                    canvas.DrawImage(result, left, top, result.Width, result.Height);
                    result.Dispose();
                    image.Dispose();

                    return;
                }
            }
        }
        // When there is no styled shadow, or it has neither extent nor offset, the base background
        // is used.
        base.DrawBackground(canvas, x, y, width, height);
    }

    internal override void DrawContent()
    {
        RectangleF bounds = ShapeSettings.GetBounds();
        // TryGetBounds may supply the text area. Otherwise the rectangle is shrunk to clear the
        // rounded corners.
        if (!this.TryGetBounds(ref bounds))
        {
            bounds = this.GetInnerBounds(bounds);
        }

        Canvas canvas;
        int mode = ImageFactory.ModeFixed;
        if (this.hasShadowOffset)
        {
            RectangleF full = ShapeSettings.GetBounds();
            // The offscreen canvas is the full shape size, while the text is laid out in the inner
            // bounds.
            canvas = ImageFactory.CreateImage(mode,
                 (int)(full.Width + 0.5),
                 (int)(full.Height + 0.5),
                 System.Drawing.Imaging.ImageFormat.Png,
                 GraphicsCanvas.GetQuality(),
                 null,
                 null,
                 new FontFallbackResolver());

            try
            {
                new RoundedBoxRenderer(canvas, originX, originY, ShapeSettings).DrawText(bounds);
                EffectImageBuilder builder = new EffectImageBuilder(bounds, full, canvas.GetImage(), ShapeSettings.Shape.GetEffects());
                Bitmap result = builder.Build().GetBitmap();

                // The result is centred using the text-area size but anchored at originX and
                // originY, not at the bounds position.
                float left = originX + ((bounds.Width - result.Width) / 2.0f);
                float top = originY + ((bounds.Height - result.Height) / 2.0f);

                GraphicsCanvas.DrawImage(result, left, top, result.Width, result.Height);
                result.Dispose();
            }
            finally
            {
                // The canvas is disposed even if drawing or effects throw; result is disposed only
                // on success.
                if (canvas != null)
                    canvas.Dispose();
            }
        }
        else
        {
            base.DrawText(bounds);
        }
    }

    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        // Bounds are used exactly as given, with no adjustment.
        return bounds;
    }

    private RectangleF GetInnerBounds(RectangleF bounds)
    {
        // This is the radius, not the diameter: the same formula as GetCornerDiameter without the
        // doubling.
        float radius = 0;
        if (ShapeSettings.GetGeometry() != null)
        {
            if (ShapeSettings.GetGeometry().Adjustments.Count > 0)
            {
                radius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(ShapeSettings.GetGeometry().Adjustments[0]) / 100000f;
            }
            else
            {
                radius = Math.Min(bounds.Width, bounds.Height) * 0.2f;
            }
        }
        else
            radius = Math.Min(bounds.Width, bounds.Height) * 0.2f;
        if (radius <= 0)
            return bounds;

        float diameter = radius * 2;
        float insetX;
        float insetY;
        float left;
        float top;
        SizeF cornerSize = new SizeF(diameter, diameter);
        // The inner rectangle of the ellipse in the top-left corner square shows how far text must
        // move in on each axis. The same inset is taken from both sides.
        RectangleF inner = ItemPainter2.ShrinkToEllipse(new RectangleF(bounds.Location, cornerSize));
        insetX = inner.X - bounds.X;
        insetY = inner.Y - bounds.Y;

        // With no paragraphs and wrapping on, only the horizontal inset is applied, plus one unit,
        // and the vertical inset is dropped.
        if (ShapeSettings.GetParagraphs().Count == 0 && ShapeSettings.Shape.GetTextBody().GetFormat().WrapText)
        {
            insetX = insetX + 1;
            insetY = 0;
        }

        left = bounds.X + insetX;
        top = bounds.Y + insetY;

        // Example: bounds of 200 by 100 with insets of 6 and 6 give a 188 by 88 area.
        return new RectangleF(left, top, bounds.Width - (2 * insetX), bounds.Height - (2 * insetY));
    }
}
