/*
 * Adds a mutable origin point and integer index to ShapeBase2, with plain getters and setters and
 * no validation.
 */
using ZenviNor;

internal sealed class OriginIndexPair : ShapeBase2
{
    private Point origin;
    private int index;

    public Point GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(Point value)
    {
        this.origin = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }
}
