/*
 * Wraps a list of ResourceHolder items that grows through the internal Add and is otherwise
 * read-only to callers: count, emptiness, indexed read and enumeration in insertion order.
 * ToString joins the items' string forms with single spaces, or returns a StringTable string when
 * the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class ItemCollection6 : IEnumerable<ResourceHolder>
{
    /// <summary>
    /// Item collection
    /// </summary>
    private List<ResourceHolder> items = new List<ResourceHolder>();

    public ItemCollection6()
    {
    }

    internal void Add(ResourceHolder item)
    {
        items.Add(item);
    }

    public int GetCount()
    {
        return items.Count;
    }
    
    public bool IsEmpty()
    {
        return items.Count == 0;
    }
    
    public ResourceHolder this[int index]
    {
        get
        {
            // An index outside 0 to count-1 throws ArgumentOutOfRangeException from the list.
            return items[index];
        }
    }

    public IEnumerator<ResourceHolder> GetEnumerator()
    {
        return items.GetEnumerator();
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    public override string ToString()
    {
        if (items.Count == 0)
        {
            return StringTable.GetString(1522926715);
        }

        StringBuilder builder = new StringBuilder();
        for (int index = 0; index < items.Count; index++)
        {
            builder.Append(items[index]);
            // Separators go only between items: three items a, b, c give "a b c".
            if (items.Count - 1 != index)
            {
                builder.Append(' ');
            }
        }

        return builder.ToString();
    }
}
