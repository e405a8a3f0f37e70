/// <summary>
/// Hashes a string with 32-bit FNV-1a over its UTF-16 chars, using wrapping multiplication; null
/// gives 0 and the empty string gives 0x811c9dc5.
/// </summary>
internal sealed class Fnv1aHasher
{
    internal static uint ComputeFnvHash(string text)
    {
        uint hash = 0;
        if (text != null)
        {
            hash = 0x811c9dc5;
            for (int i = 0; i < text.Length; i++)
            {
                hash = (text[i] ^ hash) * 0x1000193;
            }
        }
        return hash;
    }
}
