/// <summary>
/// Computes the same 32-bit FNV-1a hash as Fnv1aHashHelper, so equal strings give equal values from
/// either class. A null string gives 0, and an empty string gives the offset basis.
/// </summary>
internal sealed class Fnv1aHasher3
{
    /// <summary>
    /// generates string hash
    /// </summary>
    /// <param name="str">The input string</param>
    internal static uint ComputeFnv1aHash(string str)
    {
        unchecked
        {
            const uint p = 16777619;
            uint hash = 0;

            if (str != null)
            {
                hash = 2166136261;

                for (var i = 0; i < str.Length; i++)
                {
                    // Arithmetic is unchecked, so multiplying by the prime wraps modulo 2^32
                    // instead of throwing.
                    hash = (hash ^ str[i]) * p;
                }
            }

            return hash;
        }
    }
}
