/// <summary>
/// Holds a resource key, a name, a byte array and a separate length; copies of the struct share the
/// array.
/// </summary>
internal struct ResourceRecord
{
    public ResourceKey Key;
    public string Name;
    public byte[] Data;
    public int Length;
}
