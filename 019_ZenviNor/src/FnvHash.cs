/*
 * Computes the 32-bit FNV-1a hash over a string's UTF-16 code units and returns 0 for null.
 */
#pragma warning disable 1591

internal sealed class FnvHash
{
    internal static uint ComputeFnv1aHash(string value)
    {
        uint hash = default;
        if (value != null)
        {
            hash = 2166136261;
            for (int i = 0; i < value.Length; i++)
            {
                hash = (value[i] ^ hash) * 16777619;
            }
        }

        return hash;
    }
}
