/*
 * Computes a 32-bit FNV-1a hash from the standard offset basis and prime; a null string gives 0.
 */
namespace ZenbeMex.Internal
{
    /// <summary>
    ///Computes FNV-1a hashes of strings.
    /// </summary>
    internal sealed class Fnv1aHasher
    {
        internal static uint ComputeFnv1aHash(string value)
        {
            uint num = 0;
            if (value != null)
            {
                num = 2166136261u;
                for (int i = 0; i < value.Length; i++)
                {
                    // Each whole UTF-16 char is XORed in at once, not byte by byte.
                    num = (value[i] ^ num) * 16777619u;
                }
            }
            return num;
        }
    }
}
