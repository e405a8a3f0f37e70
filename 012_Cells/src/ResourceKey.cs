/// <summary>
/// Wraps a CertificateData and passes a dictionary to the KeyedRegistry base. Equality and hash
/// depend only on the wrapped key, so instances with different tables but equal keys compare equal.
/// </summary>
internal sealed class ResourceKey : KeyedRegistry
{
    private readonly CertificateData key;

    /// <summary>
    /// Without a table, the base receives a new dictionary from StreamUtil.CreateDictionary.
    /// </summary>
    public ResourceKey(
        CertificateData key
    ) : base(StreamUtil.CreateDictionary())
    {
        this.key = key;
    }

    [System.Obsolete]
    public ResourceKey(
        CertificateData key,
        System.Collections.Hashtable table
    ) : base(table)
    {
        this.key = key;
    }

    public ResourceKey(
        CertificateData key,
        System.Collections.IDictionary table
    ) : base(table)
    {
        this.key = key;
    }

    public CertificateData GetKey()
    {
        return this.key;
    }

    public override bool Equals(object obj)
    {
        var a = obj as ResourceKey;
        if (a == null)
        {
            return false;
        }
        return this.key.Equals(a.key);
    }

    public override int GetHashCode()
    {
        // The bitwise complement of the key's hash keeps equal keys hashing alike, matching
        // Equals.
        return ~this.key.GetHashCode();
    }
}
