/*
 * Named element with a fixed rectangle; rendering passes its name and bounds to the writer's
 * WriteItem.
 */
using System.Drawing;

internal sealed class PlacedItem : NamedElementBase
{
    private readonly RectangleF mBounds;

    public PlacedItem(string name, RectangleF bounds) : base(name)
    {
        mBounds = bounds;
    }

    public override void Render(ElementWriter2 writer)
    {
        writer.WriteItem(this.GetName(), mBounds);
    }
}
