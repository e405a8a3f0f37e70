/// <summary>
/// Computes the 32-bit FNV-1a hash of a string, wrapping on overflow. A null string gives 0, and an
/// empty string gives the offset basis 2166136261.
/// </summary>
internal sealed class Fnv1aHashHelper
{
    internal static uint ComputeFnv1aHashValue(string str)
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
                    // Each char is XORed in as a whole 16-bit UTF-16 code unit, not byte by byte.
                    hash = (hash ^ str[i]) * p;
                }
            }

            return hash;
        }
    }
}
