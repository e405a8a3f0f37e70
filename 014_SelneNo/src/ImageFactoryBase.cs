/*
 * Builds nested PSD layer groups during a layout pass. Compose increments a counter and creates a
 * group named from a string-table prefix plus the new count; the first call uses 1. The group is
 * appended after the current group's children or, when no group is open, after the image's
 * top-level layers, and is then pushed. Reset pops it, so every Compose must be paired with a
 * Reset, since popping an empty stack throws.
 */
using System.Collections.Generic;

internal abstract class ImageFactoryBase : ILayoutBuilder
{
    private readonly Stack<PsdLayerGroup> _groups;
    private int _groupCounter;

    protected ImageFactoryBase()
    {
        _groups = new Stack<PsdLayerGroup>();
    }

    public abstract PsdLayer Measure(PsdImage2 image);

    public PsdLayerGroup GetLayout()
    {
        if (_groups.Count > 0)
        {
            return _groups.Peek();
        }

        return null;
    }

    protected int GetGroupCounter()
    {
        return _groupCounter;
    }

    protected void SetGroupCounter(int value)
    {
        _groupCounter = value;
    }

    protected string GetGroupName()
    {
        return StringTable.GetString(1523032750) + GetGroupCounter().ToString();
    }

    public virtual void Arrange(PsdImage2 image)
    {
    }

    public virtual void Render(PsdImage2 image)
    {
    }

    public PsdLayerGroup Compose(PsdImage2 image)
    {
        int counter = GetGroupCounter();
        SetGroupCounter(counter + 1);

        PsdLayerGroup group;
        if (_groups.Count > 0)
        {
            // The insert position equals the child count, so each new group goes last among its
            // siblings.
            group = GetLayout().InsertGroup(GetGroupName(), GetLayout().GetChildren().Length);
        }
        else
        {
            group = image.InsertLayerGroup(GetGroupName(), image.GetLayers().Length, true);
        }

        _groups.Push(group);
        return group;
    }

    public void Reset()
    {
        _groups.Pop();
    }

    public virtual void SetBounds(IPathProvider path)
    {
    }

    public virtual void SetClip(IPathProvider path)
    {
    }
}
