/// <summary>
/// Reads and writes float arrays under keys built from the caller's key plus one of two suffixes
/// from StringTable2, one for the plain calls and one for the Raw calls. Subclasses decide how key
/// and suffix are joined, how the result maps to storage and how values are kept. Reads call Touch
/// on the storage key before ReadValues, while writes go straight to WriteValues.
/// </summary>
internal abstract class FloatArrayStoreBase : IStringFloatStore
{
    private readonly string name;
    private string prefix = string.Empty;

    protected FloatArrayStoreBase(string name)
    {
        this.name = name;
    }

    protected string GetName()
    {
        return name;
    }

    protected string GetPrefix()
    {
        return prefix;
    }

    protected void SetPrefix(string value)
    {
        prefix = value;
    }

    public float[] ReadFloats(string key)
    {
        string storageKey = GetKey(key);
        Touch(storageKey);
        return ReadValues(storageKey);
    }
    public float[] ReadFloatsRaw(string key)
    {
        string storageKey = GetRawKey(key);
        Touch(storageKey);
        return ReadValues(storageKey);
    }
    public void WriteFloats(string key, float[] values)
    {
        WriteValues(GetKey(key), values);
    }
    public void WriteFloatsRaw(string key, float[] values)
    {
        WriteValues(GetRawKey(key), values);
    }

    private string GetKey(string key)
    {
        // The order is fixed: JoinKey adds the suffix first, then ToStorageKey maps the joined
        // key.
        return ToStorageKey(JoinKey(key, StringTable2.Lookup(-2076928803)));
    }

    private string GetRawKey(string key)
    {
        return ToStorageKey(JoinKey(key, StringTable2.Lookup(-2076928817)));
    }

    protected abstract string JoinKey(string key, string suffix);
    protected abstract string ToStorageKey(string key);
    protected abstract void Touch(string key);
    protected abstract float[] ReadValues(string key);
    protected abstract void WriteValues(string key, float[] values);
}
