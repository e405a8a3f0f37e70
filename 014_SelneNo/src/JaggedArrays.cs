/*
 * Helpers that allocate a rectangular jagged array and deep-copy a float jagged array row by row,
 * so the copy shares no row arrays with its source.
 */
using System;

internal static class JaggedArrays
{
  public static T[][] CreateJaggedArray<T>(int rows, int columns)
  {
    T[][] objArray = new T[rows][];
    for (int index = 0; index < rows; ++index)
      objArray[index] = new T[columns];
    return objArray;
  }

  public static float[][] CopyJaggedArray(float[][] source)
  {
    int length = source.Length;
    float[][] numArray = new float[length][];
    for (int index = 0; index < length; ++index)
    {
      // Each row keeps its own length, so a ragged input keeps its shape in the copy.
      float[] sourceArray = source[index];
      float[] destinationArray = new float[sourceArray.Length];
      Array.Copy((Array) sourceArray, (Array) destinationArray, sourceArray.Length);
      numArray[index] = destinationArray;
    }
    return numArray;
  }
}
