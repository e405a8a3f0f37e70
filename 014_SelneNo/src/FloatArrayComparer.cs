/*
 * Compares float arrays by content: they are equal when the lengths match and every pair of
 * elements is == equal. The hash is built from element bit patterns, so the arrays can serve as
 * set or dictionary keys. Because == treats 0f and -0f as equal, the hash maps -0f to 0f so that
 * equal arrays hash alike.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed class FloatArrayComparer
    : IEqualityComparer<float[]>
{
    #region Methods: Public methods

    public bool Equals(float[] x, float[] y)
    {
        if (x.Length != y.Length)
        {
            return false;
        }

        for (int i = 0; i < x.Length; i++)
        {
            if (x[i] != y[i])
            {
                return false;
            }
        }

        return true;
    }

    public int GetHashCode(float[] obj)
    {
        int hash = 17;

        for (int i = 0;
            i < obj.Length;)
        {
            // Mixes each element's bit pattern (-0.0 taken as 0.0), starting from 17 and
            // multiplying by 23 per element.
            hash = hash * 23
                + BitConverter.ToInt32(BitConverter.GetBytes(obj[i] == 0f ? 0f : obj[i]), 0);
            i++;
        }

        return hash;
    }

    #endregion Methods: Public methods
}
