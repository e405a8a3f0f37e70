/// <summary>
/// Fills a new object of a given type from text by reflection, one public property at a time. Each
/// property name becomes a key that is searched for at the top level of the text. A scalar match is
/// converted to the property's type. Failing that, a braced block after the key is deserialized
/// recursively as a nested object, and failing that, a bracketed run of braced items becomes a
/// list. MatchTopLevel serves all three lookups and skips keys nested more than one level deep.
/// </summary>
internal sealed class ObjectBinder
{
    public ObjectBinder()
    {
    }

    public static object Deserialize(string text, System.Type type)
    {
        return Deserialize(System.Text.Encoding.UTF8.GetBytes(text), type);
    }

    public static object Deserialize(byte[] data, System.Type type)
    {
        string value;
        // The type needs a public parameterless constructor, because the result is created before
        // anything is read. Properties whose key is not found keep whatever that constructor set.
        object result = System.Activator.CreateInstance(type);
        string key, text;
        foreach (System.Reflection.PropertyInfo property in type.GetProperties())
        {
            // Any exception for one property is swallowed at the end of the loop body, so a bad
            // value leaves only that property unset and the others are still read.
            try
            {
                key = ToKeyName(property.Name);
                System.Text.RegularExpressions.Match match;
                string block;
                System.Collections.Generic.List<string> items;
                object list;
                // The pattern wraps the key in fixed text, and its first capture group is the raw
                // value used below.
                string pattern = StringTable.GetString(1523553747) + key + StringTable.GetString(1523553754);
                // The bytes are decoded again for each property. Nested objects and list items
                // reach this point as their own re-encoded substrings.
                text = System.Text.Encoding.UTF8.GetString(data);
                match = MatchTopLevel(text, pattern, key);
                bool boolValue;
                object child, item;
                if (match.Success)
                {
                    value = match.Groups[1].Value;
                    int intValue;
                    long longValue;
                    decimal decimalValue;
                    System.DateTime dateValue;
                    // A value that starts and ends with the delimiter string loses one character
                    // at each end. Otherwise numeric, boolean and date literals are parsed and
                    // rewritten with ToString before the typed parsing below.
                    if (value.StartsWith(StringTable.GetString(1522944746), System.StringComparison.Ordinal) && value.EndsWith(StringTable.GetString(1522944746), System.StringComparison.Ordinal))
                    {
                        value = value.Substring(1, value.Length - 2);
                    }
                    else if (int.TryParse(value, out intValue))
                    {
                        value = intValue.ToString();
                    }
                    else if (long.TryParse(value, out longValue))
                    {
                        value = longValue.ToString();
                    }
                    else if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimalValue))
                    {
                        value = decimalValue.ToString();
                    }
                    else if (bool.TryParse(value, out boolValue))
                    {
                        value = boolValue.ToString();
                    }
                    else if (System.DateTime.TryParse(value, out dateValue))
                    {
                        value = dateValue.ToString();
                    }
                    else if (value.Equals(StringTable.GetString(1522930163), System.StringComparison.OrdinalIgnoreCase))
                    {
                        value = null;
                    }

                    if (property.PropertyType == typeof(string))
                    {
                        property.SetValue(result, (object)value, (object[])null);
                    }
                    else if (property.PropertyType == typeof(int) || property.PropertyType == typeof(int?))
                    {
                        if (int.TryParse(value, out intValue))
                        {
                            property.SetValue(result, (object)intValue, (object[])null);
                        }
                    }
                    else if (property.PropertyType == typeof(long) || property.PropertyType == typeof(long?))
                    {
                        if (long.TryParse(value, out longValue))
                        {
                            property.SetValue(result, (object)longValue, (object[])null);
                        }
                    }
                    else if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(decimal?))
                    {
                        if (decimal.TryParse(value, out decimalValue))
                        {
                            property.SetValue(result, (object)decimalValue, (object[])null);
                        }
                    }
                    else if (property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?))
                    {
                        boolValue = false;
                        if (bool.TryParse(value, out boolValue))
                        {
                            property.SetValue(result, (object)boolValue, (object[])null);
                        }
                    }
                    else if (property.PropertyType == typeof(System.DateTime) || property.PropertyType == typeof(System.DateTime?))
                    {
                        if (System.DateTime.TryParse(value, out dateValue))
                        {
                            property.SetValue(result, (object)dateValue, (object[])null);
                        }
                    }
                    else
                    {
                        System.Guid guidValue;
                        // Guid properties go through GuidParser. A property of any other type is
                        // left unset when its key matched as a scalar.
                        if ((property.PropertyType == typeof(System.Guid) || property.PropertyType == typeof(System.Guid?)) && GuidParser.TryParseGuid(value, out guidValue))
                        {
                            property.SetValue(result, (object)guidValue, (object[])null);
                        }
                    }
                }
                else
                {
                    // The block found after the key is fed back into Deserialize with the
                    // property's own type.
                    block = ExtractBlock(text, key);
                    if (!string.IsNullOrEmpty(block))
                    {
                        child = Deserialize(System.Text.Encoding.UTF8.GetBytes(block.ToString()), property.PropertyType);
                        property.SetValue(result, child, (object[])null);
                    }
                    else
                    {
                        // Each braced item is deserialized as the property type's first generic
                        // argument and added through IList. If the property type cannot be created
                        // or is not an IList, the exception is swallowed and the property stays
                        // unset.
                        items = ExtractItems(text, key);
                        if (items.Count > 0)
                        {
                            list = System.Activator.CreateInstance(property.PropertyType);
                            foreach (string entry in items)
                            {
                                item = Deserialize(System.Text.Encoding.UTF8.GetBytes(entry.ToString()), property.PropertyType.GetGenericArguments()[0]);
                                (list as System.Collections.IList).Add(item);
                            }

                            property.SetValue(result, list, (object[])null);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the brace-balanced text after the key, or an empty string when there is no top-level
    /// match. Scanning starts name.Length + 3 characters past the match start, so a match at index
    /// 10 with a four-letter name starts at 17. Characters are kept until the depth returns to
    /// zero, which includes the closing brace. If the first scanned character is not an opening
    /// brace, that single character is returned.
    /// </summary>
    internal static string ExtractBlock(string text, string name)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        try
        {
            System.Text.RegularExpressions.Match found = MatchTopLevel(text, System.Text.RegularExpressions.Regex.Escape(StringTable.GetString(1522944746) + name + StringTable.GetString(1523553704)), name);
            int start = found.Success ? found.Index : -1;
            if (start >= 0)
            {
                int index = start + name.Length + 3, depth = 0;
                for (; index < text.Length; index++)
                {
                    if (text[index] == '{')
                    {
                        depth++;
                    }

                    if (text[index] == '}')
                    {
                        depth--;
                    }

                    builder.Append(text[index]);
                    if (depth <= 0)
                    {
                        break;
                    }
                }
            }
        }
        catch
        {
        }

        return builder.ToString();
    }

    /// <summary>
    /// Collects each braced item of the bracketed list after the key, braces included. The scan
    /// ends once the bracket depth falls back to zero. Commas and anything outside braces are
    /// dropped, so [{a},{b}] yields {a} and {b}, and a list of plain numbers yields nothing.
    /// </summary>
    internal static System.Collections.Generic.List<string> ExtractItems(string text, string name)
    {
        int index, braceDepth, bracketDepth;
        System.Text.StringBuilder current;
        System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
        try
        {
            System.Text.RegularExpressions.Match found = MatchTopLevel(text, System.Text.RegularExpressions.Regex.Escape(StringTable.GetString(1522944746) + name + StringTable.GetString(1523553682)), name);
            int start = found.Success ? found.Index : -1;
            if (start >= 0)
            {
                index = start + name.Length + 3;
                bracketDepth = 0;
                braceDepth = 0;
                current = new System.Text.StringBuilder();
                for (; index < text.Length; index++)
                {
                    if (text[index] == '[')
                    {
                        bracketDepth++;
                    }

                    if (text[index] == ']')
                    {
                        bracketDepth--;
                    }

                    if (text[index] == '{')
                    {
                        braceDepth++;
                    }

                    if (text[index] == '}')
                    {
                        braceDepth--;
                    }

                    if (braceDepth > 0)
                    {
                        current.Append(text[index]);
                    }

                    // The closing brace is appended here because the depth has already reached
                    // zero, so the append above skipped it.
                    if (braceDepth <= 0 && current.Length > 0)
                    {
                        current.Append(text[index]);
                        items.Add(current.ToString());
                        current = new System.Text.StringBuilder();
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
        }

        return items;
    }

    /// <summary>
    /// Finds the first regex match whose key lies at nesting depth one or less. It counts braces
    /// and brackets before the key, ignoring those inside double quotes and any character after a
    /// backslash there. In {"a":{"b":1}} the b follows two unclosed braces, giving depth 2, so that
    /// match is passed over. If no match qualifies, the last unsuccessful Match is returned and
    /// callers see Success false.
    /// </summary>
    private static System.Text.RegularExpressions.Match MatchTopLevel(string text, string pattern, string key)
    {
        System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, pattern);
        while (match.Success)
        {
            // When the key is not found inside the matched text, IndexOf gives -1 and Max makes
            // the match start the position.
            int position = match.Index + System.Math.Max(0, match.Value.IndexOf(key, System.StringComparison.Ordinal));
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < position; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '\\')
                    {
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == '{' || c == '[')
                {
                    depth++;
                }
                else if (c == '}' || c == ']')
                {
                    depth--;
                }
            }

            if (depth <= 1)
            {
                return match;
            }

            match = match.NextMatch();
        }

        return match;
    }

    /// <summary>
    /// One fixed property name maps to a different fixed key. Every other name only has its first
    /// character lower-cased with the invariant culture, so FirstName becomes firstName and URL
    /// becomes uRL.
    /// </summary>
    private static string ToKeyName(string name)
    {
        if (name == StringTable.GetString(1523553668))
        {
            return StringTable.GetString(1523553398);
        }

        return string.Concat(char.ToLowerInvariant(name[0]).ToString(), name.Substring(1));
    }
}
