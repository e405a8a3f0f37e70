/// <summary>
/// Returns the 32-bit FNV-1a hash of a string by XORing in each UTF-16 char and then multiplying by
/// the FNV prime; null yields zero.
/// </summary>
internal sealed class FnvHasher2
{
    internal static uint ComputeHash(string text)
    {
        uint hash = 0;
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
