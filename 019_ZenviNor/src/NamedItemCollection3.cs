using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;


internal sealed class NamedItemCollection3 : ImageOperation
{
    /// <summary>
    /// The collection of item entries, keyed by label.
    /// </summary>
    private readonly Dictionary<string, AnnotationItem> items;

    private string name;

    private ItemOwner owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:NamedItemCollection3" /> class.
    /// </summary>
    public NamedItemCollection3() : base(CodecKind2.Items)
    {
        // Labels are compared ordinal and ignoring case, so "A" and "a" collide.
        this.items = new Dictionary<string, AnnotationItem>(StringComparer.OrdinalIgnoreCase);
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string a)
    {
        this.name = a;
    }

    public ItemOwner GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(ItemOwner a)
    {
        this.owner = a;
    }

    /// <summary>
    /// Gets the items of the collection.
    /// </summary>
    public AnnotationItem[] GetItems()
    {
        // Dictionary enumeration order is not guaranteed to match insertion order.
        List<AnnotationItem> list = new List<AnnotationItem>(this.GetCount());
        foreach (AnnotationItem current in this.items.Values)
        {
            list.Add(current);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Gets the count of item entries.
    /// </summary>
    /// <value>
    /// The count of items.
    /// </value>
    public int GetCount()
    {
        return this.items.Keys.Count;
    }

    /// <summary>
    /// Adds item <paramref name="item" />.
    /// </summary>
    /// <param name="item">Added item.</param>
    /// <exception cref="T:System.ArgumentNullException"><paramref name="item" /> is null</exception>
    public void Add(AnnotationItem item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923412571));
        }
        // Items need a non-empty label because it is the dictionary key.
        if (string.IsNullOrEmpty(item.GetLabel()))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923412566), ResourceStrings2.GetString(-923412580));
        }
        // Duplicate labels, ignoring case, are rejected with the label appended to the message
        // instead of being replaced.
        if (this.items.ContainsKey(item.GetLabel()))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923412639) + item.GetLabel(), ResourceStrings2.GetString(-923412641));
        }
        this.items.Add(item.GetLabel(), item);
    }

    /// <summary>
    /// Removes the item with specified name <paramref name="name" />.
    /// </summary>
    /// <param name="name">Specified name.</param>
    /// <exception cref="T:System.ArgumentException">Name is null or empty</exception>
    public bool Remove(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923412566), ResourceStrings2.GetString(-923412700));
        }
        // Returns false when no item has that label.
        return this.items.Remove(name);
    }
}
