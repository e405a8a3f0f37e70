/// <summary>
/// Hashes a string with 32-bit FNV-1a, one UTF-16 char per step; null yields 0, while an empty
/// string yields the starting constant.
/// </summary>
internal sealed class Fnv1aHash
{
    // FNV-1a hash
    internal static uint ComputeFnvHash(string str)
    {
        uint result = 0u;
        if (str != null)
        {
            // Makes the multiply wrap modulo 2^32 even in checked builds.
            unchecked
            {
                result = (uint)0x811c9dc5;
                for (int i = 0; i < str.Length; ++i)
                    result = (str[i] ^ result) * (uint)0x01000193;
            }
        }

        return result;
    }
}
