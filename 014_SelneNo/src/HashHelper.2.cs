/// <summary>
/// Hashes a double by returning the value's own GetHashCode result unchanged.
/// </summary>
internal static class HashHelper
{
    public static int Hash(double value)
    {
        return value.GetHashCode();
    }
}
