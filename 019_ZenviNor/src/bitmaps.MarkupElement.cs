/*
 * Holds a named list of strings built from an XMP array kind and renders it in two ways. GetName
 * produces markup with each item escaped for XML inside wrapper text, and ToString produces a
 * plain listing with the items unescaped.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class MarkupElement : INamed3
{
    protected string name;
    readonly List<string> items;
    public MarkupElement(XmpArrayKind kind, string[] values)
    {
        name = XmpValueKindNames.GetXmpTypeName(kind);
        // A null array gives an empty list. Otherwise the values are copied, so later changes to
        // the caller's array don't reach items.
        items = values == null ? new List<string>() : new List<string>(values);
    }

    public void AddItem(string item)
    {
        items.Add(item);
    }

    public string GetName()
    {
        var sb = new StringBuilder(ResourceStrings2.GetString(-923330428));
        sb.Append(name);
        sb.Append('>');
        foreach (string item in items)
        {
            sb.AppendFormat(ResourceStrings2.GetString(-923405276), ResourceStrings2.GetString(-923407876));
            sb.Append(TextSanitizer2.EscapeXml(item, false));
            sb.AppendFormat(ResourceStrings2.GetString(-923408371), ResourceStrings2.GetString(-923407876));
        }

        sb.Append(ResourceStrings2.GetString(-923405272));
        sb.Append(name);
        sb.Append('>');
        return sb.ToString();
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(ResourceStrings2.GetString(-923405249) + name + ResourceStrings2.GetString(-923305665));
        foreach (string item in items)
        {
            sb.AppendFormat(ResourceStrings2.GetString(-923309554), item);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns a new array on each call, so changing it leaves items as they are.
    /// </summary>
    public string[] GetItems()
    {
        List<string> list = new List<string>();
        foreach (string item in items)
        {
            list.Add((string)item.Clone());
        }

        return list.ToArray();
    }
}
