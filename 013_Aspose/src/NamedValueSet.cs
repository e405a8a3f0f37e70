/// <summary>
/// Keeps a name, a path and a case-insensitive map of values, and renders the non-null pairs as
/// text. The public constructor requires a non-empty name and path and creates the map. The
/// parameterless internal constructor leaves every field null, so the map must be assigned before
/// ToString or SetValue is used.
/// </summary>
[Codec(MarkerKind.Keyed)]
internal class NamedValueSet : ParameterBase {
    [Exposed]
    protected internal System.Collections.Generic.Dictionary<string, object> values;
    private string name;
    private string path;
    public NamedValueSet(string name, string path) {
        // An empty string is also rejected, and it too raises ArgumentNullException.
        if (string.IsNullOrEmpty(name)) {
            throw new System.ArgumentNullException(StringTable.d(2013403543));
        }
        if (string.IsNullOrEmpty(path)) {
            throw new System.ArgumentNullException(StringTable.d(2013403546));
        }
        Name = name;
        this.Path = path;
        // OrdinalIgnoreCase makes "Key" and "KEY" the same entry, so setting one replaces the
        // other.
        values = new System.Collections.Generic.Dictionary<string, object>((System.Collections.Generic.IEqualityComparer<string>)System.StringComparer.OrdinalIgnoreCase);
    }
    [Constructor]
    internal NamedValueSet() {
    }
    [Exposed]
    public string Name {
        get {
            return name;
        }
        private set {
            name = value;
        }
    }
    [Exposed]
    public string Path {
        get {
            return this.path;
        }
        private set {
            this.path = value;
        }
    }
    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (System.Collections.Generic.KeyValuePair<string, object> entry in values) {
            if (entry.Value != null) {
                // The key, the value and a newline character are passed as the format arguments,
                // and null values are left out.
                builder.AppendFormat(StringTable.d(2013402573), (object)entry.Key, entry.Value, (object)'\n');
            }
        }
        return builder.ToString();
    }
    protected internal void SetValue(string key, object value) {
        // The indexer adds a new key or overwrites an existing one, so duplicate keys never throw.
        values[key] = value;
    }
}
