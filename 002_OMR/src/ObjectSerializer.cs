using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

internal sealed class ObjectSerializer
{
    /// <summary>
    /// Only used between items of generic collections; object members use a literal comma.
    /// </summary>
    public static readonly char Separator = ',';

    /// <summary>
    /// Writes JSON-like text. A null root gives an empty string, while a null member gives the
    /// literal null.
    /// </summary>
    public static string Serialize(object target)
    {
        if (target is null)
        {
            return string.Empty;
        }

        var targetType = target.GetType();

        // Any generic sequence is written as an array. A generic type that isn't IEnumerable, such
        // as a key-value pair, is written as an object.
        if (targetType.IsGenericType && target is IEnumerable)
        {
            var enumerableNodeBuilder = new StringBuilder("[");

            foreach (var item in target as IEnumerable)
            {
                enumerableNodeBuilder.Append(SerializeField(item));
                enumerableNodeBuilder.Append(Separator);
            }

            // Removes the trailing separator. An empty sequence gives "[]" because the last
            // character is then '['.
            if (enumerableNodeBuilder[enumerableNodeBuilder.Length - 1] == Separator)
            {
                enumerableNodeBuilder.Remove(enumerableNodeBuilder.Length - 1, 1);
            }

            enumerableNodeBuilder.Append(']');

            return enumerableNodeBuilder.ToString();
        }

        var nodeBuilder = new StringBuilder("{");

        // Only public instance properties are written, in reflection order; fields are skipped.
        var properties = targetType.GetProperties();

        for (var i = 0; i < properties.Length; i++)
        {
            var prop = properties[i];

            var value = prop.GetValue(target, null);

            nodeBuilder.AppendFormat("\"{0}\":{1}", prop.Name, SerializeField(value));

            if (i < properties.Length - 1)
            {
                nodeBuilder.Append(',');
            }
        }

        nodeBuilder.Append('}');

        return nodeBuilder.ToString();
    }

    private static string SerializeField(object o)
    {
        if (o is null)
        {
            return "null";
        }

        if (o is string)
        {
            return "\"" + EscapeQuote(o.ToString()) + "\"";
        }

        if (o is bool)
        {
            // bool.ToString gives "True"/"False", so it is lower-cased to give JSON literals.
            return o.ToString().ToLower();
        }

        if (o is int || o is long || o is float || o is double || o is decimal)
        {
            // The invariant culture keeps a decimal point under any current culture.
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        if (o is DateTime)
        {
            // Dates become quoted day-first strings, not ISO 8601.
            return "\"" + ((DateTime)o).ToString("dd-MM-yyyy HH:mm:ss") + "\"";
        }

        if (o is Enum)
        {
            // An enum is written as its underlying number.
            return ((Enum)o).ToString("D");
        }

        // Any other type is serialized again as a nested object or sequence.
        return Serialize(o);
    }

    private static string EscapeQuote(string s)
    {
        var escaped = new StringBuilder();

        // Backslash and quote are escaped, and control characters such as newlines become \u00XX.
        foreach (var c in s)
        {
            if (c < ' ')
            {
                escaped.Append("\\u").Append(((int)c).ToString("x4"));
                continue;
            }

            if (c == '\\' || c == '"')
            {
                escaped.Append('\\');
            }

            escaped.Append(c);
        }

        return escaped.ToString();
    }
}
