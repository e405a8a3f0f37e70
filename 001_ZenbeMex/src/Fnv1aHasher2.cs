/// <summary>
/// Computes a 32-bit FNV-1a hash, one UTF-16 char per step; null yields 0 and an empty string
/// yields the offset basis.
/// </summary>
internal sealed class Fnv1aHasher2
{
    private const uint OffsetBasis32 = 2166136261;

    private const uint Prime32 = 16777619;

    internal static uint ComputeHash(string strVal)
    {
        uint hash = 0;
        if (strVal != null)
        {
            hash = OffsetBasis32;
            for (int i = 0; i < strVal.Length; i++)
            {
                hash = ((uint)strVal[i] ^ hash) * Prime32;
            }
        }

        return hash;
    }
}
