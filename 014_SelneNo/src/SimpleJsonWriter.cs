/*
 * Builds JSON-like text by reflection. ToJsonString writes any generic object as a sequence and
 * anything else as an object made of its public properties. FormatValue turns each element or
 * property value into text and calls back into ToJsonString for types it has no rule for.
 */
using System;

internal sealed class SimpleJsonWriter
{
    public static readonly char ValueSeparator = ',';

    public static string ToJsonString(object item)
    {
        if (item == null)
        {
            return string.Empty;
        }

        Type type = item.GetType();
        // Any generic type is cast to IEnumerable, so a generic type that isn't enumerable throws
        // InvalidCastException.
        if (type.IsGenericType)
        {
            System.Text.StringBuilder resultTemp = new System.Text.StringBuilder(StringTable.GetString(1522945202));
            foreach (var subItem in (System.Collections.IEnumerable)item)
            {
                resultTemp.Append(FormatValue(subItem));
                resultTemp.Append(ValueSeparator);
            }

            // Drops the separator left after the last element; an empty sequence leaves no
            // separator to drop.
            if (resultTemp[resultTemp.Length - 1] == ValueSeparator)
            {
                resultTemp.Remove(resultTemp.Length - 1, 1);
            }

            resultTemp.Append(']');
            return resultTemp.ToString();
        }
        else
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder(StringTable.GetString(1522869773));
            System.Reflection.PropertyInfo[] properties = type.GetProperties();

            // Commas go only between properties, so the last property has none after it.
            for (var i = 0; i < properties.Length; i++)
            {
                var property = properties[i];
                var value = property.GetValue(item, null);

                result.AppendFormat(StringTable.GetString(1523553379), property.Name, FormatValue(value));
                if (i < properties.Length - 1)
                {
                    result.Append(',');
                }
            }

            result.Append('}');
            return result.ToString();
        }
    }

    /// <summary>
    /// Null, strings, booleans, four numeric types and DateTime have fixed formats; any other
    /// value, including decimal or byte, is written through ToJsonString as its properties.
    /// </summary>
    private static string FormatValue(object item)
    {
        if (item == null)
        {
            return StringTable.GetString(1522930163);
        }

        if (item is string)
        {
            return StringTable.GetString(1522944746) + EscapeString(item.ToString()) + StringTable.GetString(1522944746);
        }

        if (item is bool)
        {
            // bool.ToString gives True or False, which is lowered to true or false.
            return item.ToString().ToLower();
        }

        if (item is int || item is long || item is float || item is double)
        {
            // Invariant culture keeps a dot as the decimal separator, so 1.5 stays 1.5 on any
            // machine.
            return Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture);
        }

        if (item is DateTime)
        {
            return StringTable.GetString(1522944746) + ((DateTime)item).ToString(StringTable.GetString(1523553363)) + StringTable.GetString(1522944746);
        }

        return ToJsonString(item);
    }

    private static string EscapeString(string str)
    {
        var result = new System.Text.StringBuilder();
        foreach (var ch in str)
        {
            if (ch < ' ')
            {
                result.Append("\\u").Append(((int)ch).ToString("x4"));
                continue;
            }

            if (ch == '\\' || ch == '\"')
            {
                result.Append('\\');
            }

            result.Append(ch);
        }

        return result.ToString();
    }
}
