/// <summary>
/// Hashes a string FNV-1a style: it starts at the offset basis, then for each UTF-16 char XORs it
/// in and multiplies by the prime; null gives 0.
/// </summary>
internal sealed class Fnv1aHash2
{
    internal static uint ComputeHash(string text)
    {
        uint result = 0;
        if (text != null)
        {
            const uint offsetBasis = 2166136261;
            const uint fn1Prime = 16777619;

            result = offsetBasis;
            for (int i = 0; i < text.Length; i++)
            {
                result = (text[i] ^ result) * fn1Prime;
            }
        }
        return result;
    }
}
