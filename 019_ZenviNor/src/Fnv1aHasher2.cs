/// <summary>
/// Computes 32-bit FNV-1a over whole UTF-16 code units rather than bytes. Null gives 0, and an
/// empty string gives 2166136261.
/// </summary>
internal sealed class Fnv1aHasher2
{
    internal static uint ComputeFnvHash(string text)
    {
        uint hash = default;
        if (text != null) {
            hash = 2166136261u;
            int index = 0;
            while (index < text.Length) {
                hash = (uint)((text[index] ^ hash) * 16777619u);
                index ++;
            }
        }

        return hash;
    }
}
