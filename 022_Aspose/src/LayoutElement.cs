/*
 * Holds a location and a size, and reads margins from an anchor object. The MoveTo variants all go
 * through the virtual SetPosition, and PlaceOnPage positions the element before it registers the
 * inner bounds with a page.
 */
using System.Drawing;

/// <summary>
/// Layout element with a location, a size and margins.
/// </summary>
internal abstract class LayoutElement : LayoutElementBase
{
    private ColorModel _anchor;

    private PointF _location = PointF.Empty;

    private SizeF _size = SizeF.Empty;

    protected LayoutElement()
    {
    }

    public virtual PointF GetLocation()
    {
        return this._location;
    }

    public virtual void SetLocation(PointF location)
    {
        this._location = location;
    }

    public virtual SizeF GetSize()
    {
        return this._size;
    }

    public virtual ColorModel GetAnchor()
    {
        return this._anchor;
    }

    public virtual void SetAnchor(ColorModel anchor)
    {
        this._anchor = anchor;
    }

    public virtual RectangleF GetContentBounds()
    {
        PointF location = this.GetLocation();
        // Margins move the origin inward and shrink the size on both sides: location (10, 20),
        // size 100 x 50 and margins of 5 give (15, 25, 90, 40).
        return new RectangleF(
            location.X + this.GetAnchor().GetLeft(),
            this.GetLocation().Y + this.GetAnchor().GetTop(),
            this.GetSize().Width - this.GetAnchor().GetLeft() - this.GetAnchor().GetRight(),
            this.GetSize().Height - this.GetAnchor().GetTop() - this.GetAnchor().GetBottom());
    }

    public virtual void SetPosition(PointF position)
    {
        this._location = position;
    }

    public void MoveTo(float x, float y)
    {
        this.SetPosition(new PointF(x, y));
    }

    /// <summary>
    /// Adds dy to the current Y rather than setting Y to dy.
    /// </summary>
    public void MoveToY(float dy)
    {
        this.MoveTo(this.GetLocation().X, this.GetLocation().Y + dy);
    }

    public void MoveToX(float dx)
    {
        this.MoveTo(this.GetLocation().X + dx, this.GetLocation().Y);
    }

    public virtual void PlaceOnPage(Aspose.Rendering.GarmenixPage page, PointF position)
    {
        this.SetPosition(position);
        // The bounds are read after SetPosition, so they reflect the new position.
        page.Add(this.GetContentBounds());
    }

    public void PlaceOnPageAt(Aspose.Rendering.GarmenixPage page, float x, float y)
    {
        this.PlaceOnPage(page, new PointF(x, y));
    }
}
