/*
 * Computes a 32-bit FNV-1a string hash; a null string gives 0, and an empty string gives the
 * offset basis.
 */
#pragma warning disable 169, 649
internal sealed class HashHelper4
{
    internal static uint ComputeHash(string value)
    {
        uint hash = 0;

        if (value != null)
        {
            hash = 2166136261u;
            int index = 0;
            while (index < value.Length)
            {
                // XOR comes before the multiply, as FNV-1a requires; each whole 16-bit char is
                // mixed in at once, and the product wraps modulo 2^32.
                hash = (value[index] ^ hash) * 16777619u;
                index++;
            }
        }

        return hash;
    }
}
