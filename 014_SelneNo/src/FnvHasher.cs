/// <summary>
/// Computes a 32-bit FNV-1a hash over a string's UTF-16 chars, XORing each in before multiplying;
/// null yields 0.
/// </summary>
internal sealed class FnvHasher
{
    internal static uint ComputeHash(string text)
    {
        uint hash = default(uint);
        if (text != null)
        {
            hash = 0x811c9dc5;
            for (int i = 0; i < text.Length; i++)
            {
                hash = ((uint)text[i]) ^ hash;
                hash *= 0x1000193u;
            }
        }
        return hash;
    }
}
