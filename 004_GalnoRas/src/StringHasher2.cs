/// <summary>
/// Computes a 32-bit FNV-1a hash over UTF-16 chars. Null yields 0, while an empty string yields the
/// 2166136261 basis.
/// </summary>
internal sealed class StringHasher2
{
    internal static uint ComputeHash(string value)
    {
        uint hash = 0;
        if (value != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < value.Length; i++)
            {
                hash = (value[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}
