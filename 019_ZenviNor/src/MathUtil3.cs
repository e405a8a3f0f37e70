/*
 * Static helpers for integer alignment, logarithms and division, for clamping and rounding, for
 * filling and cloning arrays, and for swapping values. Each method works on its arguments alone
 * and shares no state.
 */
using System;
using System.Collections.Generic;

internal static class MathUtil3
{
    public static int AlignUp(int value, int alignment)
    {
        // The bit mask only works when alignment is a power of two; for example, AlignUp(13, 8) is
        // (20 & ~7) = 16.
        return (value + alignment - 1) & ~(alignment - 1);
    }

    /// <summary>
    /// Counts how many right shifts bring the value to zero, minus one; for example, 10 becomes 5,
    /// 2, 1 and 0, which gives 3. Zero and negative values throw.
    /// </summary>
    public static int Log2Floor(int value)
    {
        if (value <= 0)
        {
            throw new ArgumentException(value.ToString() + ResourceStrings2.GetString(-923762221));
        }
        int num = value;
        int num2 = -1;
        while (num > 0)
        {
            num >>= 1;
            num2++;
        }
        return num2;
    }

    public static byte ToByteClamped(double value)
    {
        return (byte)ClampToInt(value, 0, 255);
    }

    /// <summary>
    /// The value is clamped first and then cast to int, which truncates toward zero; for example,
    /// 3.7 becomes 3 and -0.5 becomes 0.
    /// </summary>
    public static int ClampToInt(double value, int lower, int upper)
    {
        double result;
        if (value < lower)
        {
            result = lower;
        }
        else if (value > upper)
        {
            result = upper;
        }
        else
        {
            result = value;
        }
        return (int)result;
    }

    public static double Clamp(double value, double lower, double upper)
    {
        if (value < lower)
        {
            return lower;
        }
        if (value > upper)
        {
            return upper;
        }
        return value;
    }

    public static int CeilDivide(int value, int divisor)
    {
        // Rounds up for positive operands; for example, CeilDivide(7, 2) is 8 / 2 = 4.
        return (value + divisor - 1) / divisor;
    }

    public static void FillRange<T>(IList<T> arr, T value, bool useDefaultConstructor, int startIndex, int count)
    {
        // A count of -1 means fill to the end of the list; any other count fills count elements
        // starting at startIndex.
        int num = ((count == -1) ? arr.Count : (count + startIndex));
        for (int i = startIndex; i < num; i++)
        {
            // When useDefaultConstructor is true, value is ignored and each slot gets its own new
            // instance.
            if (useDefaultConstructor)
            {
                arr[i] = Activator.CreateInstance<T>();
            }
            else
            {
                arr[i] = value;
            }
        }
    }

    public static void FillArray<T>(T[] arr, T value, bool useDefaultConstructor, int startIndex, int count)
    {
        // A count of -1 fills to the end of the array; otherwise the fill stops at startIndex +
        // count.
        int num = ((count == -1) ? arr.Length : (count + startIndex));
        for (int i = startIndex; i < num; i++)
        {
            if (useDefaultConstructor)
            {
                arr[i] = Activator.CreateInstance<T>();
            }
            else
            {
                arr[i] = value;
            }
        }
    }

    public static void FillArray<T>(T[] arr, T value, bool useDefaultConstructor, int startIndex)
    {
        FillArray(arr, value, useDefaultConstructor, startIndex, -1);
    }

    public static void FillArray<T>(T[] arr, T value, bool useDefaultConstructor)
    {
        FillArray(arr, value, useDefaultConstructor, 0, -1);
    }

    public static void FillArray<T>(T[] arr, T value)
    {
        FillArray(arr, value, useDefaultConstructor: false, 0, -1);
    }

    public static int Max(int val1, int val2)
    {
        // When both values are equal, val1 is returned.
        if (val2 > val1)
        {
            return val2;
        }
        return val1;
    }

    public static int Min(int val1, int val2)
    {
        if (val2 > val1)
        {
            return val1;
        }
        return val2;
    }

    public static T[] CloneArray<T>(T[] sourceArray)
    {
        T[] array = new T[sourceArray.Length];
        Array.Copy(sourceArray, array, sourceArray.Length);
        return array;
    }

    public static double RoundToSixDecimals(double n)
    {
        // Math.Round with no rounding mode sends exact midpoints to the even digit.
        return Math.Round(n, 6);
    }

    public static void Swap(ref byte val1, ref byte val2)
    {
        byte b = val2;
        val2 = val1;
        val1 = b;
    }

    public static void Swap(ref int val1, ref int val2)
    {
        int num = val2;
        val2 = val1;
        val1 = num;
    }

    /// <summary>
    /// Exchanges a byte range between dst and src. The src range is buffered first so it survives
    /// being overwritten; a count of -1 uses dst.Length.
    /// </summary>
    public static void SwapRange(byte[] dst, IList<byte> src, int dstStart, int srcStart, int count)
    {
        int num = ((count != -1) ? count : dst.Length);
        byte[] array = new byte[num];
        MemoryUtility.CopyList(src, srcStart, array, 0L, num);
        MemoryUtility.CopyList(dst, dstStart, src, srcStart, num);
        Array.Copy(array, 0, dst, dstStart, num);
    }

    public static void Swap(ref Dimensions7 val1, ref Dimensions7 val2)
    {
        Dimensions7 dimensions = val2;
        val2 = val1;
        val1 = dimensions;
    }
}
