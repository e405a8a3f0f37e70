using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Fills objects from text where each scalar property appears as ASPOSE_START_OBJECT_name:value
/// followed by ASPOSE_END_OBJECT_. Nested objects use braces and lists use brackets after the same
/// start marker.
/// </summary>
internal sealed class TemplateBinder
{
    public TemplateBinder()
    {
    }

    /// <summary>
    /// The string is encoded as UTF-8 and then decoded again by the byte overload.
    /// </summary>
    public static object Deserialize(string json, Type type)
    {
        return Deserialize(Encoding.UTF8.GetBytes(json), type);
    }

    public static object Deserialize(byte[] data, Type type)
    {
        // The target type needs a public parameterless constructor. Without one, GetConstructor
        // returns null and this call throws before any property is read.
        object result = type.GetConstructor(Type.EmptyTypes).Invoke(null);

        foreach (var propertyInfo in type.GetProperties())
        {
            // An exception while reading one property is swallowed and that property keeps its
            // default, so bad input never aborts the whole object.
            try
            {
                string propName = ToCamelCase(propertyInfo.Name);
                // Names are looked up in camel case, so Id is read from "id". The lazy match stops
                // at the first end marker, and '.' does not match a newline, so a value spanning
                // lines is not found here.
                string regexValue = "ASPOSE_START_OBJECT_" + propName + ":(.+?)ASPOSE_END_OBJECT_";
                string valueOfProp = Encoding.UTF8.GetString(data);
                Match regValue = Regex.Match(valueOfProp, regexValue);
                if (regValue.Success)
                {
                    string value = regValue.Groups[1].Value;

                    // The scalar text is normalised first. Surrounding quotes are removed,
                    // numbers, booleans and dates are reformatted with the current culture, and
                    // null in any letter case becomes a null value. Int is tried before long, so
                    // 42 takes the int branch and 5000000000 the long branch.
                    if (value.StartsWith("\"", StringComparison.Ordinal) &&
                        value.EndsWith("\"", StringComparison.Ordinal))
                    {
                        value = value.Substring(1, value.Length - 2);
                    }
                    else if (int.TryParse(value, out int intValue))
                    {
                        value = intValue.ToString();
                    }
                    else if (long.TryParse(value, out long longValue))
                    {
                        value = longValue.ToString();
                    }
                    else if (decimal.TryParse(value, out decimal decimalValue))
                    {
                        value = decimalValue.ToString();
                    }
                    else if (bool.TryParse(value, out bool boolValue))
                    {
                        value = boolValue.ToString();
                    }
                    else if (DateTime.TryParse(value, out DateTime dateTimeValue))
                    {
                        value = dateTimeValue.ToString();
                    }
                    else if (value.Equals("null", StringComparison.OrdinalIgnoreCase))
                    {
                        value = null;
                    }

                    // Only string, int, long, decimal, bool, DateTime and Guid properties and
                    // their nullable forms are set from scalar text. A value that fails to parse
                    // leaves the property untouched.
                    if (propertyInfo.PropertyType == typeof(string))
                    {
                        propertyInfo.SetValue(result, value, null);
                    }
                    else if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
                    {
                        if (int.TryParse(value, out int intValue))
                        {
                            propertyInfo.SetValue(result, intValue, null);
                        }
                    }
                    else if (propertyInfo.PropertyType == typeof(long) || propertyInfo.PropertyType == typeof(long?))
                    {
                        if (long.TryParse(value, out long longValue))
                        {
                            propertyInfo.SetValue(result, longValue, null);
                        }
                    }
                    else if (propertyInfo.PropertyType == typeof(decimal) ||
                                propertyInfo.PropertyType == typeof(decimal?))
                    {
                        if (decimal.TryParse(value, out decimal decimalValue))
                        {
                            propertyInfo.SetValue(result, decimalValue, null);
                        }
                    }
                    else if (propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
                    {
                        if (bool.TryParse(value, out bool booleanValue))
                        {
                            propertyInfo.SetValue(result, booleanValue, null);
                        }
                    }
                    else if (propertyInfo.PropertyType == typeof(DateTime) ||
                                propertyInfo.PropertyType == typeof(DateTime?))
                    {
                        if (DateTime.TryParse(value, out DateTime dateTime))
                        {
                            propertyInfo.SetValue(result, dateTime, null);
                        }
                    }
                    else if (propertyInfo.PropertyType == typeof(Guid) || propertyInfo.PropertyType == typeof(Guid?))
                    {
                        if (GuidParser.TryParseGuid(value, out Guid guidValue))
                        {
                            propertyInfo.SetValue(result, guidValue, null);
                        }
                    }
                }
                else
                {
                    // Only reached when no scalar marker matched. A brace section is tried before
                    // a bracket list.
                    string valueOfPropObject = ExtractSection(valueOfProp, propName);
                    if (!string.IsNullOrEmpty(valueOfPropObject))
                    {
                        // Nested objects follow the same rules, so they also need a parameterless
                        // constructor.
                        var parsedObjectOfProp = Deserialize(Encoding.UTF8.GetBytes(valueOfPropObject.ToString()), propertyInfo.PropertyType);
                        propertyInfo.SetValue(result, parsedObjectOfProp, null);
                    }
                    else
                    {
                        var valueOfPropArrayOfObjects = ExtractList(valueOfProp, propName);
                        if (valueOfPropArrayOfObjects.Count > 0)
                        {
                            // The property type must have a parameterless constructor, implement
                            // IList and have a generic argument giving the item type. Otherwise
                            // the exception is swallowed and the property is skipped.
                            var list = propertyInfo.PropertyType.GetConstructor(Type.EmptyTypes).Invoke(null);
                            foreach (var item in valueOfPropArrayOfObjects)
                            {
                                Type itemType = propertyInfo.PropertyType.GetGenericArguments()[0];
                                var parsedObject = Deserialize(Encoding.UTF8.GetBytes(item.ToString()), itemType);
                                (list as IList).Add(parsedObject);
                            }
                            propertyInfo.SetValue(result, list, null);
                        }
                    }
                }
            }
            catch
            {
                continue;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Returns the text after the object marker up to the character that brings brace depth to zero
    /// or below, or an empty string when the marker is missing. Braces inside quoted values are
    /// counted too.
    /// </summary>
    internal static string ExtractSection(string json, string name)
    {
        StringBuilder value = new StringBuilder();
        // A null input throws inside the try and yields an empty string.
        try
        {
            int start = json.IndexOf("ASPOSE_START_OBJECT_" + name + ":{", StringComparison.Ordinal);
            if (start >= 0)
            {
                int index = start + "ASPOSE_START_OBJECT_".Length + name.Length + 1;
                int depth = 0;
                for (; index < json.Length; index++)
                {
                    if (json[index] == '{')
                    {
                        depth++;
                    }

                    if (json[index] == '}')
                    {
                        depth--;
                    }

                    value.Append(json[index]);
                    if (depth <= 0)
                    {
                        break;
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return value.ToString();
    }

    /// <summary>
    /// Collects each brace-delimited list item as separate text, including both braces, and stops
    /// at the character that brings bracket depth to zero or below. Items that are not objects,
    /// such as numbers, produce nothing, so such lists come back empty.
    /// </summary>
    internal static List<string> ExtractList(string json, string name)
    {
        List<string> listValues = new List<string>();
        try
        {
            int start = json.IndexOf("ASPOSE_START_OBJECT_" + name + ":[", StringComparison.Ordinal);
            if (start >= 0)
            {
                int index = start + "ASPOSE_START_OBJECT_".Length + name.Length + 1;
                int braceDepth = 0;
                int bracketDepth = 0;
                StringBuilder value = new StringBuilder();
                for (; index < json.Length; index++)
                {
                    if (json[index] == '[')
                    {
                        bracketDepth++;
                    }

                    if (json[index] == ']')
                    {
                        bracketDepth--;
                    }

                    if (json[index] == '{')
                    {
                        braceDepth++;
                    }

                    if (json[index] == '}')
                    {
                        braceDepth--;
                    }

                    if (braceDepth > 0)
                    {
                        value.Append(json[index]);
                    }

                    if (braceDepth <= 0 && value.Length > 0)
                    {
                        value.Append(json[index]);
                        listValues.Add(value.ToString());
                        value = new StringBuilder();
                    }

                    if (bracketDepth <= 0)
                    {
                        break;
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return listValues;
    }

    /// <summary>
    /// Reads one flat object into a dictionary, guessing each value's type. Null or empty input
    /// gives an empty dictionary.
    /// </summary>
    public static Dictionary<string, object> ParseKeyValues(string json)
    {
        var properties = new Dictionary<string, object>();
        if (string.IsNullOrEmpty(json))
        {
            return properties;
        }

        // Trim the JSON string to remove the opening and closing braces
        var trimmedJson = json.Trim();
        if (trimmedJson.StartsWith("{", StringComparison.Ordinal))
        {
            trimmedJson = trimmedJson.Substring(1);
        }

        if (trimmedJson.EndsWith("}", StringComparison.Ordinal))
        {
            trimmedJson = trimmedJson.Substring(0, trimmedJson.Length - 1);
        }

        // Pairs are split on every comma, so values must not contain commas or nested objects.
        string[] pairs = trimmedJson.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

        // Iterate through each pair and split into key and value
        foreach (string pair in pairs)
        {
            // Only the first colon separates key and value, so "t":"12:30" keeps 12:30 as the
            // value.
            int indexOfColon = pair.IndexOf(':');
            if (indexOfColon >= 0)
            {
                string key = pair.Substring(0, indexOfColon).Trim().Trim('"');
                string value = pair.Substring(indexOfColon + 1).Trim();

                // Quotes are removed before the type checks, so "\"5\"" comes back as the int 5,
                // not a string.
                if (value.StartsWith("\"", StringComparison.Ordinal) && value.EndsWith("\"", StringComparison.Ordinal))
                {
                    value = value.Substring(1, value.Length - 2);
                }

                object typedValue = value;
                // Check value type
                if (int.TryParse(value, out int intValue))
                {
                    typedValue = intValue;
                }
                else if (long.TryParse(value, out long longValue))
                {
                    typedValue = longValue;
                }
                else if (double.TryParse(value, out double doubleValue))
                {
                    typedValue = doubleValue;
                }
                else if (bool.TryParse(value, out bool boolValue))
                {
                    typedValue = boolValue;
                }
                else if (DateTime.TryParse(value, out DateTime dateTimeValue))
                {
                    typedValue = dateTimeValue;
                }
                else if (value.Equals("null", StringComparison.OrdinalIgnoreCase))
                {
                    typedValue = null;
                }

                // A repeated key keeps its last value.
                properties[key] = typedValue;
            }
        }

        return properties;
    }

    private static string ToCamelCase(string name)
    {
        if (name == "NumberFormat")
        {
            return "numberFormat";
        }

        // Lowercases only the first character: ID becomes iD. An empty name throws.
        return char.ToLowerInvariant(name[0]) + name.Substring(1);
    }
}
