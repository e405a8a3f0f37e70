/*
 * Provides small static conversions: element-wise casts between byte, sbyte and char data, a
 * font's ascent and descent, the Euclidean length of a vector, and the binary text of an int or a
 * byte with the most significant bit first.
 */
using System;
using System.Collections;

internal sealed class ByteConverter4
{
  [CLSCompliant(false)]
  public static byte[] ToBytes(sbyte[] values)
  {
    byte[] numArray = new byte[values.Length];
    for (int index = 0; index < values.Length; ++index)
      numArray[index] = (byte) values[index];
    return numArray;
  }

  [CLSCompliant(false)]
  public static sbyte[] ToSBytes(byte[] values)
  {
    sbyte[] numArray = new sbyte[values.Length];
    for (int index = 0; index < values.Length; ++index)
      numArray[index] = (sbyte) values[index];
    return numArray;
  }

  public static byte[] ToBytes(string text)
  {
    byte[] numArray = new byte[text.Length];
    for (int index = 0; index < text.Length; ++index)
      numArray[index] = (byte) text[index];
    return numArray;
  }

  public static float GetX(TextFont2 font) => font.GetAscent();

  public static float GetY(TextFont2 font) => font.GetDescent();

  public static double GetLength(float x, float y)
  {
    // For x 3 and y 4 this returns 5.
    return Math.Sqrt(Math.Pow((double) x, 2.0) + Math.Pow((double) y, 2.0));
  }

  public static string ToBinaryString(int value)
  {
    // BitArray lists bit 0 of byte 0 first. Reversing the array after filling it puts the highest
    // bit first when BitConverter is little-endian, so 5 gives 29 zeros followed by "101".
    BitArray bitArray = new BitArray(BitConverter.GetBytes(value));
    IEnumerator enumerator = bitArray.GetEnumerator();
    char[] chArray = new char[32];
    int index1 = 0;
    for (; enumerator.MoveNext(); ++index1)
      chArray[index1] = (bool) enumerator.Current ? '1' : '0';
    Array.Reverse((Array) chArray);
    return new string(chArray);
  }

  public static string ToBinaryString(byte value)
  {
    BitArray bitArray = new BitArray(new byte[1]{ value });
    IEnumerator enumerator = bitArray.GetEnumerator();
    char[] chArray = new char[8];
    int index1 = 0;
    for (; enumerator.MoveNext(); ++index1)
      chArray[index1] = (bool) enumerator.Current ? '1' : '0';
    // The byte 5 gives "00000101".
    Array.Reverse((Array) chArray);
    return new string(chArray);
  }
}
