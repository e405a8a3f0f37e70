/// <summary>
/// Computes the 32-bit FNV-1a hash over a string's UTF-16 chars. Null gives 0, and an empty string
/// gives the offset basis 2166136261.
/// </summary>
internal sealed class Fnv1aHash {
    internal static uint ComputeHash(string text) {
        uint hash = 0U;
        if (text is not null) {
            hash = 2166136261;
            var index = 0;
            while (index < text.Length) {
                hash = (text[index] ^ hash) * 16777619U;
                index++;
            }
        }
        return hash;
    }
}
