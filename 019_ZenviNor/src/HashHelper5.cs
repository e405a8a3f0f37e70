/// <summary>
/// Returns the hash code of this class's Type object.
/// </summary>
internal sealed class HashHelper5
{
    internal static int GetTypeHash()
    {
        return typeof(HashHelper5).GetHashCode();
    }
}
