/*
 * Turns an encoded string into a table of value nodes. DecodeText maps each character above the
 * space code by subtracting its code from 159. ParseTable removes two resource substrings from the
 * decoded text, splits it on a third, and parses each piece with CreateFromSpec.
 */
using System;
using System.Collections.Generic;
using System.Text;

#region Used namespaces

using global::ZenviNor;
#endregion

internal sealed class EncodedTableReader : TextStyleParser
{
    #region Methods

    internal static Dictionary<int, ValueNode> ParseTable(string text)
    {
        string[] parts = DecodeText(text)
            .Replace(ResourceStrings2.GetString(-923330412), string.Empty)
            .Replace(ResourceStrings2.GetString(-923330462), string.Empty)
            .Split(new string[] { ResourceStrings2.GetString(-923331296) }, StringSplitOptions.RemoveEmptyEntries);

        Dictionary<int, ValueNode> table = new Dictionary<int, ValueNode>();
        for (int i = 0; i < parts.Length; i++)
        {
            ValueNode node = TextStyleParser.CreateFromSpec(parts[i]);
            if (node != null)
            {
                // Keys are piece positions counted after empty pieces are dropped, so a null node
                // leaves a gap. For example, if piece 1 of three fails to parse, the keys are 0
                // and 2.
                table.Add(i, node);
            }
        }
        return table;
    }

    internal static string DecodeText(string text)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            // Spaces and control characters pass through unchanged. A code of 100 becomes 59, and
            // codes 33 to 126 map onto the same range.
            if (ch > ' ')
            {
                builder.Append((char)(159 - ch));
            }
            else
            {
                builder.Append(ch);
            }
        }
        return builder.ToString();
    }
    #endregion
}
