using System.Collections.Generic;

/// <summary>
/// Collection of registered values by key.
/// </summary>
public sealed class ServiceRegistry
{
    /// <summary>
    /// Registered values.
    /// </summary>
    private System.Collections.Generic.Dictionary<Lc, Ac> entries;

    /// <summary>
    /// Initializes a new instance of the ServiceRegistry class.
    /// </summary>
    public ServiceRegistry()
    {
        this.entries = new System.Collections.Generic.Dictionary<Lc, Ac>();
    }

    /// <summary>
    /// Adds a value to the collection or replaces the existing one.
    /// </summary>
    /// <param name="key"> Key </param>
    /// <param name="value"> Value </param>
    public void Register(Lc key, Ac value)
    {
        Ac ac;
        // Replaces an existing value or adds a new one; a null key throws from the dictionary.
        if (this.entries.TryGetValue(key, out ac))
        {
            this.entries[key] = value;
            return;
        }
        this.entries.Add(key, value);
    }

    /// <summary>
    /// Returns the value corresponding to the supplied key
    /// </summary>
    /// <param name="key"> Key </param>
    public Ac Find(Lc key)
    {
        Ac ac = null;
        // A missing key returns null instead of throwing.
        this.entries.TryGetValue(key, out ac);
        return ac;
    }

    /// <summary>
    /// Returns a boolean value determines whether the supplied value is exist in the collection
    /// </summary>
    /// <param name="value"> Search key </param>
    public bool Contains(string value)
    {
        foreach (Ac ac in this.entries.Values)
        {
            foreach (string text in ac.iab())
            {
                // Case-insensitive, culture-aware match over every string of every value, so cost
                // grows with all values, not keys.
                if (string.Compare(value, text, true) == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the string of the first value in the collection
    /// </summary>
    public string GetFirstValue()
    {
        // Dictionary order is not defined, so which value comes first should not be relied on; an
        // empty registry returns null.
        foreach (Ac ac in this.entries.Values)
        {
            return ac.d();
        }
        return null;
    }
}
