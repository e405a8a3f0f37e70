/// <summary>
/// Computes a 32-bit FNV-1a hash that XORs each whole UTF-16 char, not bytes, before multiplying by
/// the FNV prime; null yields 0.
/// </summary>
internal sealed class Fnv1aHash3
{
    internal static uint ComputeHash(string str) {

        uint hash = default;
        if (str != null) {
            hash = 2166136261;

            int index = 0;
            while (index < str.Length) {
                uint c = str[index];
                hash = (c ^ hash) * 16777619;

                index += 1;
            }
        }
        return hash;
    }
}
