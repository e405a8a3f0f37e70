using System.Collections.Generic;

/// <summary>
/// Data type for language alternative property values.
/// </summary>
internal sealed class ChildItem
{
    /// <summary>
    /// cultures maps a culture id to its first value. cultureObjects is used only as a set of all
    /// values; its ints are always 0.
    /// </summary>
    private Dictionary<int, string> cultures = new Dictionary<int, string>();
    private Dictionary<string, int> cultureObjects = new Dictionary<string, int>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildItem"/> class.
    /// </summary>
    public ChildItem()
    {
    }

    internal ChildItem(string value) : this()
    {
        // A single value is stored under culture 1033.
        Add(value, 1033);
    }

	/// <summary>
	/// Determines whether this instance is empty.
	/// </summary>
	/// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
	public bool IsEmpty()
    {
        return this.cultures.Count == 0;
    }

    /// <summary>
    /// Set values
    /// </summary>
    /// <exception cref="RenderException2">Lang Alt value must be specified</exception>
    public void Add(string value, int culture)
    {
        if (value == null)
        {
            throw new RenderException2("Lang Alt value must be specified");
        }

        // The first value for a culture wins; later values for it are ignored here. Those later
        // values still enter the name set, so Contains can be true for a value that GetName never
        // returns.
        if (!this.cultureObjects.ContainsKey(value))
        {
            this.cultureObjects.Add(value, 0);
        }

        if (!this.cultures.ContainsKey(culture))
        {
            this.cultures.Add(culture, value);
        }
    }

    /// <summary>
    /// Sets the specified language.
    /// </summary>
    /// <param name="language">The language.</param>
    internal void AddRecord(NameTable.NameRecord language)
    {
        // Records with a null value are skipped silently, whereas Add throws for null.
        if (language.getValue() != null)
        {
            if (!this.cultureObjects.ContainsKey(language.getValue()))
            {
                this.cultureObjects.Add(language.getValue(), 0);
            }

            if (!this.cultures.ContainsKey((int)language.getId()))
            {
                this.cultures.Add((int)language.getId(), language.getValue());
            }
        }
    }

    /// <summary>
    /// Check for key
    /// </summary>
    /// <param name="key">The key to check</param>
	/// <returns><c>true</c> if contains key; otherwise, <c>false</c>.</returns>
	public bool Contains(string key)
    {
        return this.cultureObjects.ContainsKey(key);
    }

    /// <summary>
    /// Gets the keys.
    /// </summary>
    /// <returns>
    /// Collection
    /// </returns>
    public string[] GetNames()
    {
        string[] keys = new string[this.cultureObjects.Keys.Count];
        int i = 0;
        foreach (string key in this.cultureObjects.Keys)
        {
            keys[i++] = key;
        }

        return keys;
    }

    /// <summary>
    /// Gets the string.
    /// </summary>
    /// <returns></returns>
    public string GetPreferredName()
    {
        string value = string.Empty;
        // The first listed id met in dictionary order wins. Without one, the first non-empty value
        // is returned, and an empty string when there are no values.
        foreach (int culture in this.cultures.Keys)
        {
            if (string.IsNullOrEmpty(value))
            {
                value = this.cultures[culture];
            }

            if (culture == 1033 ||
                culture == 3081 ||
                culture == 2057 ||
                culture == 4105 ||
                culture == 5129)
            {
                return this.cultures[culture];
            }
        }

        return value;
    }

    /// <summary>
    /// Gets the cultures.
    /// </summary>
    /// <returns>
    /// Collection of cultures
    /// </returns>
    public int[] GetLcids()
    {
        List<int> result = new List<int>();
        foreach (int culture in this.cultures.Keys)
        {
            result.Add(culture);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Gets the the specified culture value.
    /// </summary>
    /// <param name="culture">The culture.</param>
    public string GetName(int culture)
    {
        // An unknown culture gives an empty string, never null.
        if (!this.cultures.ContainsKey(culture))
        {
            return string.Empty;
        }

        return this.cultures[culture];
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        // Reference-based, which matches Equals for anything that is not a string.
        return base.GetHashCode();
    }

    /// <summary>
    /// Compared with a string, an item is equal when that string is any of its stored values. A
    /// null item equals only a null string.
    /// </summary>
    public static bool operator ==(ChildItem a, string b)
    {
        if (((object)a) != null)
        {
            return a.Equals(b);
        }

        return (b == null);
    }

    public static bool operator ==(string a, ChildItem b)
    {
        if (((object)b) != null)
        {
            return b.Equals(a);
        }

        return (a == null);
    }

    public static bool operator !=(ChildItem a, string b)
    {
        if (((object)a) != null)
        {
            return !a.Equals(b);
        }

        return (b != null);
    }

    public static bool operator !=(string a, ChildItem b)
    {
        if (((object)b) != null)
        {
            return !b.Equals(a);
        }

        return (a != null);
    }

    public override bool Equals(object obj)
    {
        string sValue = obj as string;
        if (sValue != null)
        {
            return Contains(sValue);
        }

        // Anything other than a string compares by reference.
        return (this as object) == obj;
    }
}
