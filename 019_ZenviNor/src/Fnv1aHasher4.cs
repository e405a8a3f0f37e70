/*
 * Computes the 32-bit FNV-1a hash of a string's UTF-16 characters. Null gives 0, and an empty
 * string gives the offset basis 2166136261.
 */
using System;

internal sealed class Fnv1aHasher4
{
    internal static uint ComputeFnvHash(String instr)
    {
        uint result = 0;
        if (instr != null)
        {
            result = 2166136261;
            for (int i = 0; i < instr.Length; ++i)
            {
                result = (uint)((instr[i] ^ result) * 16777619);
            }
        }
        return result;
    }
}
