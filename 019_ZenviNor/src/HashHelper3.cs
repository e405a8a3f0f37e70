/*
 * Computes the 32-bit FNV-1a hash, XORing each UTF-16 char. Null yields 0, and empty yields the
 * offset basis 2166136261.
 */
#pragma warning disable

internal sealed class HashHelper3
{internal static uint ComputeHash(string text)
    {
        uint hash = default;
        if (text != null)
        {
            hash = 2166136261u;
            int position = default;
            while (position < text.Length)
            {
                hash = (text[position] ^ hash) * 16777619u;
                position++;
            }
        }
        return hash;
    }
}
