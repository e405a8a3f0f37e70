/// <summary>
/// Yields layout fragments for an inline at an x and y position, with properties and a bounding
/// rectangle.
/// </summary>
internal interface IFragmentSource
{
    System.Collections.Generic.IEnumerable<LayoutNode> Fragments(Inline2 inline, float x, float y, PropertyBag3 properties, System.Drawing.RectangleF bounds);
}
