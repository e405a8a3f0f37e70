/*
 * Pairs a NodeWriter2 with a lock flag fixed at construction. The selection flag starts false and
 * is the only mutable state.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Saving;
using System.Drawing.Drawing2D;

internal sealed class SelectableItem
{
    private readonly NodeWriter2 node;

    private readonly bool isLocked;

    private bool isSelected;

    public SelectableItem(NodeWriter2 writer, bool locked)
    {
        node = writer;
        isLocked = locked;
    }

    public NodeWriter2 GetNode()
    {
        return node;
    }

    public bool IsLocked()
    {
        return isLocked;
    }

    public bool IsSelected()
    {
        return isSelected;
    }

    public void SetSelected(bool selected)
    {
        isSelected = selected;
    }
}
