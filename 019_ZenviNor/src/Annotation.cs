/*
 * Stores an annotation's region rectangle, integer index and label on top of BoundItem, each read
 * and replaced through a plain getter and setter with no checks.
 */
using ZenviNor;

internal sealed class Annotation : BoundItem
{
    private Rectangle region;
    private int index;
    private string label;

    public Rectangle GetRegion()
    {
        return region;
    }

    public void SetRegion(Rectangle value)
    {
        region = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
