/// <summary>
/// Computes a 32-bit FNV-1a hash over the string's UTF-16 chars, with the multiply wrapping modulo
/// 2^32; null gives 0.
/// </summary>
internal sealed class KeyHasher
{
    internal static uint ComputeHash(string key)
    {
        const uint offsetBasis = 2166136261;
        const uint prime = 16777619;
        uint hash = 0;
        if (key != null)
        {
            hash = offsetBasis;
            for (int i = 0; i < key.Length; ++i)
            {
                hash = (key[i] ^ hash) * prime;
            }
        }

        return hash;
    }
}
