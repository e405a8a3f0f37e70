using System.Collections.Generic;

/// <summary>
/// Stores entries keyed by a string.
/// </summary>
internal sealed class ResultRegistry
{
    private readonly Dictionary<string, FieldContext> mEntries = new Dictionary<string, FieldContext>();

    /// <summary>
    /// Gets the entry stored under the empty key, or the empty entry when there is none.
    /// </summary>
    internal FieldContext GetDefaultEntry()
    {
        FieldContext entry;
        // The empty string is an ordinary key here. When it is absent, FieldContext.Empty comes
        // back instead of an exception.
        return mEntries.TryGetValue(string.Empty, out entry) ? entry : FieldContext.Empty;
    }

    /// <summary>
    /// Adds or replaces the entry for a given key.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="entry"></param>
    internal void SetEntry(string key, FieldContext entry)
    {
        // An existing key is overwritten. A null key throws ArgumentNullException.
        mEntries[key] = entry;
    }
}
