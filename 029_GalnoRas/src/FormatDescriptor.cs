/// <summary>
/// Describes one file format to the rest of the program through IEntry: a fixed extension, display
/// name and path taken from the string table, no key, a list of pattern-to-index maps and an
/// extension test. Every string value comes from StringTable. GetPatterns builds a new list on each
/// call, so a caller can change the returned list without affecting later calls.
/// </summary>
internal sealed class FormatDescriptor : IEntry {
    public FormatDescriptor() {
    }
    public string GetExtension() {
        return StringTable.Lookup(678456125);
    }
    public string GetName() {
        return StringTable.Lookup(678456078);
    }
    public string GetPath() {
        return StringTable.Lookup(678456095);
    }
    /// <summary>
    /// Always null, so callers have to allow for an entry with no key.
    /// </summary>
    public string GetKey() {
        return null;
    }
    /// <summary>
    /// Puts value between two table strings; GetPatterns nests it, so Wrap(Wrap(x)) places both
    /// opening strings before x and both closing strings after it.
    /// </summary>
    private string Wrap(string value) {
        return StringTable.Lookup(678456160) + value + StringTable.Lookup(678456188);
    }
    /// <summary>
    /// Each IndexedTextMap pairs a pattern string with a map from integer index to a table string.
    /// Most maps use only index 0, one uses only 1, and two use runs starting at 1 that end at 4
    /// and at 5.
    /// </summary>
    public System.Collections.Generic.IList<IndexedTextMap> GetPatterns() {
        return new System.Collections.Generic.List<IndexedTextMap>() {
            new IndexedTextMap(StringTable.Lookup(678455978), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678455937) } }),
            new IndexedTextMap(StringTable.Lookup(678456043), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678455861) }, { 2, StringTable.Lookup(678444604) }, { 3, StringTable.Lookup(678455861) }, { 4, StringTable.Lookup(678444604) } }),
            new IndexedTextMap(StringTable.Lookup(678455833), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678455937) } }),
            new IndexedTextMap(StringTable.Lookup(678455879), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678455713) } }),
            new IndexedTextMap(StringTable.Lookup(678455688), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678433801) } }),
            new IndexedTextMap(string.Concat(Wrap(Wrap(StringTable.Lookup(678455779))), StringTable.Lookup(678438677), Wrap(StringTable.Lookup(678455779))), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678455794) }, { 2, StringTable.Lookup(678444604) }, { 3, StringTable.Lookup(678444604) }, { 4, StringTable.Lookup(678455794) }, { 5, StringTable.Lookup(678444604) } }),
            new IndexedTextMap(StringTable.Lookup(678455750), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678444604) } }),
            new IndexedTextMap(StringTable.Lookup(678455566), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678455794) } }),
            new IndexedTextMap(StringTable.Lookup(678455618), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678455437) } }),
            new IndexedTextMap(StringTable.Lookup(678455531), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678455861) } }),
            new IndexedTextMap(StringTable.Lookup(678455500), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678444611) } }),
            new IndexedTextMap(StringTable.Lookup(678455336), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678437316) } }),
            new IndexedTextMap(StringTable.Lookup(678455352), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678443799) } })
        };
    }
    /// <summary>
    /// Lowercases with ToLower, which follows the current culture, then accepts either of two table
    /// values, one of them the same entry GetExtension returns; a null argument throws
    /// NullReferenceException at the ToLower call.
    /// </summary>
    public bool IsMatch(string extension) {
        string lowered = extension.ToLower();
        if (lowered == StringTable.Lookup(678455311) || lowered == StringTable.Lookup(678456125)) {
            return true;
        }
        return false;
    }
    public override string ToString() {
        return GetName();
    }
}
