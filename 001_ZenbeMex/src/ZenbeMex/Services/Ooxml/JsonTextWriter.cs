/*
 * Serializes values to a JSON-style string by reflection. ToJson writes any generic type as a list
 * of items and any other type as its public properties. Each item or property value goes through
 * FormatValue, which covers null, strings, bools, four numeric types and DateTime, and sends
 * anything else back into ToJson. As a result, nested objects and lists recurse through both
 * methods.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace ZenbeMex.Services.Ooxml;

internal sealed class JsonTextWriter
{
    /// <summary>
    /// The same separator is appended after each list item and then checked when trimming the last
    /// one.
    /// </summary>
    public static readonly char ItemSeparator = ',';

    public static string ToJson(object value)
    {
        // A null top-level value yields an empty string, while a null nested value goes through
        // FormatValue instead.
        if (value == null)
        {
            return string.Empty;
        }

        Type type = value.GetType();
        if (type.IsGenericType)
        {
            StringBuilder listBuilder = new StringBuilder(YFP.O(-745958281));
            foreach (object item in (IEnumerable)value)
            {
                listBuilder.Append(JsonTextWriter.FormatValue(item));
                // Each item is followed by a separator, and the trailing one is removed below. For
                // example, items 1 and 2 give "1,2," and then "1,2" before the closing bracket.
                listBuilder.Append(JsonTextWriter.ItemSeparator);
            }

            if (listBuilder[listBuilder.Length - 1] == JsonTextWriter.ItemSeparator)
            {
                listBuilder.Remove(listBuilder.Length - 1, 1);
            }

            listBuilder.Append(']');
            return listBuilder.ToString();
        }

        StringBuilder objectBuilder = new StringBuilder(YFP.O(-745955408));
        PropertyInfo[] properties = type.GetProperties();
        for (int index = 0; index < properties.Length; index++)
        {
            PropertyInfo property = properties[index];

            object propertyValue = property.GetValue(value, null);
            objectBuilder.AppendFormat(YFP.O(-746265861), property.Name, JsonTextWriter.FormatValue(propertyValue));
            // Commas between properties are decided by index rather than trimmed afterwards, so an
            // object with no properties gets none.
            if (index < properties.Length - 1)
            {
                objectBuilder.Append(',');
            }
        }

        objectBuilder.Append('}');
        return objectBuilder.ToString();
    }
    private static string FormatValue(object value)
    {
        if (value == null)
        {
            return YFP.O(-745843643);
        }

        if (value is string)
        {
            return YFP.O(-745852737) + JsonTextWriter.Escape(value.ToString()) + YFP.O(-745852737);
        }

        if (value is bool)
        {
            // bool.ToString gives "True" or "False", which is lowered to true or false.
            return value.ToString().ToLower();
        }

        // Only int, long, float and double match here. Other numeric types, such as decimal or
        // short, fall through to ToJson.
        if (value is int or long or float or double)
        {
            // Numbers use the invariant culture, so the decimal separator is always a point.
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        if (value is DateTime)
        {
            return YFP.O(-745852737) + ((DateTime)value).ToString(YFP.O(-746265877)) + YFP.O(-745852737);
        }

        // Nested objects and generic collections recurse here, so output depth follows the object
        // graph.
        return JsonTextWriter.ToJson(value);
    }

    private static string Escape(string text)
    {
        StringBuilder builder = new StringBuilder();
        string source = text;
        for (int index = 0; index < source.Length; index++)
        {
            char ch = source[index];
            // Control characters become \u escapes, and backslash and double quote are escaped, so
            // a"b becomes a\"b. Other characters pass through unchanged.
            if (ch < ' ')
            {
                builder.Append("\\u").Append(((int)ch).ToString("x4"));
                continue;
            }

            if (ch == '\\' || ch == '"')
            {
                builder.Append('\\');
            }

            builder.Append(ch);
        }

        return builder.ToString();
    }
}
