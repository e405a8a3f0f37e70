/// <summary>
/// Keeps named byte arrays in a dictionary. Add stores or overwrites an entry by name, and lookups
/// return the array itself or a MemoryStream over it. FindMatching returns every stored name that
/// matches a pattern, which MatchesPattern turns into a case-insensitive regular expression.
/// </summary>
internal sealed class ResourceStore {
    private System.Collections.Generic.Dictionary<string, byte[]> entries = new System.Collections.Generic.Dictionary<string, byte[]>();
    public ResourceStore() {
    }
    public void Add(string name, byte[] data) {
        // Indexer assignment replaces an existing entry with the same name instead of throwing, as
        // Dictionary.Add would.
        entries[name] = data;
    }
    internal string[] FindMatching(string pattern) {
        // Case-insensitive matching is always requested here. The result follows the dictionary's
        // key enumeration order, and an empty array comes back when nothing matches.
        return System.Linq.Enumerable.ToList<string>(System.Linq.Enumerable.Where<string>(entries.Keys, key => MatchesPattern(key, pattern, true))).ToArray();
    }
    /// <summary>
    /// The MemoryStream wraps the stored array itself, so it cannot grow. A name that is not stored
    /// throws KeyNotFoundException, as GetBytes does.
    /// </summary>
    internal System.IO.MemoryStream OpenStream(string name) {
        return new System.IO.MemoryStream(entries[name]);
    }
    internal byte[] GetBytes(string name) {
        return entries[name];
    }
    private static bool MatchesPattern(string text, string pattern, bool ignoreCase) {
        // The pattern is regex-escaped first so that its characters match literally. Two escaped
        // sequences are then replaced with regex fragments, and the result is wrapped in a fixed
        // prefix and suffix.
        string regex = ResourceStrings2.GetString(-923319957) + System.Text.RegularExpressions.Regex.Escape(pattern).Replace(ResourceStrings2.GetString(-923274190), ResourceStrings2.GetString(-923274183)).Replace(ResourceStrings2.GetString(-923274240), ResourceStrings2.GetString(-923333581)) + ResourceStrings2.GetString(-923331288);
        System.Text.RegularExpressions.RegexOptions options = ignoreCase ? System.Text.RegularExpressions.RegexOptions.IgnoreCase : System.Text.RegularExpressions.RegexOptions.None;
        return System.Text.RegularExpressions.Regex.IsMatch(text, regex, options);
    }
    internal bool Contains(string name) {
        return entries.ContainsKey(name);
    }
}
