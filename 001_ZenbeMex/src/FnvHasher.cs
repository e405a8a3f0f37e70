/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 chars; null gives 0 and an empty string
 * gives 2166136261.
 */
using ZenbeMex.Fields;

#pragma warning disable CS1591

internal sealed class FnvHasher
{
    internal static uint ComputeFnvHash(string text)
    {
        uint hash = 0u;
        if (text != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < text.Length; i++)
            {
                hash = (uint)((int)text[i] ^ (int)hash) * 16777619u;
            }
        }
        return hash;
    }
}
