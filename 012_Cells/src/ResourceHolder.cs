/// <summary>
/// Holds one shared static readonly identifier built from a pooled string.
/// </summary>
internal sealed class ResourceHolder
{
    public static readonly ObjectIdentifier DefaultSource = new ObjectIdentifier(StringPool.Lookup(-188219422));
}
