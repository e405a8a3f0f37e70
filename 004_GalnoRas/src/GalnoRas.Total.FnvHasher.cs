/// <summary>
/// Computes the 32-bit FNV-1a hash over the string's UTF-16 code units. A null string gives 0, and
/// an empty string gives the offset basis.
/// </summary>
internal sealed class FnvHasher
{
    internal static uint ComputeHash(string text)
    {
        uint num = 0u;
        if (text != null)
        {
            num = 2166136261u;
            int num2 = 0;
            while (num2 < text.Length)
            {
                num = ((uint)text[num2] ^ num) * 16777619u;
                num2++;
            }
        }
        return num;
    }
}
