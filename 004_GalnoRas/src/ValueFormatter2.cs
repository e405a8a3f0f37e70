/*
 * Turns a value into invariant-culture text for display. Arrays become a bracketed,
 * comma-separated list, and other values use their formatted string. Any result is cut to 32767
 * characters, and null input returns null.
 */
using System;

/// <exclude />
internal sealed class ValueFormatter2
{
    internal string FormatValue(object value)
    {
        string result = null;
        if (value != null)
        {
        	Type type = value.GetType();
            if (type.IsArray)
            {
                Array arr = (Array) value;
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                // An empty array produces no brackets and an empty result.
                if (arr.Length > 0)
                {
                    str.Append('[');

                    for (var i = 0; i < arr.Length; i++)
                    {
                        object val = arr.GetValue(i);
                        str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0},", val);
                        // The break stops the list after at most twelve elements. For example, an
                        // array of 0 to 19 gives "[0,1,...,11,...]" once the last comma is
                        // trimmed.
                        if (i > 10)
                        {
                            str.Append("...,");
                            break;
                        }
                    }
                    // Removes the trailing comma left by the last appended item before the closing
                    // bracket is added.
                    --str.Length;
                    str.Append(']');
                }
                result = str.ToString();
            }
            else
            {
                result = System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", value);
            }

            // The limit caps any result at 32767 characters; longer text keeps only its first
            // 32767 characters.
            if (result.Length > 32767)
            {
                result = result.Substring(0, 32767);
            }
        }
        return result;
    }
}
