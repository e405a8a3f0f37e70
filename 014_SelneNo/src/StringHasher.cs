/// <summary>
/// Computes a 32-bit FNV-1a style hash over the string's UTF-16 chars, one char per step; null
/// hashes to 0.
/// </summary>
internal sealed class StringHasher
{
    internal static uint ComputeHash(string s)
    {
        uint hash = 0;
        if (s != null)
        {
            hash = 0x811c9dc5;
            for (int i = 0; i < s.Length; i++)
            {
                hash = (s[i] ^ hash) * 0x1000193;
            }
        }
        return hash;
    }
}
