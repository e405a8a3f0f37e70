using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;

/// <summary>
/// Provides a data container for a tag written between &lt; and &gt;
/// </summary>
internal sealed class XmlTag
{
    private readonly NodeKind kind;
    private readonly string tagName;
    private readonly string tagValue;
    private readonly IList<MetadataItem> items;
    private readonly Dictionary<string, MetadataItem> itemsByName;

    /// <summary>
    /// Creates a new XmlTag instance.
    /// </summary>
    /// <param name="kind">Type of tag</param>
    /// <param name="tagName">Tag name</param>
    /// <param name="tagValue">Parameters of the tag as string</param>
    /// <param name="properties">Properties of the tag</param>
    public XmlTag(NodeKind kind, string tagName, string tagValue, IList<MetadataItem> properties)
    {
        this.kind = kind;
        // A null name is stored as empty so ToString and lookups never see null. The value may
        // stay null.
        this.tagName = tagName == null ? string.Empty : tagName;
        this.tagValue = tagValue;
        items = new List<MetadataItem>();
        itemsByName = new Dictionary<string, MetadataItem>();
        if (properties == null)
            return;
        foreach (MetadataItem item in properties)
        {
            // Null items are skipped. A null item name makes ToUpperInvariant throw.
            if (item != null)
            {
                items.Add(item);
                // Keys are upper-cased, so lookups ignore case. With duplicate names the last item
                // wins here, but all items remain in the list, so GetItemCount can exceed the
                // number of keys.
                itemsByName[item.Name.ToUpperInvariant()] = item;
            }
        }
    }

    /// <summary>
    /// Gets the kind of tag
    /// </summary>
    public NodeKind GetKind()
    {
        return kind;
    }

    /// <summary>
    /// Gets tag name
    /// </summary>
    public string GetTagName()
    {
        return tagName;
    }

    /// <summary>
    /// Gets tag parameters as string
    /// </summary>
    public string GetTagValue()
    {
        return tagValue;
    }

    /// <summary>
    /// Gets count of internal tag properties
    /// </summary>
    public int GetItemCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Gets collection of all tag properties names
    /// </summary>
    public IEnumerable<string> GetKeys()
    {
        return itemsByName.Keys;
    }

    /// <summary>
    /// Gets tag property by property index
    /// </summary>
    /// <param name="index">Zero-based index of property</param>
    /// <returns>Returns property value</returns>
    public MetadataItem this[int index]
    {
        get
        {
            if (index < 0 || index >= GetItemCount())
            {
                // The reported parameter name is "propertyIndex", not "index".
                throw new ArgumentOutOfRangeException("propertyIndex");
            }

            return items[index];
        }
    }

    /// <summary>
    /// Gets tag property by property name.
    /// Return null if property does not exist
    /// </summary>
    /// <param name="name">name of property</param>
    /// <returns>Returns property value</returns>
    public MetadataItem FindItem(string name)
    {
        // A null name throws here instead of returning null.
        string text = name.ToUpperInvariant();
        if (!itemsByName.ContainsKey(text))
        {
            return null;
        }

        return itemsByName[text];
    }

    /// <returns>Returns string representation of the tag</returns>
    public override string ToString()
    {
        // The value follows the name after a space only when non-empty. For example, Opening "p"
        // with "class=x" gives "<p class=x>". Closing ignores the value, and other kinds yield an
        // empty string.
        switch (GetKind())
        {
            case NodeKind.SelfClosing:
                if (!string.IsNullOrEmpty(GetTagValue()))
                {
                    return string.Format("<{0} {1}/>", GetTagName(), GetTagValue());
                }
                return string.Format("<{0}/>", GetTagName());
            case NodeKind.Opening:
                if (!string.IsNullOrEmpty(GetTagValue()))
                {
                    return string.Format("<{0} {1}>", GetTagName(), GetTagValue());
                }
                return string.Format("<{0}>", GetTagName());
            case NodeKind.Closing:
                return string.Format("</{0}>", GetTagName());
        }
        return "";
    }
}
