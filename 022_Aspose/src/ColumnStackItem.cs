/*
 * A layout block tagged with a column index. Each added element is placed to the right of the
 * block's current content width, and CloneBlock reports the tallest child's height.
 */
using System.Drawing;

internal sealed class ColumnStackItem : LayoutBlock
{
    private readonly int columnIndex;

    public ColumnStackItem(float offset, ColorModel colorModel, int columnIndex, PageLayoutBuilder builder) : base(offset, colorModel, builder)
    {
        this.columnIndex = columnIndex;
    }

    public int GetColumnIndex()
    {
        return columnIndex;
    }

    /// <summary>
    /// The new layer goes through Add, so it is positioned like any other element.
    /// </summary>
    public ScaledLayer AttachNewItem()
    {
        ScaledLayer layer = nodeFactory.GetActiveView().CreateLayer(this);
        Add(layer);
        return layer;
    }

    public override LayoutElement Add(LayoutElement element)
    {
        RectangleF bounds = GetBounds();
        // x is measured before base.Add, so it reflects the content width from before this element
        // joined.
        float x = bounds.X + GetContentWidth();
        LayoutElement added = base.Add(element);
        PointF location = new PointF(x, GetBounds().Y + added.GetSize().Height);
        added.SetLocation(location);
        return added;
    }

    /// <summary>
    /// Returns 0 when there are no children; children 10, 25 and 18 high give 25.
    /// </summary>
    public override float CloneBlock()
    {
        float maxHeight = 0f;
        foreach (LayoutElement child in this)
        {
            var size = child.GetSize();
            maxHeight = size.Height > maxHeight ? child.GetSize().Height : maxHeight;
        }
        return maxHeight;
    }
}
