/*
 * Draws one stamp line into Bounds on a Graphics surface. Draw fills the background unless it is
 * transparent. It then writes the line's text centred on a single line, repeated by
 * TextOnPathRenderer.RepeatTextToWidth against the bounds width, and draws top and bottom border
 * lines. Scale is applied to the text offset and passed to the font and border-weight helpers.
 * Bounds must be set, directly or through ResetBounds, before Draw draws anything.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using GalnoRas.Signature.Domain;

/// <summary>
/// Представление штамп-печати
/// </summary>
internal sealed class StampLineRenderer : StampElement
{
    #region --- Fields ---

    /// <summary>
    /// Поле Text
    /// </summary>
    private StampLine _stampLine;

    /// <summary>
    /// While this is the default empty rectangle, Draw returns at once.
    /// </summary>
    internal Rectangle Bounds;

    internal double Scale = 1d;

    #endregion

    #region --- Constructors ---

    /// <summary>
    /// Initializes a new instance of the <see cref="StampLineRenderer"/> class
    /// </summary>
    public StampLineRenderer(StampLine text, double scale = 1d)
    {
        this.SetLine(text);
        this.Scale = scale;
    }

    #endregion

    #region --- Properties ---

    /// <summary>
    /// Данные
    /// </summary>
    public StampLine GetLine()
    {
        return this._stampLine;
    }

    private void SetLine(StampLine value)
    {
        this._stampLine = value;
    }

    #endregion

    internal void ResetBounds()
    {
        this.Bounds = new Rectangle(0, 0, 100, 100);
    }

    #region --- Methods ---

    /// <summary>
    /// Отрисовать текст на поверхности в указанных границах
    /// </summary>
    public void Draw(Graphics graphics)
    {
        if (this.Bounds.Width <= 0 || this.Bounds.Height <= 0)
        {
            return;
        }

        // Фон под штамп-печатью
        if (this.GetLine().BackgroundColor != Color.Transparent)
        {
            graphics.FillRectangle(new SolidBrush(this.GetLine().BackgroundColor), this.Bounds);
        }

        // At scale 1 the indent is used as is; otherwise it is scaled and truncated, so 3 at scale
        // 1.5 gives 4.
        int textBottomIntent = this.Scale.Equals(1.0d) ? this.GetLine().TextBottomIntent : (int)(this.GetLine().TextBottomIntent * this.Scale);

        // Only Y changes: the layout is shifted up by the indent, so the vertically centred text
        // sits that much above the middle. Example: Bounds (10, 20, 200, 40) with indent 6 give
        // (10, 14, 200, 40).
        Rectangle layout = new Rectangle(this.Bounds.X, (this.Bounds.Y - textBottomIntent), this.Bounds.Width, this.Bounds.Height);
        Font font = DrawingHelpers2.CreateScaledFont(this.GetLine().Font, this.Scale);
        SolidBrush brush = new SolidBrush(this.GetLine().TextColor);
        // NoWrap and NoClip keep the text on one line and let it extend past the layout rectangle.
        StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
        sf.Alignment = StringAlignment.Center;
        sf.LineAlignment = StringAlignment.Center;
        sf.Trimming = StringTrimming.Character;

        string text = TextOnPathRenderer.RepeatTextToWidth(this.GetLine().Text, graphics, font, this.GetLine().TextRepeatType, this.Bounds.Width);
        graphics.DrawString(text, font, brush, layout, sf);

        // Верхний бордюр штамп-печати
        if (this.GetLine().OuterBorder != null)
        {
            if (this.GetLine().OuterBorder.cbm())
            {
                float borderWeight = DrawingHelpers2.ScaleFloat(this.GetLine().OuterBorder.Weight, this.Scale);

                Pen pen = new Pen(this.GetLine().OuterBorder.Color, borderWeight);
                if (this.GetLine().OuterBorder.Style != ExtendedDashStyle.Solid)
                {
                    pen.DashPattern = DashPatternProvider.GetDashArray(this.GetLine().OuterBorder.Style);
                }

                // The line sits half the pen width below the top edge, so the whole stroke stays
                // inside Bounds; weight 4 puts it at Y + 2, covering Y to Y + 4.
                graphics.DrawLine(pen, new PointF(this.Bounds.X, this.Bounds.Y + borderWeight / 2), new PointF(this.Bounds.X + this.Bounds.Width, this.Bounds.Y + borderWeight / 2));
            }
        }

        // Нижний бордюр штамп-печати
        if (this.GetLine().InnerBorder != null)
        {
            if (this.GetLine().InnerBorder.cbm())
            {
                float borderWeight = DrawingHelpers2.ScaleFloat(this.GetLine().InnerBorder.Weight, this.Scale);

                Pen pen = new Pen(this.GetLine().InnerBorder.Color, borderWeight);
                if (this.GetLine().InnerBorder.Style != ExtendedDashStyle.Solid)
                {
                    pen.DashPattern = DashPatternProvider.GetDashArray(this.GetLine().InnerBorder.Style);
                }

                // Mirrors the top border by sitting half the pen width above the bottom edge.
                graphics.DrawLine(pen, new PointF(this.Bounds.X, this.Bounds.Y + this.Bounds.Height - borderWeight / 2), new PointF(this.Bounds.X + this.Bounds.Width, this.Bounds.Y + this.Bounds.Height - borderWeight / 2));
            }
        }
    }

    public StampLine GetStampLine()
    {
        return this.GetLine();
    }

    /// <summary>
    /// Ignores layout and always returns a new, empty path.
    /// </summary>
    public GraphicsPath GetPath(Rectangle layout)
    {
        return new GraphicsPath();
    }

    #endregion
}
