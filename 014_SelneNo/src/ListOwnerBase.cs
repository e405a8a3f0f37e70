using System.Collections.Generic;

[Tag]
internal abstract class ListOwnerBase
{
    private List<ITextStyleNode> items;

    public ListOwnerBase()
    {
        // The list starts empty, so GetItems returns non-null until SetItems stores null.
        items = new List<ITextStyleNode>();
    }

    /// <summary>
    /// Gets the collection of items
    /// </summary>
    public List<ITextStyleNode> GetItems()
    {
        List<ITextStyleNode> result = items;

        return result;
    }

    /// <summary>
    /// Sets the collection of items
    /// </summary>
    public void SetItems(List<ITextStyleNode> value)
    {
        // Stores the caller's list itself, so the caller's later changes show through.
        items = value;
    }
}
