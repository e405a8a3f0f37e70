/// <summary>
/// Hashes a double by returning its own GetHashCode result unchanged.
/// </summary>
internal static class HashHelper2
{
    public static int ComputeHash(double value)
    {
        return value.GetHashCode();
    }
}
