/// <summary>
/// A layout node that keeps a row index and places each element it adds at x = box X +
/// __n6f0bb359befad9dae429805e() and y = box Y + the element's padding andb(); its total width is
/// the largest andb() among its elements.
/// </summary>
internal sealed class ColumnLayoutNode : LayoutNode2
{
    private readonly int rowIndex;

    public ColumnLayoutNode(float size, Color4 color, int rowIndex, ElementBuilder builder)
        : base(size, color, builder)
    {
        this.rowIndex = rowIndex;
    }

    public int GetRowIndex()
    {
        return this.rowIndex;
    }

    public abah __n930eedb62033427f053f9f1a()
    {
        abah result = this.style.Document().__n0f4a98099f44c6b3a4bf7275(this);
        this.__nacdd304cc0797874be2f1408(result);
        return result;
    }

    public override PlacedElement __nacdd304cc0797874be2f1408(PlacedElement element)
    {
        float x = this.GetBoundingBox().GetX() + this.__n6f0bb359befad9dae429805e();
        PlacedElement placed = base.__nacdd304cc0797874be2f1408(element);
        placed.SetPosition(new Offset2D(x,
            this.GetBoundingBox().GetY() + placed.GetPadding().andb()));
        return placed;
    }

    public override float GetTotalWidth()
    {
        float width = 0.0f;
        // Starts from 0, so with no elements, or only negative andb() values, the width is 0;
        // andb() values 3, 7 and 5 give 7.
        foreach (PlacedElement element in this)
            width = element.GetPadding().andb() <= width
                ? width
                : element.GetPadding().andb();
        return width;
    }
}
