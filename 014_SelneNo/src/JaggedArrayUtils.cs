/*
 * Builds rectangular jagged arrays and makes deep copies of float jagged arrays, where each row is
 * a separate array.
 */
using System;

internal static class JaggedArrayUtils
{
    public static T[][] CreateJaggedArray<T>(int rows, int columns)
    {
        // Each row gets its own array of default values, so rows never alias; rows of 0 returns an
        // empty outer array.
        var v = new T[rows][];

        for (int i = 0; i < rows; ++i)
        {
            v[i] = new T[columns];
        }

        return v;
    }

    public static float[][] CopyFloatJaggedArray(float[][] source)
    {
        int len = source.Length;
        float[][] dest = new float[len][];

        for (int i = 0; i < len; ++i)
        {
            var sourceArray = source[i];
            // A fresh array per row means edits to the copy never reach the source; a null row
            // throws NullReferenceException here.
            var destinationArray = new float[sourceArray.Length];
            Array.Copy(sourceArray, destinationArray, sourceArray.Length);
            dest[i] = destinationArray;
        }
        return dest;
    }
}
