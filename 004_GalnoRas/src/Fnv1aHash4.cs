/// <summary>
/// FNV-1a string hashing
/// </summary>
internal static class Fnv1aHash4
{
    /// <summary>
    /// Hashing function
    /// </summary>
    public static uint ComputeHash(string value)
    {
        // The 32-bit FNV offset basis and FNV prime.
        const uint offset = (uint)2166136261;
        const uint prime = 16777619;

        // A null string hashes to 0 instead of the offset basis that an empty string gets.
        return value != null
                   ? GetHash(value, offset, prime)
                   : (uint)0;
    }

    private static uint GetHash(string value, uint offset, uint prime)
    {
        uint hash = offset;
        int length = value.Length;
        for (int i = 0; i < length; i++)
        {
            // Each 16-bit UTF-16 char is XORed in before the multiply, and the product wraps
            // modulo 2^32.
            hash = (value[i] ^ hash) * prime;
        }

        return hash;
    }
}
