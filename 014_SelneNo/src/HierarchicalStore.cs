using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class HierarchicalStore
{
    private readonly dza sections = new dza();

    public HierarchicalStore()
    {
        Initialize(this);
    }

    /// <summary>
    /// Sets value of certain parameter under certain section.
    /// </summary>
    /// <param name="parentId">Section, which parameter should be modified.</param>
    /// <param name="key">Key, which is supposed to be modified.</param>
    /// <param name="value">New value for parameter.</param>
    /// <exception cref="System.NotSupportedException">Thrown if section does not support value assignment.</exception>
    public void SetValue(string parentId, string key, object value)
    {
        // A section must already exist; this method never creates one, so unknown sections throw
        // rather than being added.
        dza section = sections.apol(parentId);
        if (section != null)
        {
            section[key] = value;
        }
        else
        {
            throw new System.NotSupportedException("Settings are not supported for section: " + parentId + ".");
        }
    }

    /// <summary>
    /// Tries to get value of certain parameter.
    /// </summary>
    /// <param name="parentId">Section, which parameter should be read.</param>
    /// <param name="key">Key to get value for.</param>
    /// <returns>True if value successfully read, false otherwise.</returns>
    public bool Contains(string parentId, string key)
    {
        object value;
        return this.TryGetValue(parentId, key, out value);
    }

    /// <summary>
    /// Gets value of certain parameter if it could be successfully found under certain section.
    /// </summary>
    /// <param name="parentId">Section, which parameter should be read.</param>
    /// <param name="key">Parameter key to get value for.</param>
    /// <param name="value">Storage for result.</param>
    /// <returns>True if value successfully read, false otherwise.</returns>
    public bool TryGetValue(string parentId, string key, out object value)
    {
        // The out value is cleared first so callers see null whenever the section or key is
        // missing.
        value = null;
        dza section = sections.apol(parentId);
        return section != null && section.TryGetValue(key, out value);
    }

    /// <summary>
    /// Returns enumerator for certain section, which only iterates through items matching filter.
    /// </summary>
    /// <param name="parentId">Section to enumerate.</param>
    /// <param name="key">Wildcard filter for those keys, which should be reported.</param>
    /// <returns>Enumerator of matched parameters key-value pairs.</returns>
    public IEnumerable<KeyValuePair<string, object>> FindMatchingEntries(string parentId, string key)
    {
        dza section = sections.apol(parentId);
        if (section == null)
            yield break;

        // The regex is built only after a section is found; an unknown section yields nothing
        // instead of throwing, unlike SetValue.
        var regex = WildcardToRegex(key);
        foreach (var item in section)
        {
            // Keys are compared through ToString(), so the filter applies to the text form of each
            // key.
            string stringKey = item.Key.ToString();
            if (!regex.IsMatch(stringKey))
                continue;
            yield return new KeyValuePair<string, object>(stringKey, item.Value);
        }
    }

    /// <summary>
    /// Removes value of certain parameter from certain section.
    /// </summary>
    /// <param name="parentId">Section, which parameter should be removed from.</param>
    /// <param name="key">Parameter key to remove.</param>
    public void Remove(string parentId, string key)
    {
        // Removing from an unknown section is silently ignored, matching the non-throwing read
        // methods.
        dza section = sections.apol(parentId);
        if (section != null)
        {
            section.Remove(key);
        }
    }

    private static Regex WildcardToRegex(string pattern)
    {
        // Every character is escaped first, so only "*" (any run, including empty) and "?"
        // (exactly one character) act as wildcards. Anchoring makes the whole key match: "X*"
        // matches "XUnit" but not "UnitX".
        return new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$");
    }

    private static void Initialize(HierarchicalStore store)
    {
        var settings = store.sections;
        // "Self" is registered as the root collection itself, so that section id refers back to
        // the top-level sections.
        settings.Add("Self", settings);
        // The only sections that accept values are the ones registered here; Density starts with
        // five nested entries.
        settings.Add("Density", new dza()
        {
            {
                "XResolution",
                new dza()
            },
            {
                "YResolution",
                new dza()
            },
            {
                "XUnit",
                new dza()
            },
            {
                "YUnit",
                new dza()
            },
            {
                "Unit",
                new dza()
            }
        });
        settings.Add("Info", new dza());
        settings.Add("Compatibility", new dza());
    }
}
