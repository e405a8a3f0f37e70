/// <summary>
/// Holds a name, a display name, an order number and a parent NamedItemOwner, all set by the
/// constructor and each read and replaced through its own getter and setter; no setter checks its
/// argument, and SetParent only changes this field, leaving any collection of the old or new owner
/// untouched.
/// </summary>
internal sealed class NamedItem
{
    private NamedItemOwner _parent;
    private int _order;
    private string _name;
    private string _displayName;

    public NamedItem(string name, string displayName, int order, NamedItemOwner parent)
    {
        this._name = name;
        this._displayName = displayName;
        this._order = order;
        this._parent = parent;
    }

    public string GetName()
    {
        return this._name;
    }

    public void SetName(string name)
    {
        this._name = name;
    }

    public string GetDisplayName()
    {
        return this._displayName;
    }

    public void SetDisplayName(string displayName)
    {
        this._displayName = displayName;
    }

    public int GetOrder()
    {
        return this._order;
    }

    public void SetOrder(int order)
    {
        this._order = order;
    }

    public NamedItemOwner GetParent()
    {
        return this._parent;
    }

    public void SetParent(NamedItemOwner parent)
    {
        this._parent = parent;
    }
}
