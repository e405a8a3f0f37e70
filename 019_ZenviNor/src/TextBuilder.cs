/*
 * Builds a text clause about a node from a string table, with all fixed text taken from
 * ResourceStrings2. When the table holds strings, it writes a formatted list of them, a joining
 * fragment, the node and a closing string. With no strings, it writes the node and a different
 * ending.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class TextBuilder
{
    public static string BuildClause(StringTable4 table, ContainerNode2 node)
    {
        if (table == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678341));
        }
        if (node == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678400));
        }
        StringBuilder stringBuilder = new StringBuilder();
        if (table.GetStrings().Count > 0)
        {
            stringBuilder.Append(FormatDependents(table.GetStrings()));
            stringBuilder.Append(FormatDependency());
            // Append(object) writes node.ToString().
            stringBuilder.Append(node);
            stringBuilder.Append(ResourceStrings2.GetString(-923678379));
        }
        else
        {
            stringBuilder.Append(node);
            stringBuilder.Append(ResourceStrings2.GetString(-923678456));
        }
        return stringBuilder.ToString();
    }

    private static string FormatDependents(ICollection<string> items)
    {
        // Each item goes through one format string, with a separator for all but the last. Three
        // items get separators after the first and second only.
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923677960));
        int num = 0;
        foreach (string item in items)
        {
            bool flag = num < items.Count - 1;
            stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923677995), item, flag ? ResourceStrings2.GetString(-923330500) : string.Empty));
            num++;
        }
        stringBuilder.Append(ResourceStrings2.GetString(-923678042));
        return stringBuilder.ToString();
    }

    private static string FormatDependency()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923678035));
        return stringBuilder.ToString();
    }
}
