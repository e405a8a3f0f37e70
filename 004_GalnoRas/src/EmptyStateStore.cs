/*
 * Acts as a do-nothing key-value store. Save discards values, every TryLoad22 call fails with
 * default(T), and key enumeration returns an empty sequence for any prefix; Instance is shared.
 */
using System.Collections.Generic;
internal sealed class EmptyStateStore : IKeyValueStore
{
    public static readonly EmptyStateStore Instance = new EmptyStateStore();
    private static readonly System.Collections.Generic.IEnumerable<string> NoKeys = new string[0];
    public void Save(string key, object value)
    {
    }
    public bool TryLoad22<T>(string key, out T value)
    {
        value = default(T);
        return false;
    }
    public System.Collections.Generic.IEnumerable<string> EnumerateKeys(string prefix)
    {
        return EmptyStateStore.NoKeys;
    }
}
