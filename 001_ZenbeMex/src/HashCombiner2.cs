using ZenbeMex.Layout;

/// <summary>
/// Combines hash values.
/// </summary>
internal static class HashCombiner2
{
    /// <summary>
    /// A seed that is chosen anew for each run of the program.
    /// </summary>
    public static readonly int InstanceSeed = System.Guid.NewGuid().GetHashCode();

    /// <summary>
    /// Updates a running hash with the specified value.
    /// </summary>
    /// <param name="hash">The existing hash.</param>
    /// <param name="value">A value to add to the hash.</param>
    /// <returns>The updated hash.</returns>
    public static int Combine(int hash, int value)
    {
        // This rotates the hash left by 5 bits. Then hash*33 is XORed with the value, wrapping on
        // overflow. For example, Combine(1, 2) gives (32 + 1) ^ 2 = 35.
        uint rotated = ((uint) hash << 5) | ((uint) hash >> 27);
        return unchecked((int) rotated + hash) ^ value;
    }
}
