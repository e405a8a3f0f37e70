/// <summary>
/// Holds a key and a value string; a null key counts as having no key.
/// </summary>
internal sealed class KeyValueEntry
{
    internal string Key;
    internal string Value;

    internal bool HasNoKey()
    {
        return Key == null;
    }

    internal void ResetValue()
    {
        Value = StringPool.Lookup(-188064593);
    }
}
