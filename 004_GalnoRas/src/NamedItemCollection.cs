/*
 * Holds stylesheets keyed by GetStylesheetName, always starting with one non-null sheet, and turns
 * them into LinkRecord resources in collection order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class NamedItemCollection : KeyedCollection<String, CssStyleSheet>
{
    internal NamedItemCollection(CssStyleSheet first)
    {
        if (first == null)
            throw new ArgumentNullException("first");

        Add(first);
    }

    /// <summary>
    /// KeyedCollection throws ArgumentException when a second sheet returns a name already in the
    /// collection.
    /// </summary>
    protected override string GetKeyForItem(CssStyleSheet item)
    {
        return item.GetStylesheetName();
    }

    internal List<LinkRecord> CreateResults(FormatOptions options)
    {
        var resources = new List<LinkRecord>(Count);
        foreach (var sheet in this)
        {
            resources.Add(sheet.ToResource(options));
        }

        return resources;
    }
}
