using System;
using System.Collections.Generic;

//This is a dictionary class that also maps each value back to its key.
internal sealed partial class BidirectionalLookup<T> where T : class
{
    /// <summary>
    /// Forward map from key to value; key matching follows the case sensitivity passed to the
    /// constructor.
    /// </summary>
    private readonly LookupTable2<T> mRegisteredDocs;
    /// <summary>
    /// Reverse map from value to key, compared by the value's own equality, so each value can be
    /// registered under one key only.
    /// </summary>
    private readonly Dictionary<T, string> mRegisteredDocKeys;

    /// <summary>
    /// Keys are case sensitive by default.
    /// </summary>
    public BidirectionalLookup() : this(caseSensitive: true)
    {
    }

    public BidirectionalLookup(bool caseSensitive)
    {
        mRegisteredDocs = new LookupTable2<T>(caseSensitive);
        mRegisteredDocKeys = new Dictionary<T, string>();
    }

    /// <summary>
    /// Adds an item with the provided key and value to the dictionary. No special sync mechanism is applied, the caller should do it.
    /// </summary>
    /// <param name="key">The key of the element to add.</param>
    /// <param name="val">The value of the element to add.</param>
    public void Add(string key, T val)
    {
        mRegisteredDocKeys.Add(val, key);
        try
        {
            mRegisteredDocs.Add(key, val);
        }
        catch
        {
            mRegisteredDocKeys.Remove(val);
            throw;
        }
    }

    /// <summary>
    /// Gets the item with the provided key. Throws exception if element is missing.
    /// </summary>
    /// <param name="key">The key of the element to fetch.</param>
    /// <returns>The fetched element.</returns>
    public T Get(string key)
    {
        if (TryGetValue(key, out T result))
        {
            return result;
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2076876236));
    }

    /// <summary>
    /// Gets the item with the provided key or return default value if item does not exist.
    /// </summary>
    /// <param name="key">The key of the element to fetch.</param>
    /// <param name="defaultValue">The default value of element.</param>
    /// <returns>Return fetched element or default value.</returns>
    public T GetOrDefault(string key, T defaultValue)
    {
        if (TryGetValue(key, out T result))
        {
            return result;
        }

        // A null default is treated as a failure rather than returned, so this method never
        // returns null.
        if (defaultValue == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076876219));
        }

        return defaultValue;
    }

    /// <summary>
    /// Gets a key of element if exist or throws exception if element is missing.
    /// </summary>
    /// <param name="val">The element to fetch.</param>
    /// <returns>The fetched element.</returns>
    public string GetName(T val)
    {
        if (TryGetKeyOf(val, out string result))
        {
            return result;
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2076876120));
    }

    /// <summary>
    /// Gets a key of element if exist or return default value if element is missing.
    /// </summary>
    /// <param name="val">The element to fetch.</param>
    /// <param name="defaultKey">The default value of key.</param>
    /// <returns>Return key of element if exist or default value if element is missing.</returns>
    public string GetNameOrDefault(T val, string defaultKey)
    {
        if (TryGetKeyOf(val, out string result))
        {
            return result;
        }

        // A null default key throws, so this method never returns null.
        if (defaultKey == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076876039));
        }

        return defaultKey;
    }

    private bool TryGetValue(string key, out T value)
    {
        // A null key is reported as missing instead of being passed to the table.
        if (key != null && mRegisteredDocs.ContainsKey(key))
        {
            value = mRegisteredDocs[key];
            return true;
        }

        value = default(T);
        return false;
    }
}
