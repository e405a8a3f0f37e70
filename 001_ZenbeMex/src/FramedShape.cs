/*
 * Holds a rectangle with a fill and a border color value as a FillResult of kind Frame. The
 * constructors check the size, then store the bounds, fill and border through the setters, so null
 * colors are rejected. Transform maps both colors before the base class runs, and Accept
 * dispatches to the visitor's framed-shape method.
 */
using System;
using System.Drawing;
using System.Text;

internal sealed class FramedShape : FillResult
{
    private ColorValue border = ColorValue.Empty;
    private RectangleF rectangle = RectangleF.Empty;
    private ColorValue fill = ColorValue.Empty;

    #region Constructors____________________________________________

    public FramedShape(RectangleF rect, ColorValue pos, ColorValue endPos) : base(ShapeKind5.Frame)
    {
        // Only an exact zero width or height is rejected: a 10 by 0 rectangle throws, while
        // negative sizes pass.
        if (rect.Width == 0 || rect.Height == 0)
        {
            throw new ArgumentException(string.Format(StringTable.GetString(1247026349), rect));
        }

        SetBounds(rect);
        // The fill is checked before the border, so a null fill throws first.
        SetFill(pos);
        SetBorder(endPos);
    }

    public FramedShape(RectangleF rect) : this(rect, ColorValue.Empty, ColorValue.Empty)
    {
    }

    #endregion Constructors_________________________________________

    public RectangleF GetBounds()
    {
        return rectangle;
    }

    /// <summary>
    /// No zero-size check is made here; only the constructors apply it.
    /// </summary>
    public void SetBounds(RectangleF rect)
    {
        rectangle = rect;
    }

    public ColorValue GetFill()
    {
        return fill;
    }

    public void SetFill(ColorValue point)
    {
        if (point == null)
            throw new ArgumentNullException("pos");

        fill = point;
    }

    public ColorValue GetBorder()
    {
        return border;
    }

    public void SetBorder(ColorValue point)
    {
        if (point == null)
            throw new ArgumentNullException("endPos");

        border = point;
    }

    #region Overrides FillResult____________________________________

    public override void Transform(ITransformer2 imageCloner)
    {
        // Both colors are replaced by the transformer's results before the base class's Transform
        // runs.
        fill = imageCloner.Transform(fill);
        border = imageCloner.Transform(border);

        base.Transform(imageCloner);
    }

    public override void Accept(IShapeVisitor tuu)
    {
        tuu.VisitFramedShape(this);
    }

    #endregion Overrides FillResult_________________________________
}
