using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ContainerNode2 : ValueFormatter
{
    private readonly String _name;

    private readonly List<ValueFormatter> _tags;
    
    /// <summary>
    /// Creates a new <see cref="ContainerNode2"/>
    /// </summary>
    public ContainerNode2(String name)
    {
        // Null or empty names throw ArgumentException.
        if (String.IsNullOrEmpty(name))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301175));
        }

        _name = name;
        _tags = new List<ValueFormatter>();
    }

    /// <summary>
    /// Adds an item
    /// </summary>
    /// <param name="tag">item</param>
    public void Add(ValueFormatter tag)
    {
        // Null children throw, so ToString never has to handle null entries.
        if (tag == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678694));
        }

        _tags.Add(tag);
    }

    /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override String ToString()
    {
        var innerTags = new StringBuilder();
        // Children are written in insertion order, each followed by the resource separator, and
        // the text ends in '}'.
        innerTags.Append(String.Format(ResourceStrings2.GetString(-923678225), _name));
        foreach (var innerTag in _tags)
        {
            innerTags.Append(innerTag + ResourceStrings2.GetString(-923309886));
        }

        innerTags.Append('}');
        return innerTags.ToString();
    }
}
