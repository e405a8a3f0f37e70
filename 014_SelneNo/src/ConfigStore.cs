/*
 * Stores settings as values in named sections, each a PropertyDictionary nested in one root
 * dictionary. The constructor builds the sections. SetValue writes only into a section that
 * GetNested finds and throws otherwise, while the read, match and remove calls treat an unknown
 * section as having no keys. MatchKeys turns a key pattern into a regular expression and yields
 * matching entries lazily.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class ConfigStore
{
    private readonly PropertyDictionary sections = new PropertyDictionary();

    public ConfigStore()
    {
        Initialize(this);
    }

    public void SetValue(string section, string key, object value)
    {
        PropertyDictionary dictionary = sections.GetNested(section);
        if (dictionary != null)
        {
            dictionary[key] = value;

            return;
        }

        // Unknown sections are refused with NotSupportedException rather than created.
        throw new System.NotSupportedException(StringTable.GetString(1522703498) + section + StringTable.GetString(1522704229));
    }
    
    public bool HasValue(string section, string key)
    {
        object value;
        return TryGetValue(section, key, out value);
    }

    public bool TryGetValue(string section, string key, out object value)
    {
        // Cleared first so that value is null when the section is unknown.
        value = null;
        PropertyDictionary dictionary = sections.GetNested(section);
        return dictionary != null && dictionary.TryGetValue(key, out value);
    }
    
    /// <summary>
    /// Runs lazily: the section lookup and the regex build happen on the first MoveNext, not at the
    /// call, and an unknown section yields nothing.
    /// </summary>
    public IEnumerable<KeyValuePair<string, object>> MatchKeys(string section, string keyPattern)
    {
        PropertyDictionary dictionary = sections.GetNested(section);
        if (dictionary == null)
        {
            yield break;
        }

        Regex regex = CreateKeyRegex(keyPattern);
        foreach (KeyValuePair<object, object> pair in dictionary)
        {
            // Keys are compared by their ToString form, so non-string keys can match too.
            string key = pair.Key.ToString();
            if (regex.IsMatch(key))
            {
                // The yielded value is the stored value of the entry.
                yield return new KeyValuePair<string, object>(key, pair.Value);
            }
        }
    }

    public void RemoveValue(string section, string key)
    {
        PropertyDictionary dictionary = sections.GetNested(section);
        if (dictionary != null)
        {
            dictionary.Remove(key);
        }
    }

    private static Regex CreateKeyRegex(string pattern)
    {
        // Escapes the pattern so its regex metacharacters match literally, then replaces two
        // escaped tokens with regex fragments and wraps the result in a prefix and suffix, all
        // taken from StringTable.
        return new Regex(StringTable.GetString(1522907461) + Regex.Escape(pattern).Replace(StringTable.GetString(1522704223), StringTable.GetString(1522932884)).Replace(StringTable.GetString(1522704198), StringTable.GetString(1522704201)) + StringTable.GetString(1522664311));
    }

    private static void Initialize(ConfigStore store)
    {
        PropertyDictionary root = store.sections;
        // Registers the root as an entry of itself, so the root dictionary holds a reference to
        // its own instance.
        root.Add(StringTable.GetString(1522704176), root);

        PropertyDictionary target = root;
        string name = StringTable.GetString(1522704161);
        PropertyDictionary nested = new PropertyDictionary();
        nested.Add(StringTable.GetString(1522704151), new PropertyDictionary());
        nested.Add(StringTable.GetString(1522704130), new PropertyDictionary());
        nested.Add(StringTable.GetString(1522704368), new PropertyDictionary());
        nested.Add(StringTable.GetString(1522704367), new PropertyDictionary());
        nested.Add(StringTable.GetString(1522704345), new PropertyDictionary());
        // This top-level entry holds five empty child dictionaries; the two entries added after it
        // are empty sections.
        target.Add(name, nested);

        root.Add(StringTable.GetString(1522694565), new PropertyDictionary());
        root.Add(StringTable.GetString(1522704334), new PropertyDictionary());
    }
}
