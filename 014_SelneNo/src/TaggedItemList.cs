/*
 * Stores a list of names beside a list of expression nodes. Add keeps them paired, but AddName
 * adds a name alone, so the lists can differ in length and order. Index lookups return null out of
 * range instead of throwing. Enumerating as strings, or untyped, yields the names; as
 * ExpressionNode2 it yields the nodes.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Keeps names and nodes in two lists. Add and RemoveName change both lists.
/// </summary>
internal sealed class TaggedItemList : IStringList2, IEnumerable<string>, IEnumerable<ExpressionNode2>
{
    private List<string> _cartItems = new List<string>();
    private List<ExpressionNode2> _cookies = new List<ExpressionNode2>();

    string IStringList2.this[int index]
    {
        get { return index < 0 || index > _cartItems.Count - 1 ? null : _cartItems[index]; }
    }

    public ExpressionNode2 this[int index]
    {
        get { return index < 0 || index > _cookies.Count - 1 ? null : _cookies[index]; }
    }

    public void RemoveName(string key)
    {
        // Only the first occurrence of the name is removed, and then only the first node whose
        // GetName equals it; a name added through AddName has no node to remove.
        int index = _cartItems.IndexOf(key);
        if (index != -1)
        {
            _cartItems.RemoveAt(index);
            int nodeIndex = _cookies.FindIndex(c => c.GetName() == key);
            if (nodeIndex != -1)
            {
                _cookies.RemoveAt(nodeIndex);
            }
        }
    }

    public void AddName(string name)
    {
        // Skips names already present, unlike Add, which appends even duplicates.
        if (_cartItems.IndexOf(name) == -1)
        {
            _cartItems.Add(name);
        }
    }

    /// <summary>
    /// Counts names, not nodes.
    /// </summary>
    public long ItemCount()
    {
        return _cartItems.Count;
    }

    public bool ContainsMatch(DisplaySettings key)
    {
        // True when any node matches; names added without a node never take part.
        foreach (ExpressionNode2 t in _cookies)
        {
            if (t.Matches(key))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Joins the names with single spaces. Example: names a, b and c give "a b c".
    /// </summary>
    public string JoinedValues()
    {
        if (ItemCount() == 0)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        sb.Append(_cartItems[0]);
        for (int i = 1; i < ItemCount(); i++)
        {
            sb.Append(" ");
            sb.Append(_cartItems[i]);
        }

        return sb.ToString();
    }

    public void Add(ExpressionNode2 cookie)
    {
        _cookies.Add(cookie);
        _cartItems.Add(cookie.GetName());
    }

    public IEnumerator<string> GetEnumerator()
    {
        return _cartItems.GetEnumerator();
    }

    IEnumerator<ExpressionNode2> IEnumerable<ExpressionNode2>.GetEnumerator()
    {
        return _cookies.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
