/// <summary>
/// Computes 32-bit FNV-1a hashes.
/// </summary>
internal sealed class FnvHasher3
{
    /// <summary>
    /// Computes the hash of a string.
    /// </summary>
    internal static uint ComputeHash(string cadString)
    {
        // Null hashes to 0, while the empty string hashes to the offset basis.
        uint result = default;
        if (cadString != null)
        {
            //// offset_basis = 2166136261;
            result = 2166136261;

            // Each UTF-16 char is folded in as one unit rather than as separate bytes, and the
            // uint product wraps modulo 2^32 as FNV requires.
            for (int charIdx = 0; charIdx < cadString.Length; charIdx++)
            {
                //// hval = (hval ^ *bp++) * FNV_32_PRIME;
                result = (cadString[charIdx] ^ result) * 16777619u;
            }
        }

        return result;
    }
}
