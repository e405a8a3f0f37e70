/*
 * Builds a JSON array string from list items, and wraps text in a UTF-8 MemoryStream to open a
 * Document. Each item is written through format strings from StringTable2, and its two text fields
 * are escaped by AppendEscaped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using ZenbeMex;

internal static class JsonHelper
{
    private static readonly char[] EscapedChars = new char[] { '"', '\\', '/' };

    internal static Document CreateDocument(string text)
    {
        return new Document(new MemoryStream(Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>
    /// Returns null for a null list. A comma is added only once the builder has grown past its
    /// opening text, so none comes before the first item; the array is closed with ']'.
    /// </summary>
    internal static string SerializeToJson(List<ListItemRecord> items)
    {
        if (items == null)
        {
            return null;
        }
        StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2076716280));
        int length = stringBuilder.Length;
        foreach (ListItemRecord current in items)
        {
            if (stringBuilder.Length != length)
            {
                stringBuilder.Append(',');
            }
            stringBuilder.AppendFormat(StringTable2.Lookup(-2076673223), (int)current.eihp());
            AppendEscaped(stringBuilder, current.eihq());
            stringBuilder.Append(StringTable2.Lookup(-2076673190));
            AppendEscaped(stringBuilder, current.eihr());
            stringBuilder.AppendFormat(StringTable2.Lookup(-2076673203), current.eihs(), current.eiht());
        }
        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Appends text, then walks it from the end, inserting a backslash before each double quote,
    /// backslash or slash. Going backwards keeps the earlier insert positions valid; for example,
    /// a"b becomes a\"b.
    /// </summary>
    private static void AppendEscaped(StringBuilder builder, string text)
    {
        int start = builder.Length;
        builder.Append(text);
        int index = text.Length;
        while (true)
        {
            if (index == 0)
            {
                return;
            }
            index = text.LastIndexOfAny(EscapedChars, index - 1);
            if (index == -1)
            {
                return;
            }
            builder.Insert(start + index, '\\');
        }
    }
}
