/// <summary>
/// Holds a ShapeProperties style and four double edge values (left, top, right and bottom), each
/// with its own getter and setter. No range or order between the edges is checked, so a right value
/// below left is stored as given.
/// </summary>
internal class CropBounds : SectionControl
{
    /// <summary>
    /// Leaves every edge at 0 and the style null until the setters run.
    /// </summary>
    public CropBounds()
    {

    }

    internal ShapeProperties GetStyle()
    {
        return this.style;
    }
    internal void SetStyle(ShapeProperties value)
    {
        this.style = value;
    }
    private ShapeProperties style;

    internal double GetLeft()
    {
        return this.left;
    }
    internal void SetLeft(double value)
    {
        this.left = value;
    }
    private double left;

    internal double GetTop()
    {
        return this.top;
    }
    internal void SetTop(double value)
    {
        this.top = value;
    }
    private double top;

    internal double GetRight()
    {
        return this.right;
    }
    internal void SetRight(double value)
    {
        this.right = value;
    }
    private double right;

    internal double GetBottom()
    {
        return this.bottom;
    }
    internal void SetBottom(double value)
    {
        this.bottom = value;
    }
    private double bottom;
}
