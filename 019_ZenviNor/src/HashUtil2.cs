/// <summary>
/// Computes the 32-bit FNV-1a hash over the string's UTF-16 chars. A null key gives 0, and an empty
/// string gives the offset basis 2166136261.
/// </summary>
internal sealed class HashUtil2
{
    internal static uint ComputeFnv1a(string key)
    {
        uint result = 0u;
        if (key != null)
        {
            result = 2166136261u;
            // Each char is XORed in first and then multiplied by the FNV prime; the product wraps
            // modulo 2^32.
            for (var i = 0; i < key.Length; i++) { result = (uint)((key[i] ^ result) * 16777619u); }
        }

        return result;
    }
}
