/// <summary>
/// Immutable value type pairing a string key and value with a PhotometricKind. A default instance
/// has both strings null and the kind at its zero value.
/// </summary>
internal struct KeyValueEntry
{
    private readonly string key;

    private readonly string value;

    private readonly PhotometricKind kind;

    public KeyValueEntry(string key, string value, PhotometricKind kind)
    {
        this.key = key;
        this.value = value;
        this.kind = kind;
    }

    public string GetKey()
    {
        return key;
    }

    public string GetValue()
    {
        return value;
    }

    public PhotometricKind GetKind()
    {
        return kind;
    }
}
