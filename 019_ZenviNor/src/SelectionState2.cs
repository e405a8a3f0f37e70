/*
 * Keeps a StyledEntity owner, five flags and a list of BaseLayer items. The constructor installs
 * an empty list and sets ready before calling InitializeDefaults, so that method already sees
 * both. The flags can be read publicly but set only from inside the class. GetItems returns a new
 * array and SetItems copies into a new list, so neither exposes the stored list, while ItemList
 * hands the live list to internal callers.
 */
using System.Collections.Generic;

[StringValue]
internal sealed partial class SelectionState2
{
    public bool IsReady()
    {
        return ready;
    }

    private void SetReady(bool value)
    {
        ready = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    private void SetLocked(bool value)
    {
        locked = value;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    private void SetDirty(bool value)
    {
        dirty = value;
    }

    public bool IsExpanded()
    {
        return expanded;
    }

    private void SetExpanded(bool value)
    {
        expanded = value;
    }

    public bool IsSelected()
    {
        return selected;
    }

    private void SetSelected(bool value)
    {
        selected = value;
    }

    public BaseLayer[] GetItems()
    {
        return ItemList().ToArray();
    }

    public void SetItems(BaseLayer[] value)
    {
        // A null array makes the List constructor throw ArgumentNullException, leaving the current
        // list in place.
        SetItemList(new System.Collections.Generic.List<BaseLayer>(value));
    }

    internal System.Collections.Generic.List<BaseLayer> ItemList()
    {
        return items;
    }

    private void SetItemList(System.Collections.Generic.List<BaseLayer> value)
    {
        items = value;
    }

    internal SelectionState2(StyledEntity owner)
    {
        this.owner = owner;
        SetItemList(new System.Collections.Generic.List<BaseLayer>());
        SetReady(true);
        InitializeDefaults();
    }

    private readonly StyledEntity owner;
    private bool ready;
    private bool locked;
    private bool dirty;
    private bool expanded;
    private bool selected;
    private System.Collections.Generic.List<BaseLayer> items;
}
