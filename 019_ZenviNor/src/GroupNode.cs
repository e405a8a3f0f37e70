/*
 * Tree node in a drawing that keeps a list of items and a list of child nodes, plus label,
 * description and tag strings. SetOrigin pushes an origin into every item and then calls SetOrigin
 * on every child, while Translate touches only the direct items. AddItems and AddChildren create
 * their lists on first use, and GetStyle turns the description into a colour. Accept hands the
 * node to a visitor, which receives it through its Visit method.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class GroupNode : IDrawingNode
{
    private string label;
    private string description;
    private List<IRelatedItems> items;
    private List<IDrawingNode> children;
    private string tag;

    /// <summary>
    /// The list is stored as the same reference, not copied, and may be null; SetOrigin and
    /// Translate need it to be non-null.
    /// </summary>
    public GroupNode(List<IRelatedItems> items)
    {
        SetItems(items);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetLabel()
    {
        return label;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLabel(string value)
    {
        label = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        return description;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDescription(string value)
    {
        description = value;
    }

	/// <summary>
	/// Compares the description against each resource key in turn with ordinal, case-sensitive
	/// string equality; the first match wins, and any text that matches none falls back to Blue.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public ArgbColor3 GetStyle()
    {
        string text = GetDescription();

        if (text == ResourceStrings2.GetString(-923465304))
            return ArgbColor3.Brown;

        if (text == ResourceStrings2.GetString(-923465286))
            return ArgbColor3.CornflowerBlue;

        if (text == ResourceStrings2.GetString(-923465334))
            return ArgbColor3.DarkRed;

        if (text == ResourceStrings2.GetString(-923307813))
            return ArgbColor3.LightGray;

        if (text == ResourceStrings2.GetString(-923465316))
            return ArgbColor3.BurlyWood;

        if (text == ResourceStrings2.GetString(-923465358))
            return ArgbColor3.Gray;

        if (text == ResourceStrings2.GetString(-923465406))
            return ArgbColor3.DarkGoldenrod;

        return ArgbColor3.Blue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public List<IRelatedItems> GetItems()
    {
        return items;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetItems(System.Collections.Generic.List<IRelatedItems> value)
    {
        items = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public List<IDrawingNode> GetChildren()
    {
        return children;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetChildren(System.Collections.Generic.List<IDrawingNode> value)
    {
        children = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTag()
    {
        return tag;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTag(string value)
    {
        tag = value;
    }

    public void SetOrigin(Vector34 origin)
    {
	    // Items are iterated with no null check while children are checked, so the items list must
	    // be set before this call.
	    foreach (IRelatedItems figure in GetItems())
		{
			figure.SetOrigin(origin);
		}

		if (GetChildren() != null)
		{
			foreach (var child in GetChildren())
			{
				child.SetOrigin(origin);
			}
		}
    }

    public void SetRange(string a, string b)
    {
	    SetLabel(a);
	    SetDescription(b);
    }

    public void AddItems(System.Collections.Generic.List<IRelatedItems> a)
    {
	    // Null or empty input returns early without creating the list, so GetItems can still
	    // return null afterwards.
	    if (a == null || a.Count == 0)
	    {
		    return;
	    }

	    if (GetItems() == null)
	    {
		    SetItems(new List<IRelatedItems>());
	    }

	    GetItems().AddRange(a);
    }

    public void AddChildren(System.Collections.Generic.List<IDrawingNode> a)
    {
	    if (a == null || a.Count == 0)
	    {
		    return;
	    }

	    if (GetChildren() == null)
	    {
		    SetChildren(new List<IDrawingNode>());
	    }

	    GetChildren().AddRange(a);
    }

    public void Translate(Vector34 origin, Vector34 a)
    {
		// Each item is cast to IObserverBase, which throws InvalidCastException if an item does
		// not implement it; children are not translated.
		foreach (IRelatedItems item in GetItems())
		{
			((IObserverBase)item).Translate(origin, a);
		}
    }

	public void Accept(global::VisitorBase visitor)
	{
		// A null visitor is ignored rather than raising an error.
		if (visitor == null)
		{
			return;
		}
		visitor.Visit(this);
	}
}
