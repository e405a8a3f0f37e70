internal static class HashHelper
{
    /// <summary>
    /// Get hash code for double value
    /// </summary>
    /// <param name="value">double</param>
    /// <returns>Hash</returns>
    public static int HashDouble(double value)
    {
        return value.GetHashCode();
    }
}
