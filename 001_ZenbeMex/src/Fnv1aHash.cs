/// <summary>
/// Computes a 32-bit FNV-1a hash over each UTF-16 char of the string, with wrapping multiplication.
/// A null string gives 0, and an empty string gives the offset basis 2166136261.
/// </summary>
internal sealed class Fnv1aHash
{
    internal static uint ComputeHash(string text)
    {
        uint hash = default;
        if (text != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < text.Length; i++)
            {
                hash = (text[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}
