/*
 * Array helpers that compare two byte arrays element by element and copy an array into a new one
 * of a chosen length, keeping the leading elements that fit.
 */
using System;

internal sealed class ArrayUtil {
    public static bool BytesEqual(byte[] a, byte[] b) {
        if (a.Length != b.Length)
            return false;
        for (int index = a.Length - 1; index >= 0; --index) {
            if ((int)a[index] != (int)b[index])
                return false;
        }
        return true;
    }

    public static T[] ResizeArray<T>(T[] a, int b) {
        T[] objArray = new T[b];
        // Shrinking keeps only the first b elements; growing leaves the extra slots at their
        // default value.
        int num = Math.Min(a.Length, b);
        if (num > 0)
            Array.Copy((Array)a, (Array)objArray, num);
        return objArray;
    }
}
