internal sealed partial class NameMap<T0> where T0 : class {
    /// <summary>
    /// Forward lookup. Whether names are case-sensitive is fixed by the constructor flag.
    /// </summary>
    private readonly StringKeyedDictionary<T0> valuesByName;
    /// <summary>
    /// Reverse lookup keyed on the values' own equality, so each value can carry only one name.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<T0, string> namesByValue;

    /// <summary>
    /// Names are case-insensitive unless the other constructor is used.
    /// </summary>
    public NameMap() : this(true) {
    }

    public NameMap(bool ignoreCase) {
        valuesByName = new StringKeyedDictionary<T0>(ignoreCase);
        namesByValue = new System.Collections.Generic.Dictionary<T0, string>();
    }

    /// <summary>
    /// Both directions are filled. Adding a value that is already present makes the reverse
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    public void Add(string name, T0 value) {
        valuesByName.Add(name, value);
        namesByValue.Add(value, name);
    }

    public T0 Get(string name) {
        T0 value;
        if (!TryGetValue(name, out value)) {
            throw new System.InvalidOperationException(StringTable.cgza(1247035604));
        }
        return value;
    }

    /// <summary>
    /// A null default is not a fallback. When the name is missing and the default is null this
    /// throws, so callers get either a stored value or their own non-null default.
    /// </summary>
    public T0 GetOrDefault(string name, T0 defaultValue) {
        T0 value;
        if (TryGetValue(name, out value)) {
            return value;
        }
        if (defaultValue == null) {
            throw new System.InvalidOperationException(StringTable.cgza(1247035557));
        }
        return defaultValue;
    }

    /// <summary>
    /// Goes through bucw for the reverse lookup and throws when it reports no name.
    /// </summary>
    public string GetKey(T0 value) {
        string name;
        if (!bucw(value, out name)) {
            throw new System.InvalidOperationException(StringTable.cgza(1247035464));
        }
        return name;
    }

    /// <summary>
    /// Same rule as GetOrDefault: a missing value with a null default name throws.
    /// </summary>
    public string GetKeyOrDefault(T0 value, string defaultName) {
        string name;
        if (bucw(value, out name)) {
            return name;
        }
        if (defaultName == null) {
            throw new System.InvalidOperationException(StringTable.cgza(1247035417));
        }
        return defaultName;
    }

    /// <summary>
    /// A null name counts as absent and is never passed to ContainsKey. The out value is null
    /// whenever false is returned.
    /// </summary>
    private bool TryGetValue(string name, out T0 value) {
        if (name != null && valuesByName.ContainsKey(name)) {
            value = valuesByName[name];
            return true;
        }
        value = null;
        return false;
    }
}
