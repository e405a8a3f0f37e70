internal static partial class ComplementMath
{
    /// <summary>
    /// Adds one; at int.MaxValue the default unchecked arithmetic wraps the result to int.MinValue.
    /// </summary>
    public static int Increment(int value)
    {
        return value + 1;
    }
    /// <summary>
    /// Reflects a value around 32768: 0 becomes 32768, 32768 becomes 0 and 12000 becomes 20768.
    /// Applying it twice gives back the original, so calling ComplementInPlace twice on the same
    /// array restores it. Values outside 0..32768 map outside that range too, for example 40000
    /// becomes -7232.
    /// </summary>
    public static int Complement(int value)
    {
        return 32768 - value;
    }
    /// <summary>
    /// Gives exactly Complement(value), with no extra checks.
    /// </summary>
    public static int ComplementCopy(int value)
    {
        return Complement(value);
    }
    /// <summary>
    /// Each ComplementArrayN returns a new array of N + 2 items: the N complemented arguments, then
    /// Complement(32768), which is 0, then a literal 0. For example ComplementArray1(1000) gives
    /// {31768, 0, 0}.
    /// </summary>
    public static int[] ComplementArray1(int value1)
    {
        return new int[] { Complement(value1), Complement(32768), 0 };
    }
    /// <summary>
    /// ComplementArray2(0, 32768) gives {32768, 0, 0, 0}; the last two slots are zero whatever the
    /// arguments are.
    /// </summary>
    public static int[] ComplementArray2(int value1, int value2)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(32768), 0 };
    }
    public static int[] ComplementArray3(int value1, int value2, int value3)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(32768), 0 };
    }
    public static int[] ComplementArray4(int value1, int value2, int value3, int value4)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(32768), 0 };
    }
    public static int[] ComplementArray5(int value1, int value2, int value3, int value4, int value5)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(32768), 0 };
    }
    public static int[] ComplementArray6(int value1, int value2, int value3, int value4, int value5, int value6)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(32768), 0 };
    }
    public static int[] ComplementArray7(int value1, int value2, int value3, int value4, int value5, int value6, int value7)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(32768), 0 };
    }
    /// <summary>
    /// ComplementArray8 yields ten items, the eight reflected arguments followed by the two zeros.
    /// </summary>
    public static int[] ComplementArray8(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(32768), 0 };
    }
    public static int[] ComplementArray9(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(32768), 0 };
    }
    public static int[] ComplementArray10(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(value10), Complement(32768), 0 };
    }
    public static int[] ComplementArray11(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(value10), Complement(value11), Complement(32768), 0 };
    }
    public static int[] ComplementArray12(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(value10), Complement(value11), Complement(value12), Complement(32768), 0 };
    }
    public static int[] ComplementArray13(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, int value13)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(value10), Complement(value11), Complement(value12), Complement(value13), Complement(32768), 0 };
    }
    public static int[] ComplementArray14(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, int value13, int value14)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(value10), Complement(value11), Complement(value12), Complement(value13), Complement(value14), Complement(32768), 0 };
    }
    /// <summary>
    /// ComplementArray15 is the longest form and yields seventeen items; as with the others, a
    /// fresh array is allocated on every call.
    /// </summary>
    public static int[] ComplementArray15(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, int value13, int value14, int value15)
    {
        return new int[] { Complement(value1), Complement(value2), Complement(value3), Complement(value4), Complement(value5), Complement(value6), Complement(value7), Complement(value8), Complement(value9), Complement(value10), Complement(value11), Complement(value12), Complement(value13), Complement(value14), Complement(value15), Complement(32768), 0 };
    }
    /// <summary>
    /// The ComplementInPlace overloads change the passed arrays and return the same outermost
    /// reference, not a copy. Only the last element of each innermost array is skipped, so running
    /// the flat overload on ComplementArray1(1000), that is {31768, 0, 0}, gives {1000, 32768, 0}:
    /// the argument comes back and the first zero turns into 32768.
    /// </summary>
    public static int[][][] ComplementInPlace(int[][][] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            for (int j = 0; j < values[i].Length; j++)
            {
                // Length - 1 leaves the last element as is; an empty innermost array makes the
                // bound -1, so the loop does not run and nothing throws. A null inner array throws
                // NullReferenceException.
                for (int k = 0; k < values[i][j].Length - 1; k++)
                {
                    values[i][j][k] = Complement(values[i][j][k]);
                }
            }
        }
        return values;
    }
    /// <summary>
    /// Two-level form: each row is reflected except its final item, and rows of length one stay
    /// unchanged.
    /// </summary>
    public static int[][] ComplementInPlace(int[][] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            for (int j = 0; j < values[i].Length - 1; j++)
            {
                values[i][j] = Complement(values[i][j]);
            }
        }
        return values;
    }
    /// <summary>
    /// Flat form, for example {100, 200, 7} becomes {32668, 32568, 7}.
    /// </summary>
    public static int[] ComplementInPlace(int[] values)
    {
        for (int i = 0; i < values.Length - 1; i++)
        {
            values[i] = Complement(values[i]);
        }
        return values;
    }
    /// <summary>
    /// Four-level form; every outer level is walked in full and only the deepest arrays keep their
    /// last element.
    /// </summary>
    public static int[][][][] ComplementInPlace(int[][][][] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            for (int j = 0; j < values[i].Length; j++)
            {
                for (int k = 0; k < values[i][j].Length; k++)
                {
                    for (int l = 0; l < values[i][j][k].Length - 1; l++)
                    {
                        values[i][j][k][l] = Complement(values[i][j][k][l]);
                    }
                }
            }
        }
        return values;
    }
}
