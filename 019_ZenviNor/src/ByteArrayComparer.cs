/*
 * Compares byte arrays by content: equal when lengths match and every byte matches in order, with
 * the sum of the bytes as the hash.
 */
using System.Collections.Generic;

internal sealed class ByteArrayComparer : EqualityComparer<byte[]>
{
    public override bool Equals(byte[] x, byte[] y)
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

    public override int GetHashCode(byte[] obj)
    {
        int num = 0;
        foreach (byte b in obj)
        {
            // Sums the bytes, so {1,2} and {2,1} both hash to 3 and Equals then tells them apart.
            num += b;
        }

        return num;
    }
}
