using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Simple serializer using object field names and values.
/// </summary>
internal sealed class ObjectJsonWriter
{
    /// <summary>
    /// Separator to be used.
    /// </summary>
    public static readonly char Separator = ',';

    /// <summary>
    /// Builds a JSON-like string from an object or collection.
    /// </summary>
    /// <param name="obj">The object or collection to serialize.</param>
    /// <returns>String representation of the object.</returns>
    public static string Serialize(object obj)
    {
        // A null at the top level gives an empty string, while a null property value is written as
        // "null" by ProcessValue.
        if (obj == null)
            return string.Empty;

        Type objType = obj.GetType();

        // Any enumerable generic type is treated as a collection and written as an array.
        if (objType.IsGenericType && obj is System.Collections.IEnumerable)
        {
            StringBuilder collStrBuilder = new StringBuilder("[");

            foreach (object item in (System.Collections.IEnumerable)obj)
            {
                collStrBuilder.Append(ProcessValue(item));
                collStrBuilder.Append(Separator);
            }

            // Drops the trailing separator. An empty collection still ends in '[' here, so it
            // becomes "[]".
            if (collStrBuilder[collStrBuilder.Length - 1] == Separator)
                collStrBuilder.Remove(collStrBuilder.Length - 1, 1);

            collStrBuilder.Append(']');

            return collStrBuilder.ToString();
        }

        StringBuilder strBuilder = new StringBuilder("{");

        // GetProperties does not guarantee an order, so the order of the keys may vary.
        PropertyInfo[] props = objType.GetProperties();

        for (int i = 0; i < props.Length; i++)
        {
            PropertyInfo prop = props[i];
            object value = prop.GetValue(obj, null);

            strBuilder.AppendFormat(@"""{0}"":{1}", prop.Name, ProcessValue(value));

            // The comma goes only between properties, so there is never a trailing comma.
            if (i < props.Length - 1)
                strBuilder.Append(',');
        }

        strBuilder.Append('}');

        return strBuilder.ToString();
    }

    /// <summary>
    /// Processes a value while building object string.
    /// </summary>
    /// <param name="item">The value to process.</param>
    /// <returns>Processed value.</returns>
    private static string ProcessValue(object item)
    {
        if (item == null)
            return "null";

        if (item is string || item is Enum)
            return "\"" + EscapeValue(item.ToString()) + "\"";

        // Boolean.ToString gives "True" or "False", and lowering it gives true or false.
        if (item is bool)
            return item.ToString().ToLower();

        if (item is int || item is long || item is float || item is double || item is decimal || item is short || item is byte)
            return Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture);

        // Written with six fractional second digits.
        if (item is DateTime)
            return "\"" + (((DateTime)item).ToString("yyyy-MM-dd'T'HH':'mm':'ss.ffffffZ")) + "\"";

        // Any other type is written as a nested object or collection.
        return Serialize(item);
    }

    /// <summary>
    /// Escapes a string value.
    /// </summary>
    /// <param name="item">The string value to escape.</param>
    /// <returns>Escaped value.</returns>
    private static string EscapeValue(string item)
    {
        StringBuilder escaped = new StringBuilder();

        foreach (char c in item)
        {
            // Control characters become \u escapes; the backslash and the double quote are
            // escaped, for example a"b becomes a\"b. Other characters are copied as they are.
            if (c < ' ')
            {
                escaped.Append("\\u").Append(((int)c).ToString("x4"));
                continue;
            }

            if (c == '\\' || c == '"')
                escaped.Append('\\');

            escaped.Append(c);
        }

        return escaped.ToString();
    }
}
