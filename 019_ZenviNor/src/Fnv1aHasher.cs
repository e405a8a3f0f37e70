/// <summary>
/// Computes a 32-bit FNV-1a hash over a string's UTF-16 chars: XOR each into the running value,
/// then multiply by the prime with wraparound; null yields 0, empty the offset basis.
/// </summary>
internal sealed class Fnv1aHasher
{
    internal static uint ComputeHash(string text)
    {
        uint hash = default;
        if (text != null)
        {
            hash = 2166136261U;
            int index = 0;
            while (index < text.Length)
            {
                int ch = (int)text[index];
                int value = ch;
                uint previous = hash;
                hash = (uint)(value ^ (int)previous) * 16777619U;
                index++;
            }
        }
        return hash;
    }
}
