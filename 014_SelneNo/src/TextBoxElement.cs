/*
 * Draws a text string with a font, brush, format and layout rectangle, either through GDI+ in
 * RenderRaster or as a glyph run in Render. The GDI+ layout rectangle and string format are cached
 * in protected fields: GetClipBounds or RenderRaster computes them when the rectangle is empty or
 * the format null, and later calls reuse them. An empty element rectangle is treated as an anchor
 * point, and the text is placed around it by alignment. When exact alignment is requested on a
 * non-POSIX platform, the text is measured and shifted so its first glyph sits where the alignment
 * demands. RenderRaster disposes its font and clears the cached one after each draw.
 */
using System;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
///     The text renderer that is responsible for displaying the text.
/// </summary>
internal class TextBoxElement : BrushedDrawOperation, IGraphicsRenderer
{
    /// <summary>
    /// Set by SetGdiFont or fetched in RenderRaster, and reset to null after every RenderRaster
    /// because that method disposes it.
    /// </summary>
    protected System.Drawing.Font gdiFont;
    /// <summary>
    /// Layout computed by GetClipBounds or RenderRaster; an empty rectangle or a null format means
    /// it must be computed again.
    /// </summary>
    protected System.Drawing.RectangleF gdiBounds;
    protected System.Drawing.StringFormat gdiFormat;

    /// <summary>
    /// Layout rectangle in the drawing's own types; when empty, its location serves as a point
    /// anchor.
    /// </summary>
    private RectangleF rectangle;
    private Font font;
    private StringFormat stringFormat;
    private string text;

    /// <summary>
    ///     Initializes a new instance of the <see cref="TextBoxElement" /> class.
    /// </summary>
    public TextBoxElement()
    {
    }

    /// <summary>
    ///     Gets the text layout rectangle.
    /// </summary>
    public RectangleF GetBounds2()
    {
        return this.rectangle;
    }

    /// <summary>
    ///     Sets the text layout rectangle.
    /// </summary>
    public void SetBounds(RectangleF value)
    {
        this.rectangle = value;
    }

    /// <summary>
    ///     Gets the value indicating text style.
    /// </summary>
    public Font GetFont()
    {
        return this.font;
    }

    /// <summary>
    ///     Sets the value indicating text style.
    /// </summary>
    public void SetFont(Font value)
    {
        this.font = value;
    }

    /// <summary>
    ///     Gets the <see cref="T:SelneNo.StringFormat" /> that represents the text layout information.
    /// </summary>
    public StringFormat GetFormat()
    {
        return this.stringFormat;
    }

    /// <summary>
    ///     Sets the <see cref="T:SelneNo.StringFormat" /> that represents the text layout information.
    /// </summary>
    public void SetFormat(StringFormat value)
    {
        this.stringFormat = value;
    }

    /// <summary>
    ///     Gets the text that represents this command.
    /// </summary>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    ///     Sets the text that represents this command.
    /// </summary>
    public void SetText(string value)
    {
        this.text = value;
    }

    private bool ShouldUseGdiTextPositioning()
    {
        StringFormat format = this.stringFormat;

        // True only on non-POSIX platforms when a format is set with ExactAlignment; the text
        // position is then corrected by CalculateStringPosition.
        return !PlatformFlags2.IsPosixPlatform() && format != null
            && (format.FormatFlags & StringFormatFlags.ExactAlignment) != 0;
    }

    /// <summary>
    ///     Sets the GDI font used by the renderer.
    /// </summary>
    /// <param name="font">The GDI font.</param>
    public void SetGdiFont(System.Drawing.Font font)
    {
        // The element's font must be set before this call, since its style is read; when the
        // styles differ, a new GDI+ font with the element's style replaces the one passed in.
        if ((int)this.font.Style != (int)font.Style)
        {
            font = new System.Drawing.Font(font, (System.Drawing.FontStyle)this.font.Style);
        }

        this.gdiFont = font;
    }

    /// <summary>
    ///     calculate maximum size of instance in units indicated by unit
    /// </summary>
    /// <param name="graphics">The Graphics instance.</param>
    /// <returns>Maximum size of command.</returns>
    public override Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        var rectangle = this.rectangle;
        var stringFormat = this.stringFormat;

        // Text with an empty rectangle and a custom character layout uses the base class bounds
        // instead of being measured.
        if (rectangle.IsEmpty && stringFormat != null && !stringFormat.CustomCharIdent.IsEmpty)
            return base.GetClipBounds(graphics);

        var layoutRectangle = this.gdiBounds;
        var gdiStringFormat = this.gdiFormat;
        // Layout is computed only when it was not already cached by an earlier call to this method
        // or to RenderRaster.
        if (layoutRectangle.IsEmpty || gdiStringFormat == null)
        {
            layoutRectangle = RectangleExtensions.ToGdiRectangle(rectangle);
            gdiStringFormat = StringFormatExtensions.ToGdiStringFormat(stringFormat);

            var stringBounds = RectangleF.Empty;
            // In the exact-alignment branch the measured size stays empty, so the widening checks
            // below do nothing, because CalculateStringPosition already grows the rectangle;
            // otherwise the text is measured with gdiFont, which SetGdiFont must have set.
            if (ShouldUseGdiTextPositioning())
            {
                layoutRectangle = CalculateStringPosition(this.text, this.gdiFont, layoutRectangle, gdiStringFormat, graphics);
            }
            else
            {
                stringBounds.Size = GraphicsConversions.ToAspose(graphics.MeasureString(this.text, this.gdiFont, layoutRectangle.Size));
            }

            // The layout grows to the measured size rounded up: a zero-width rectangle with text
            // 42.3 wide becomes 43 wide.
            if (layoutRectangle.Width < stringBounds.Width)
            {
                layoutRectangle.Width = (float)Math.Ceiling(stringBounds.Width);
            }

            if (layoutRectangle.Height < stringBounds.Height)
            {
                layoutRectangle.Height = (float)Math.Ceiling(stringBounds.Height);
            }
        }

        // Caching the layout lets RenderRaster draw with the same, possibly widened, rectangle.
        this.gdiBounds = layoutRectangle;
        this.gdiFormat = gdiStringFormat;
        var splitRectangle = CalculateStringBounds(rectangle, layoutRectangle, stringFormat);

        // The bounds are inflated by RasterRenderer in this element's unit before being returned.
        return RasterRenderer.GetBoundsInflated(graphics, (System.Drawing.GraphicsUnit)this.GetUnit(), splitRectangle);
    }

    /// <summary>
    ///  Determines whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="obj">Object to compare with this instance.</param>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The typed comparison covers base state, rectangle, font, format and text; the cached
        // GDI+ fields are ignored.
        var item = obj as TextBoxElement;
        return item != null && this.Equals(item);
    }

    /// <summary>
    ///   Gets hash code.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            // The hash uses the same fields as Equals, mixed with 397 inside unchecked so overflow
            // wraps instead of throwing.
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ this.rectangle.GetHashCode();
            hashCode = (hashCode * 397) ^ (this.font != null ? this.font.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (this.stringFormat != null ? this.stringFormat.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (this.text != null ? this.text.GetHashCode() : 0);
            return hashCode;
        }
    }

    public void Render(Graphics graphics)
    {
        TextFont drawingFont = GdiConversions.ToGdiFont(this.font);
        BrushBase layouter = BrushConverter2.FromImagingBrush(this.GetBrush());
        // The Y of a copy of the rectangle is shifted by a value taken from the converted font
        // before the glyphs are built.
        RectangleF bounds = this.GetBounds2();
        bounds.Y += drawingFont.akek();

        TextFont gp = drawingFont;
        BrushBase gl = layouter;

        // The glyph run takes the shifted location, the text and the element rectangle's size, and
        // is given no pen.
        Aspose.Rendering.GarmenixGlyphs garmenixGlyphs = new Aspose.Rendering.GarmenixGlyphs(
            gp,
            gl,
            (PenStyle2)null,
            GraphicsConversions.ToDrawing(bounds.Location),
            this.GetText(),
            GraphicsConversions.ToDrawing(this.rectangle.Size),
            0.0f
        );

        graphics.dnzw().qoz(garmenixGlyphs);
    }

    /// <summary>
    ///     Draws the text on the specified graphics.
    /// </summary>
    /// <param name="image">The RasterImage instance.</param>
    /// <param name="bitmap">The Bitmap.</param>
    /// <param name="graphics">The Graphics.</param>
    /// <param name="brush">The Brush.</param>
    protected override void RenderRaster(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        // A cached GDI+ font is reused; otherwise one is fetched from the font cache for this font
        // and the image's context.
        var drawingFont = this.gdiFont;

        if (drawingFont == null)
        {
            drawingFont = FontCache2.GetGdiFont(this.font, new DocumentContext(image.docb));
            this.gdiFont = drawingFont;
        }

        // The font is disposed when drawing ends, which is why gdiFont is reset to null
        // afterwards; the next call fetches a fresh one.
        using (drawingFont)
        {
            var layoutRectangle = this.gdiBounds;
            var gdiStringFormat = this.gdiFormat;

            if (layoutRectangle.IsEmpty || gdiStringFormat == null)
            {
                layoutRectangle = RectangleExtensions.ToGdiRectangle(this.rectangle);
                gdiStringFormat = StringFormatExtensions.ToGdiStringFormat(this.stringFormat);

                // Only the corrected location is taken here; the size stays that of the element
                // rectangle unless GetClipBounds cached a widened layout.
                if (ShouldUseGdiTextPositioning())
                {
                    layoutRectangle.Location = CalculateStringPosition(this.text, drawingFont, layoutRectangle, gdiStringFormat, graphics).Location;
                }
            }

            this.gdiBounds = layoutRectangle;
            this.gdiFormat = gdiStringFormat;

            // Without a custom character layout GDI+ draws the text directly; an empty rectangle
            // draws at its point so nothing wraps or clips.
            if (this.stringFormat == null || this.stringFormat.CustomCharIdent.IsEmpty)
            {
                if (this.rectangle.IsEmpty)
                {
                    graphics.DrawString(this.text, drawingFont, brush, this.rectangle.X, this.rectangle.Y, gdiStringFormat);
                }
                else
                {
                    graphics.DrawString(this.text, drawingFont, brush, layoutRectangle, gdiStringFormat);
                }
            }
            else
            {
                // A custom character layout goes through DrawString, which also handles vertical
                // text direction.
                this.DrawString(this.text, drawingFont, brush, this.rectangle, graphics);
            }
        }

        this.gdiFont = null;
    }

    /// <summary>
    /// Measures only the first and last characters with NoClip and unions their regions, giving a
    /// box from the first glyph's left edge to the last glyph's right edge, including the X offset
    /// at which GDI+ starts the first glyph. Null or empty text yields an empty rectangle, a single
    /// character measures the same range twice, and the regions are disposed after their bounds are
    /// read.
    /// </summary>
    private static RectangleF MeasureString(string text, System.Drawing.Font font, float width, float height, System.Drawing.Graphics graphics)
    {
        if (string.IsNullOrEmpty(text))
        {
            return RectangleF.Empty;
        }

        using var stringFmt = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
        stringFmt.SetMeasurableCharacterRanges(new[]
        {
            new System.Drawing.CharacterRange(0, 1),
            new System.Drawing.CharacterRange(text.Length - 1, 1),
        });
        var regions = graphics.MeasureCharacterRanges(text, font, new System.Drawing.RectangleF(0, 0, width, height), stringFmt);
        regions[0].Union(regions[1]);
        var bounds = regions[0].GetBounds(graphics);
        foreach (var region in regions)
        {
            region.Dispose();
        }

        return GraphicsConversions.ToAspose(bounds);
    }

    /// <summary>
    /// Splits the rectangle.
    /// </summary>
    /// <param name="textLayout">The text layout.</param>
    /// <param name="layoutRectangle">The layout rectangle.</param>
    /// <param name="stringFormat">The string format.</param>
    /// <returns>Splitted rectanle.</returns>
    private static RectangleF CalculateStringBounds(RectangleF textLayout, System.Drawing.RectangleF layoutRectangle, StringFormat stringFormat)
    {
        var stringRectangle = layoutRectangle;

        // A rectangle with positive area, or no format, returns the layout unchanged; otherwise
        // the rectangle's location is an anchor and the layout moves by alignment: with anchor X
        // 100 and width 40, Center gives X 80 and Far gives 60, and line alignment moves Y the
        // same way.
        if (textLayout.Width * textLayout.Height > 0 || stringFormat == null)
        {
            return GraphicsConversions.ToAspose(stringRectangle);
        }

        switch (stringFormat.Alignment)
        {
            case StringAlignment.Near:
                break;

            case StringAlignment.Center:
                stringRectangle.X -= stringRectangle.Width / 2;
                break;

            case StringAlignment.Far:
                stringRectangle.X = textLayout.X - stringRectangle.Width;
                break;

            // Alignment values other than Near, Center and Far throw.
            default:
                throw new ArgumentOutOfRangeException("Alignment", "Alignment is not correct.");
        }

        switch (stringFormat.LineAlignment)
        {
            case StringAlignment.Near:
                break;

            case StringAlignment.Center:
                stringRectangle.Y -= stringRectangle.Height / 2;
                break;

            case StringAlignment.Far:
                stringRectangle.Y = textLayout.Y - stringRectangle.Height;
                break;

            default:
                throw new ArgumentOutOfRangeException("LineAlignment", "LineAlignment is not correct.");
        }

        return GraphicsConversions.ToAspose(stringRectangle);
    }

    private static System.Drawing.RectangleF CalculateStringPosition(string text, System.Drawing.Font font, System.Drawing.RectangleF rectangle, System.Drawing.StringFormat gdiStyle, System.Drawing.Graphics graphics)
    {
        if (gdiStyle == null)
        {
            return rectangle;
        }

        var pixelOffsetMode = graphics.PixelOffsetMode;
        try
        {
            // Half pixel offset applies only to the measurement and is restored in finally, even
            // when an alignment value throws.
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;

            var textDimension = MeasureString(text, font, rectangle.Width, rectangle.Height, graphics);

            switch ((StringAlignment)gdiStyle.Alignment)
            {
                case StringAlignment.Near:
                    // Near shifts left by the leading offset, so the first glyph starts exactly at
                    // the rectangle's left edge.
                    rectangle.X -= textDimension.X;
                    break;

                case StringAlignment.Center:
                    // Center and Far compute the position here and switch the passed-in format to
                    // Near so GDI+ does not align the text a second time. With X 0, width 100,
                    // measured X 2 and width 50, Center gives 25 - 1 = 24 and Far gives 100 - 50 -
                    // 2 = 48.
                    gdiStyle.Alignment = System.Drawing.StringAlignment.Near;
                    rectangle.X += (rectangle.Width - textDimension.Width) / 2;
                    rectangle.X -= textDimension.X / 2;
                    break;

                case StringAlignment.Far:
                    gdiStyle.Alignment = System.Drawing.StringAlignment.Near;
                    rectangle.X = rectangle.Right - textDimension.Width - textDimension.X;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Alignment", "Alignment is not correct.");
            }

            // The rectangle grows to at least the rounded-up text size so the measured text is not
            // clipped.
            rectangle.Width = Math.Max(rectangle.Width, (float)Math.Ceiling(textDimension.Width));
            rectangle.Height = Math.Max(rectangle.Height, (float)Math.Ceiling(textDimension.Height));
        }
        finally
        {
            graphics.PixelOffsetMode = pixelOffsetMode;
        }

        return rectangle;
    }

    /// <summary>
    ///     Draws the text with the custom character layout.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="font">The font.</param>
    /// <param name="brush">The brush.</param>
    /// <param name="layoutRectangle">The layout rectangle.</param>
    /// <param name="graphics">The graphics instance.</param>
    private void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layoutRectangle, System.Drawing.Graphics graphics)
    {
        // The container confines the rotation below; EndContainer restores the previous transform
        // and graphics state.
        var gc = graphics.BeginContainer();
        var layoutSize = layoutRectangle.Size;
        // Vertical text swaps width and height, rotates 90 degrees about the top-left corner, then
        // moves right by the rectangle width so the rotated text lands back inside it;
        // stringFormat is non-null here because RenderRaster calls this only with a custom
        // character layout.
        if ((this.stringFormat.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
        {
            layoutSize = new SizeF(layoutRectangle.Height, layoutRectangle.Width);
            var matrix = graphics.Transform;
            var point = new System.Drawing.PointF(layoutRectangle.X, layoutRectangle.Y);
            matrix.RotateAt(90f, point);
            matrix.Translate(layoutRectangle.Width, 0, System.Drawing.Drawing2D.MatrixOrder.Append);
            graphics.Transform = matrix;
        }

        DrawingTypeConverter.DrawAndMeasureString(graphics, text, font, layoutRectangle.Location, layoutSize, this.stringFormat, brush);

        graphics.EndContainer(gc);
    }

    private bool Equals(TextBoxElement other)
    {
        return base.Equals(other) && this.rectangle.Equals(other.rectangle) && object.Equals(this.font, other.font)
            && object.Equals(this.stringFormat, other.stringFormat) && this.text == other.text;
    }
}
