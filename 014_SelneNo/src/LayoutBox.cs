using System.Drawing;
using Aspose.Rendering;

/// <summary>
/// Represents a positioned box with margins and a content size.
/// </summary>
internal abstract class LayoutBox : LayoutItem
{
    /// <summary>
    /// The margins of the box.
    /// </summary>
    private FloatQuad2 margins;

    /// <summary>
    /// The position of the box.
    /// </summary>
    private PointF location = PointF.Empty;

    /// <summary>
    /// The content size of the box.
    /// </summary>
    private SizeF size = SizeF.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutBox"/> class.
    /// </summary>
    protected LayoutBox()
    {
    }

    /// <summary>
    /// Gets the position of inner content.
    /// </summary>
    /// <returns>The position of inner content.</returns>
    public virtual PointF GetLocation()
    {
        return location;
    }

    /// <summary>
    /// Sets the position of inner content.
    /// </summary>
    /// <param name="value">The position of inner content.</param>
    public virtual void SetLocation(PointF value)
    {
        location = value;
    }

    /// <summary>
    /// Gets the content size.
    /// </summary>
    /// <returns>Content size.</returns>
    public virtual SizeF GetSize()
    {
        return size;
    }

    /// <summary>
    /// Gets the margins.
    /// </summary>
    /// <returns>The margins.</returns>
    public virtual FloatQuad2 GetMargins()
    {
        return margins;
    }

    /// <summary>
    /// Sets the margins.
    /// </summary>
    /// <param name="value">The margins.</param>
    public virtual void SetMargins(FloatQuad2 value)
    {
        margins = value;
    }

    /// <summary>
    /// Represents the content metrics with padding.
    /// </summary>
    /// <returns>The content metrics with padding.</returns>
    public virtual RectangleF GetContentBounds()
    {
        // Margins are read as first = top, second = left, third = right, fourth = bottom. For
        // location (10, 20), size 100 x 50 and margins (5, 3, 2, 4), the result is x 13, y 25,
        // width 95, height 41.
        return new RectangleF(GetLocation().X + GetMargins().GetSecondValue(),
                                GetLocation().Y + GetMargins().GetFirstValue(),
                                GetSize().Width - GetMargins().GetSecondValue() - GetMargins().GetThirdValue(),
                                GetSize().Height - GetMargins().GetFirstValue() - GetMargins().GetFourthValue());
    }

    /// <summary>
    /// Moves the box to the given point.
    /// </summary>
    /// <param name="point">The new position.</param>
    public virtual void MoveTo(PointF point)
    {
        // Overrides of MoveTo also catch MoveDown, MoveRight and the coordinate overloads, since
        // they all call this method.
        location = point;
    }

    /// <summary>
    /// Moves the box to the given coordinates.
    /// </summary>
    /// <param name="x">The X coordinate.</param>
    /// <param name="y">The Y coordinate.</param>
    public void MoveTo(float x, float y)
    {
        MoveTo(new PointF(x, y));
    }

    /// <summary>
    /// Moves the box down by the given distance.
    /// </summary>
    /// <param name="distance">The distance.</param>
    public void MoveDown(float distance)
    {
        MoveTo(GetLocation().X, GetLocation().Y + distance);
    }

    /// <summary>
    /// Moves the box right by the given distance.
    /// </summary>
    /// <param name="distance">The distance.</param>
    public void MoveRight(float distance)
    {
        MoveTo(GetLocation().X + distance, GetLocation().Y);
    }

    /// <summary>
    /// Moves the box to the given point and adds its nodes to the page.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <param name="point">The position.</param>
    public virtual void Render(GarmenixPage page, PointF point)
    {
        // The box is moved before its nodes are built, so the nodes see the new position.
        MoveTo(point);
        page.dpqa(BuildNodes());
    }

    /// <summary>
    /// Moves the box to the given coordinates and adds its nodes to the page.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <param name="x">The X coordinate.</param>
    /// <param name="y">The Y coordinate.</param>
    public void Render(GarmenixPage page, float x, float y)
    {
        Render(page, new PointF(x, y));
    }

    /// <summary>
    /// Builds the nodes of the box.
    /// </summary>
    /// <returns>The nodes.</returns>
    public abstract GarmenixNode[] BuildNodes();
}
