/*
 * Equality comparer that lets float arrays serve as dictionary or set keys. It compares arrays
 * element by element and hashes each element's bit pattern.
 */
using System;
using System.Collections.Generic;

[Label]
internal class FloatArrayComparer : IEqualityComparer<float[]>
{
    public FloatArrayComparer()
    {
    }

    public bool Equals(float[] x, float[] y)
    {
        if (x.Length != y.Length)
        {
            return false;
        }

        for (int i = 0; i < x.Length; i++)
        {
            // Uses float ==, so 0.0 equals -0.0 and a NaN element never equals anything.
            if (x[i] != y[i])
            {
                return false;
            }
        }

        return true;
    }

    public int GetHashCode(float[] obj)
    {
        // Each element is folded in as hash*23 plus its bits, so element order feeds into the
        // result.
        int hash = 17;
        for (int i = 0; i < obj.Length; i++)
        {
            // Hashes the float bits, with -0.0 taken as 0.0 since Equals treats them as equal.
            hash = hash * 23 + BitConverter.ToInt32(BitConverter.GetBytes(obj[i] == 0f ? 0f : obj[i]), 0);
        }

        return hash;
    }
}
