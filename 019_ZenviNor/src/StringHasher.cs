/// <summary>
/// Computes a 32-bit FNV-1a hash over the string's UTF-16 chars; null gives 0.
/// </summary>
internal sealed class StringHasher
{
    internal static uint Hash32(string text)
    {
        uint hash = default;

        if (text != null)
        {
            hash = 2166136261u;
            int index = 0;

            while (index < text.Length)
            {
                // In the default unchecked context, the uint multiplication wraps modulo 2^32.
                hash = (text[index] ^ hash) * 16777619u;
                index++;
            }
        }

        return hash;
    }
}
