/*
 * Reads a flat subset of JSON text into a new instance of a given type by matching each public
 * property against the text by pattern, without a tokenizer. Deserialize walks the properties,
 * uses MatchTopLevel to find a scalar value for the camel-cased name, and converts it to the
 * property's type. When no scalar matches, it falls back to ExtractTemplateBlock for a nested
 * object or ExtractTemplateBlocks for a list of objects, then recurses into each block with the
 * property's type. Keys inside nested containers are ignored at each level, so every recursion
 * only sees its own block's keys.
 */
using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Class for the Deserializing
/// </summary>
internal sealed class ObjectBinder
{
    /// <summary>
    /// Deserializes an object from <code>json</code>
    /// </summary>
    /// <param name="json">The json.</param>
    /// <param name="type">The type</param>
    public static object Deserialize(string json, Type type)
    {
        return Deserialize(Encoding.UTF8.GetBytes(json), type);
    }

    /// <summary>
    /// Deserializes an object from <code>obj</code>
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="type">The type</param>
    public static object Deserialize(byte[] obj, Type type)
    {
        // Runs outside the per-property try, so a type without a public parameterless constructor
        // makes the exception reach the caller.
        var result = Activator.CreateInstance(type);
        foreach (var prop in type.GetProperties())
        {
            // Any exception only skips this property, which keeps the value the constructor gave
            // it; the other properties are still read.
            try
            {
                var name = ToCamelCase(prop.Name);

                var regex = StringDecoder.DecodeString(313146699) + name + StringDecoder.DecodeString(313146688);
                // The text is rebuilt from the bytes for every property; a nested call gets only
                // its own block, re-encoded as UTF-8.
                var stringObj = System.Text.Encoding.UTF8.GetString(obj);
                var match = MatchTopLevel(stringObj, regex, name);
                if (match.Success)
                {
                    // Group 1 of the built pattern holds the raw value text.
                    var value = match.Groups[1].Value;
                    int intTest;
                    long longTest;
                    decimal decimalTest;
                    bool boolTest;
                    DateTime dateTest;

                    // Cast to correct type
                    if (value.StartsWith(StringDecoder.DecodeString(312678077), StringComparison.Ordinal) && value.EndsWith(StringDecoder.DecodeString(312678077), StringComparison.Ordinal))
                    {
                        // Drops one character from each end, so a quoted value skips the numeric
                        // and other checks below.
                        value = value.Substring(1, value.Length - 2);
                    }
                    else if (int.TryParse(value, out intTest))
                    {
                        // Re-formatting normalizes the text, for example "007" becomes "7", which
                        // a string property then receives. Order matters: int is tried before
                        // long, and long before decimal, so "12" is not treated as a decimal.
                        value = intTest.ToString();
                    }
                    else if (long.TryParse(value, out longTest))
                    {
                        // Reached only for integers outside the int range, such as 3000000000.
                        value = longTest.ToString();
                    }
                    else if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalTest))
                    {
                        // Parsed with the invariant culture but written back with the current
                        // culture, and the decimal branch below also parses with the current
                        // culture.
                        value = decimalTest.ToString();
                    }
                    else if (bool.TryParse(value, out boolTest))
                    {
                        value = boolTest.ToString();
                    }
                    else if (DateTime.TryParse(value, out dateTest))
                    {
                        value = dateTest.ToString();
                    }
                    else if (value.Equals(StringDecoder.DecodeString(312692139), StringComparison.OrdinalIgnoreCase))
                    {
                        // Matching the decoded marker in any letter case clears the value; a
                        // string property then gets null, and the typed branches fail to parse and
                        // leave the property unchanged.
                        value = null;
                    }

                    if (prop.PropertyType == typeof(string))
                    {
                        prop.SetValue(result, value, null);
                        continue;
                    }
                    else if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(int?))
                    {
                        // A failed parse, including a null value, leaves the property unchanged. A
                        // stripped quoted number like 12 still parses here.
                        if (int.TryParse(value, out intTest))
                        {
                            prop.SetValue(result, intTest, null);
                        }

                        continue;
                    }
                    else if (prop.PropertyType == typeof(long) || prop.PropertyType == typeof(long?))
                    {
                        if (long.TryParse(value, out longTest))
                        {
                            prop.SetValue(result, longTest, null);
                        }

                        continue;
                    }
                    else if (prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(decimal?))
                    {
                        if (decimal.TryParse(value, out decimalTest))
                        {
                            prop.SetValue(result, decimalTest, null);
                        }

                        continue;
                    }
                    else if (prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?))
                    {
                        boolTest = false;
                        if (bool.TryParse(value, out boolTest))
                        {
                            prop.SetValue(result, boolTest, null);
                        }

                        continue;
                    }
                    else if (prop.PropertyType == typeof(DateTime) || prop.PropertyType == typeof(DateTime?))
                    {
                        if (DateTime.TryParse(value, out dateTest))
                        {
                            prop.SetValue(result, dateTest, null);
                        }

                        continue;
                    }
                    else if (prop.PropertyType == typeof(Guid) || prop.PropertyType == typeof(Guid?))
                    {
                        // The value is assigned only when GuidParser reports success.
                        if (GuidParser.TryParseGuid(value, out Guid guidTest))
                        {
                            prop.SetValue(result, guidTest, null);
                        }

                        continue;
                    }
                }
                else
                {
                    // Complex type
                    var nestedObject = ExtractTemplateBlock(stringObj, name);
                    if (!string.IsNullOrEmpty(nestedObject))
                    {
                        // Recurses with the property's own type, so that type also needs a
                        // parameterless constructor, or the exception is caught and the property
                        // is skipped.
                        var inner = Deserialize(Encoding.UTF8.GetBytes(nestedObject.ToString()), prop.PropertyType);
                        prop.SetValue(result, inner, null);
                    }
                    else
                    {
                        // Array?
                        var objects = ExtractTemplateBlocks(stringObj, name);
                        if (objects.Count > 0)
                        {
                            // The property type must be constructible, expose a first generic
                            // argument and implement IList, as List<T> does; otherwise the
                            // exception is caught and the property stays unset.
                            var list = Activator.CreateInstance(prop.PropertyType);
                            foreach (var o in objects)
                            {
                                var inner = Deserialize(
                                    Encoding.UTF8.GetBytes(o.ToString()),
                                    prop.PropertyType.GetGenericArguments()[0]);
                                (list as IList).Add(inner);
                            }

                            prop.SetValue(result, list, null);
                        }
                    }
                }
            }
            catch
            {
                /*Do Nothing*/
            }
        }

        // Properties with no matching key, or whose value failed to convert, keep their
        // constructed values.
        return result;
    }

    /// <summary>
    /// Extracts single <code>object</code> from input <code>string</code> and omit nesting
    /// </summary>
    /// <param name="input">the input</param>
    /// <param name="name">name of object to be extracted</param>
    internal static string ExtractTemplateBlock(string input, string name)
    {
        var builder = new StringBuilder();

        try
        {
            // Only a key of the top-level object is used, not one inside a nested object or list.
            var found = MatchTopLevel(input, Regex.Escape(StringDecoder.DecodeString(312678077) + name + StringDecoder.DecodeString(313146738)), name);
            // A failed match gives -1, so an empty string is returned, which Deserialize treats as
            // no nested object.
            var start = found.Success ? found.Index : -1;
            if (start >= 0)
            {
                // Pass the name tag
                var i = start + name.Length + 3;

                // Opening and closing curly bracket counter for nesting
                var nest = 0;

                // Braces are counted from the character after the key. For the input {"b":{"c":1}}
                // the count goes 1, 2, 1, 0 and stops on the last brace, returning the whole
                // block. If that first character is not a brace, the count is 0 at once and only
                // that one character is returned.
                while (i < input.Length)
                {
                    if (input[i] == '{')
                    {
                        nest++;
                    }

                    if (input[i] == '}')
                    {
                        nest--;
                    }

                    builder.Append(input[i]);

                    // The check comes after the append, so the closing brace is part of the
                    // result.
                    if (nest <= 0)
                    {
                        break;
                    }

                    i++;
                }
            }
        }
        catch
        {
            /*Do Nothing*/
        }

        return builder.ToString();
    }

    /// <summary>
    /// Extracts array of <code>objects</code> from input <code>string</code> and omit nesting
    /// </summary>
    /// <param name="input">the input</param>
    /// <param name="name">name of the object array to be extracted</param>
    internal static List<string> ExtractTemplateBlocks(string input, string name)
    {
        var objects = new List<string>();

        try
        {
            // Same top-level rule, with a different decoded suffix after the name.
            var found = MatchTopLevel(input, Regex.Escape(StringDecoder.DecodeString(312678077) + name + StringDecoder.DecodeString(313146632)), name);
            var start = found.Success ? found.Index : -1;

            if (start >= 0)
            {
                // Pass the name tag
                var i = start + name.Length + 3;

                // Opening and closing bracket counters for nesting
                var nestArray = 0;
                var nest = 0;

                var builder = new StringBuilder();

                while (i < input.Length)
                {
                    if (input[i] == '[')
                    {
                        nestArray++;
                    }

                    if (input[i] == ']')
                    {
                        nestArray--;
                    }

                    if (input[i] == '{')
                    {
                        nest++;
                    }

                    if (input[i] == '}')
                    {
                        nest--;
                    }

                    // Characters are kept only inside an object, so commas and whitespace between
                    // elements are dropped.
                    if (nest > 0)
                    {
                        builder.Append(input[i]);
                    }

                    // On the brace that closes an element, nest is 0 and the append above was
                    // skipped, so the brace is added here. For [{"x":1},{"x":2}] this yields
                    // {"x":1} and {"x":2}, then the closing square bracket ends the loop.
                    if (nest <= 0 && builder.Length > 0)
                    {
                        builder.Append(input[i]);
                        objects.Add(builder.ToString());
                        builder = new StringBuilder();
                    }

                    if (nestArray <= 0)
                    {
                        break;
                    }

                    i++;
                }
            }
        }
        catch
        {
            /*Do Nothing*/
        }

        return objects;
    }

    /// <summary>
    /// Returns the first regex match whose key lies at depth one or less, meaning inside the
    /// outermost object or in no container at all. If none qualifies, the last, failed match is
    /// returned, and callers check Success.
    /// </summary>
    private static Match MatchTopLevel(string input, string regex, string name)
    {
        var match = Regex.Match(input, regex);
        while (match.Success)
        {
            // The name's offset within the matched text marks the key position; if the name is not
            // found there, the match start is used.
            var position = match.Index + Math.Max(0, match.Value.IndexOf(name, StringComparison.Ordinal));
            var nest = 0;
            var quoted = false;
            for (var i = 0; i < position; i++)
            {
                // Brackets inside quoted strings are not counted, and a backslash skips the
                // escaped character so an escaped quote does not end the string.
                if (quoted)
                {
                    if (input[i] == '\\')
                    {
                        i++;
                    }
                    else if (input[i] == '"')
                    {
                        quoted = false;
                    }
                }
                else if (input[i] == '"')
                {
                    quoted = true;
                }
                else if (input[i] == '{' || input[i] == '[')
                {
                    nest++;
                }
                else if (input[i] == '}' || input[i] == ']')
                {
                    nest--;
                }
            }

            // For {"a":{"n":1},"n":2} with name n, the first match sits at depth 2 and is skipped;
            // the second sits at depth 1 and is returned.
            if (nest <= 1)
            {
                return match;
            }

            match = match.NextMatch();
        }

        return match;
    }

    /// <summary>
    /// Lower cases first letter of parameter
    /// </summary>
    /// <param name="name">parameter name</param>
    private static string ToCamelCase(string name)
    {
        // One decoded property name is mapped to a fixed decoded key instead of the general rule.
        if (name == StringDecoder.DecodeString(313146654))
        {
            return StringDecoder.DecodeString(313146668);
        }

        // Only the first character is lowered, so UserName becomes userName and URL becomes uRL.
        return char.ToLowerInvariant(name[0]) + name.Substring(1);
    }
}
