/*
 * Pairs a shape, fixed at construction, with a link name that SetLinkName can replace later.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeRecord2
{
    private readonly ShapeBase mShape;

    private string mLinkName;

    internal ShapeRecord2(ShapeBase shape, string linkName)
    {
        mShape = shape;
        SetLinkName(linkName);
    }

    internal ShapeBase GetShape()
    {
        return mShape;
    }

    internal string GetLinkName()
    {
        return mLinkName;
    }

    internal void SetLinkName(string linkName)
    {
        mLinkName = linkName;
    }
}
