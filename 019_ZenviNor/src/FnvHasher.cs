/// <summary>
/// Computes a 32-bit FNV-1a hash over the string's UTF-16 characters; a null string gives 0.
/// </summary>
internal sealed class FnvHasher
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
