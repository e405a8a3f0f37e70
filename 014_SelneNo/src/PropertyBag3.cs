/// <summary>
/// Stores values under a category name and a key, on top of a PropertyDictionary whose categories
/// are set up by Initialize when the bag is built. Each public method first looks the category up
/// with GetDictionary, and a null result counts as an unknown category. SetValue rejects that with
/// NotSupportedException, the read methods return false or nothing, and Remove does nothing.
/// </summary>
internal sealed class PropertyBag3
{
    /// <summary>
    /// Top-level table; its values are nested PropertyDictionary instances, one entry refers back
    /// to this table itself.
    /// </summary>
    private readonly global::PropertyDictionary categories = new global::PropertyDictionary();

    public PropertyBag3()
    {
        global::PropertyBag3.Initialize(this);
    }

    public void SetValue(string item, string key, object value)
    {
        global::PropertyDictionary nameValueCollection = categories.GetDictionary(item);
        if (nameValueCollection != null)
        {
            // The indexer replaces any existing value under the key.
            nameValueCollection[key] = value;
            return;
        }

        throw new global::System.NotSupportedException(global::StringDecoder.DecodeString(312950560) + item + global::StringDecoder.DecodeString(312950577));
    }

    public bool Contains(string item, string key)
    {
        object value;
        return TryGetValue(item, key, out value);
    }

    public bool TryGetValue(string item, string key, out object value)
    {
        // value is reset first so it is null whenever the category or key is missing.
        value = null;
        global::PropertyDictionary nameValueCollection = categories.GetDictionary(item);
        return nameValueCollection != null && nameValueCollection.TryGetValue(key, out value);
    }

    /// <summary>
    /// Runs lazily: the category lookup and regex happen only when enumeration starts, so changes
    /// made before then are seen. Keys are matched through ToString.
    /// </summary>
    public global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object>> FindMatching(string item, string keyRegex)
    {
        global::PropertyDictionary nameValueCollection = categories.GetDictionary(item);
        if (nameValueCollection == null)
        {
            yield break;
        }

        global::System.Text.RegularExpressions.Regex regex = global::PropertyBag3.CreateKeyRegex(keyRegex);
        foreach (global::System.Collections.Generic.KeyValuePair<object, object> kvp in nameValueCollection)
        {
            string match = kvp.Key.ToString();
            if (regex.IsMatch(match))
            {
                yield return new global::System.Collections.Generic.KeyValuePair<string, object>(match, kvp.Value);
            }
        }
    }

    public void Remove(string item, string key)
    {
        global::PropertyDictionary dictionary = categories.GetDictionary(item);
        dictionary?.Remove((object)key);
    }

    private static global::System.Text.RegularExpressions.Regex CreateKeyRegex(string keyRegex)
    {
        // keyRegex is escaped so its characters match literally, except the two escaped sequences
        // replaced by pattern text; the result is wrapped in a fixed prefix and suffix.
        return new global::System.Text.RegularExpressions.Regex(global::StringDecoder.DecodeString(312534419) + global::System.Text.RegularExpressions.Regex.Escape(keyRegex).Replace(global::StringDecoder.DecodeString(312950487), global::StringDecoder.DecodeString(312690100)).Replace(global::StringDecoder.DecodeString(312950508), global::StringDecoder.DecodeString(312950501)) + global::StringDecoder.DecodeString(312957639));
    }

    private static void Initialize(global::PropertyBag3 bag)
    {
        global::PropertyDictionary vocabulary = bag.categories;
        // Adds four categories: one mapped to the table itself, one holding five empty nested
        // tables, and two empty tables.
        vocabulary.Add((object)global::StringDecoder.DecodeString(312950522), (object)vocabulary);
        vocabulary.Add((object)global::StringDecoder.DecodeString(312950413), (object)new global::PropertyDictionary {
            { global::StringDecoder.DecodeString(312950431), new global::PropertyDictionary() },
            { global::StringDecoder.DecodeString(312950440), new global::PropertyDictionary() },
            { global::StringDecoder.DecodeString(312950458), new global::PropertyDictionary() },
            { global::StringDecoder.DecodeString(312950343), new global::PropertyDictionary() },
            { global::StringDecoder.DecodeString(312950357), new global::PropertyDictionary() }
        });
        vocabulary.Add((object)global::StringDecoder.DecodeString(312942622), (object)new global::PropertyDictionary());
        vocabulary.Add((object)global::StringDecoder.DecodeString(312950372), (object)new global::PropertyDictionary());
    }
}
