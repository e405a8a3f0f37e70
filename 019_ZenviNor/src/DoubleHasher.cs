/// <summary>
/// Hashes a double by delegating to its own GetHashCode.
/// </summary>
internal static class DoubleHasher
{
    public static int HashDouble(double value)
    {
        return value.GetHashCode();
    }
}
