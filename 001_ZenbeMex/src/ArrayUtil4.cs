/*
 * Static helpers: two pass length queries through to their argument, and ResizeBytes fits a
 * BigNumber's byte array to a requested length.
 */
using System;

internal abstract class ArrayUtil4
{
    protected ArrayUtil4()
    {
    }

    public static int GetLength(FieldElement element)
    {
        return element.GetByteLength();
    }

    public static int GetSize(ExpressionContext context)
    {
        return context.GetEncodedCoordinateLength();
    }

    public static byte[] ResizeBytes(BigNumber bn, int sl)
    {
        byte[] a = bn.axjr();
        // Shortening keeps the last sl bytes, and lengthening pads with leading zeros. Equal
        // length returns the array itself. For example, 3 bytes with sl 5 gives two zero bytes and
        // then the 3 original bytes.
        if (sl < a.Length)
        {
            byte[] b = new byte[sl];
            Array.Copy(a, a.Length - b.Length, b, 0, b.Length);
            return b;
        }
        else if (sl > a.Length)
        {
            byte[] b = new byte[sl];
            Array.Copy(a, 0, b, b.Length - a.Length, a.Length);
            return b;
        }

        return a;
    }
}
