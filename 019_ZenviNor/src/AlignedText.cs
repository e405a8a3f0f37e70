/// <summary>
/// A drawing operation that renders text within its bounds.
/// </summary>
internal class AlignedText : DrawingOperation
{
    /// <summary>
    /// The bounds of the text
    /// </summary>
    private ZenviNor.RectangleF bounds;

    /// <summary>
    /// The font of the text
    /// </summary>
    private FontSpec font;

    /// <summary>
    /// The text format.
    /// </summary>
    private TextFormat3 format;

    /// <summary>
    /// The text.
    /// </summary>
    private string text;

    /// <summary>
    /// Gets the bounds of the text
    /// </summary>
    public ZenviNor.RectangleF GetBounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds of the text
    /// </summary>
    public void SetBounds(ZenviNor.RectangleF v)
    {
        bounds = v;
    }

    /// <summary>
    /// Gets the font of the text
    /// </summary>
    public FontSpec GetFont()
    {
        return font;
    }

    /// <summary>
    /// Sets the font of the text
    /// </summary>
    public void SetFont(FontSpec value)
    {
        font = value;
    }

    /// <summary>
    /// Gets the text format.
    /// </summary>
    public TextFormat3 GetAlignment()
    {
        return format;
    }

    /// <summary>
    /// Sets the text format.
    /// </summary>
    public void SetAlignment(TextFormat3 value)
    {
        format = value;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    public string GetText()
    {
        return text;
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Renders the text within its bounds
    /// </summary>
    /// <param name="canvas">The canvas that is drawn on.</param>
    /// <param name="image">The image being rendered.</param>
    /// <param name="bridge">The object that performs the drawing</param>
    /// <param name="resource">The resource to use in drawing</param>
    /// <exception cref="System.ArgumentOutOfRangeException">If the horizontal alignment is not a known value</exception>
    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource)
    {
        // The resolved font is disposed when rendering ends, so it must not be kept after this
        // method returns.
        using (TextFont fonts = FontCache3.ResolveFont(GetFont(), new ValueFactory2(canvas.GetCache)))
        {
            FloatRect textBounds = RectangleConverter2.ConvertRectangleF(bounds);
            RenderState3 fontSTyle = DocumentConverter.Convert(format);
            // The current hint mode is saved so that it can be restored after drawing, because the
            // exact-alignment branch switches it.
            HintMode hintMode = bridge.GetShader();

            // Bounds are adjusted only when the platform value is 0 and the exact-alignment flag
            // is set. A null format skips the adjustment and draws with the unchanged bounds.
            if ((int)RuntimeHelper.GetPlatform() == 0 && (format != null && (format.GetFlags() & AlignmentFlags.ExactAlignment) != 0))
            {
                // need to work out where the text actually lies so that we can move the text bounds
                bridge.SetShader(HintMode.AntiAlias);


                // For empty or null text the measurement is all zeros, so Near and Far keep their
                // positions and Center still moves.
                FloatRect textSize = MeasureText(text, fonts, textBounds.GetWidth(), textBounds.GetHeight(), bridge);

                switch (format.GetHorizontalAlignment())
                {
                    case AlignmentKind4.Near:
                        // Shifts the bounds left by the measured offset. With X 10 and a measured
                        // X of 3, the new X is 7.
                        textBounds.SetX(textBounds.GetX() - textSize.GetX());
                        break;
                    case AlignmentKind4.Center:
                        fontSTyle.SetFrontMode(default(BrushStyle2));
                        // Centres within the bounds. With X 0, width 100 and text width 40,
                        // X becomes 30 before the offset is subtracted.
                        textBounds.SetX(textBounds.GetX() + (textBounds.GetWidth() / 2) - (textSize.GetWidth() / 2));
                        // Only half the measured offset is taken off; with a measured X of 4, X
                        // moves from 30 to 28.
                        textBounds.SetX(textBounds.GetX() - (textSize.GetX() / 2));
                        break;
                    case AlignmentKind4.Far:
                        fontSTyle.SetFrontMode(default(BrushStyle2));
                        // With a right edge of 200 and a text width of 40, x1 is 160; an offset of
                        // 3 then gives an X of 157.
                        float x1 = textBounds.GetRight() - textSize.GetWidth();
                        textBounds.SetX(x1 - textSize.GetX());
                        break;
                    default:
                        // Any other horizontal alignment value aborts rendering before anything is
                        // drawn.
                        throw new System.ArgumentOutOfRangeException();
                }
            }

            bridge.Export(text, fonts, resource, textBounds, fontSTyle);


            // Restores the hint mode saved before drawing, undoing the anti-alias switch made for
            // measuring.
            bridge.SetShader(hintMode);
        }
    }

    private static FloatRect MeasureText(string txt, TextFont fonts, float boundX, float boundY, RenderBridge bridge)
    {
        // Empty text gives an all-zero rectangle, so the caller applies no offset from it.
        if (string.IsNullOrEmpty(txt))
        {
            return new FloatRect(0, 0, 0, 0);
        }
        // No clipping, so the measurement covers glyphs that extend past the bounds.
        var format = new RenderState3(TextFlags.NoClip);
        // Two ranges, one for the first character and one for the last, each one character long.
        format.SetTextures(new[]
        {
            new GridCell(0,1), // start
            new GridCell(txt.Length - 1, 1) // finish
        });
        // Returns one region per range, in the order the ranges were given.
        var measureArea = bridge.Find(txt, fonts, new FloatRect(0, 0, boundX, boundY), format);
        // Joins the last-character region to the first-character region before the bounds are
        // taken.
        measureArea[0].Add(measureArea[1]);
        return measureArea[0].Find(bridge);
    }
}
