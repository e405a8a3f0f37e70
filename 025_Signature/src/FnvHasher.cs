/// <summary>
/// Hashes a string char by char, XORing each UTF-16 code unit into a uint and multiplying by a
/// fixed constant, with overflow wrapping; null returns 0, and an empty string returns the starting
/// constant.
/// </summary>
internal sealed class FnvHasher
{
    internal static uint ComputeHash(string text)
    {
        uint hash = 0;
        if (text != null)
        {
            hash = 2166136261u;
            for (int index = 0; index < text.Length; index++)
            {
                hash = (text[index] ^ hash) * 16777619u;
            }

        }

        return hash;
    }
}
