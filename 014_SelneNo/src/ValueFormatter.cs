/*
 * Turns values into text: strings and enum names are quoted, floats rounded, bools lowercased,
 * named elements shown by name or else by document, arrays bracketed recursively, and anything
 * else shown by ToString.
 */
using System;

internal abstract class ValueFormatter
{
    protected string FormatValue(object value)
    {
        // Null values throw ArgumentNullException, including null array elements reached through
        // FormatArray.
        if (value == null) {
            throw new ArgumentNullException("value");
        }
        if (value is string) {
            return Quote((string)value);
        }
        if (value is float) {
            return FormatFloat((float)value);
        }
        if (value is bool) {
            return value.ToString().ToLower();
        }
        if (value is NamedElement) {
            return FormatElement((NamedElement)value);
        }
        Type type = value.GetType();
        if (type.IsEnum) {
            return Quote(value.ToString().ToLower());
        }
        if (type.IsArray) {
            return "[" + FormatArray((Array)value) + "]";
        }
        return value.ToString();
    }

    protected string FormatArray(Array array)
    {
        if (array == null) {
            throw new ArgumentNullException("array");
        }
        var text = new System.Text.StringBuilder();
        foreach (object item in array)
        {
            // The separator goes before a space, so the first item also gets a leading space:
            // elements 1 and 2 become " 1, 2", and FormatValue wraps that as "[ 1, 2]".
            var separator = (text.Length > 0) ? "," : string.Empty;
            text.AppendFormat("{0} {1}", separator, FormatValue(item));
        }
        return text.ToString();
    }

    private static string FormatFloat(float value)
    {
        // Rounds to five decimals in double precision and formats with the invariant culture, so
        // 0.1f prints as 0.1 rather than the extra digits it gains when widened to double.
        return Math.Round(value, 5).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    private static string Quote(string value)
    {
        char c = (value.Contains("\"")) ? '"' : '\'';
        return string.Format("{0}{1}{0}", c, value);
    }

    private static string FormatElement(NamedElement element)
    {
        NamedElement current = element;

        if (!string.IsNullOrEmpty(current.GetName()))
        {
            NamedElement named = current;
            return named.GetName();
        }

        NamedElement unnamed = current;
        return unnamed.GetDocument().ToString();
    }
}
