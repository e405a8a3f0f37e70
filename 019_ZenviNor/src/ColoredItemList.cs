/*
 * Holds a list of Vector3D2 values, kept by reference, with an outline color, and passes itself to
 * a visitor in Paint.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class ColoredItemList : Painter
{
    private List<Vector3D2> items;

    private Color outlineColor;

    public ColoredItemList(List<Vector3D2> a)
    {
        this.items = a;
    }

    public Color GetOutlineColor()
    {
        return this.outlineColor;
    }

    public void SetOutlineColor(Color a)
    {
        this.outlineColor = a;
    }

    public List<Vector3D2> GetItems()
    {
        return this.items;
    }

    public void SetItems(List<Vector3D2> a)
    {
        this.items = a;
    }

    public override void Paint(IEntityVisitor a)
    {
        // The visitor's Visit overload for this type is chosen at compile time from the static
        // type of this.
        a.Visit(this);
    }
}
