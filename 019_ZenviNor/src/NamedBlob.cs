/// <summary>
/// Pairs a name with a byte array, and stores the given array reference without copying it.
/// </summary>
internal sealed class NamedBlob
{
    private readonly string name;

    private readonly byte[] data;

    public NamedBlob(string key, byte[] data)
    {
        name = key;
        this.data = data;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Returns that same array, so changes made through it are visible to every holder.
    /// </summary>
    public byte[] GetData()
    {
        return data;
    }
}
