using System.Drawing;

/// <summary>
/// Region that carries a target position and a selection flag.
/// </summary>
internal sealed class PositionedItem : RedactionRegion
{
    /// <summary>
    /// Defaults to false until the setter is called.
    /// </summary>
    private bool _isSelected;
    /// <summary>
    /// Fixed at construction. Only the selection flag can change afterwards.
    /// </summary>
    private readonly PointF _targetCoordinates;
    /// <summary>
    /// Initializes PositionedItem
    /// </summary>
    /// <param name="bounds">Area.</param>
    /// <param name="text">Text.</param>
    /// <param name="primaryColor">First color.</param>
    /// <param name="secondaryColor">Second color.</param>
    /// <param name="targetCoordinates">Target coordinates</param>
    public PositionedItem(RectangleF bounds, string text, ArgbColor3 primaryColor, ArgbColor3 secondaryColor, PointF targetCoordinates)
        : base(bounds, text, primaryColor, secondaryColor)
    {
        _targetCoordinates = targetCoordinates;
    }

    /// <summary>
    /// Passes this exact type so the visitor's PositionedItem overload is chosen.
    /// </summary>
    public override void Accept(NodeVisitor visitor)
    {
        visitor.Visit(this);
    }

    /// <summary>
    /// Indicates that the item is selected
    /// </summary>
    public bool IsSelected() { return _isSelected; }

    /// <summary>
    /// A setter overload that shares its name with the getter.
    /// </summary>
    public void IsSelected(bool value) { _isSelected = value; }

    /// <summary>
    /// Target coordinates
    /// </summary>
    public PointF GetPosition() { return _targetCoordinates; }
}
