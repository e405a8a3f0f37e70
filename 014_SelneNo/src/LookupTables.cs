/// <summary>
/// Holds precomputed lookup tables.
/// </summary>
internal static class LookupTables
{
    /// <summary>
    /// Every field can be assigned only in an initializer or a static constructor, and its getter
    /// hands out that same array.
    /// </summary>
    private static readonly byte[] byteTable01;
    private static readonly byte[] byteTable02;
    private static readonly byte[] byteTable03;
    /// <summary>
    /// The int and short arrays are the only ones whose entries can fall outside -128 to 255; byte
    /// entries span 0 to 255 and sbyte entries -128 to 127.
    /// </summary>
    private static readonly int[] intTable01;
    private static readonly byte[] byteTable04;
    private static readonly int[] intTable02;
    private static readonly byte[] byteTable05;
    private static readonly byte[] byteTable06;
    /// <summary>
    /// A rectangular two-dimensional array, read with [row, column] and sized with GetLength(0) and
    /// GetLength(1); Length counts every cell.
    /// </summary>
    private static readonly byte[,] byteGrid01;
    private static readonly byte[] byteTable07;
    private static readonly byte[] byteTable08;
    private static readonly sbyte[] sbyteTable01;
    private static readonly byte[] byteTable09;
    private static readonly byte[] byteTable10;
    private static readonly byte[] byteTable11;
    private static readonly byte[] byteTable12;
    private static readonly byte[] byteTable13;
    private static readonly byte[] byteTable14;
    private static readonly byte[] byteTable15;
    private static readonly short[] shortTable01;
    /// <summary>
    /// A three-dimensional rectangular array indexed as [a, b, c]; Length counts the elements
    /// across all three dimensions.
    /// </summary>
    private static readonly sbyte[,,] sbyteCube01;
    private static readonly byte[] byteTable16;
    private static readonly byte[] byteTable17;
    private static readonly byte[] byteTable18;
    private static readonly byte[] byteTable19;
    private static readonly byte[] byteTable20;
    private static readonly byte[] byteTable21;
    private static readonly byte[] byteTable22;
    private static readonly byte[,,] byteCube01;
    private static readonly byte[] byteTable23;
    private static readonly short[] shortTable02;

    /// <summary>
    /// Each getter returns the stored reference without copying, so an element written through it
    /// changes the table for every later caller; readonly fixes only the reference.
    /// </summary>
    public static byte[] GetByteTable01() => byteTable01;

    public static byte[] GetByteTable02() => byteTable02;

    public static byte[] GetByteTable03() => byteTable03;

    public static int[] GetIntTable01() => intTable01;

    public static byte[] GetByteTable04() => byteTable04;

    public static int[] GetIntTable02() => intTable02;

    public static byte[] GetByteTable05() => byteTable05;

    public static byte[] GetByteTable06() => byteTable06;

    public static byte[,] GetByteGrid01() => byteGrid01;

    public static byte[] GetByteTable07() => byteTable07;

    public static byte[] GetByteTable08() => byteTable08;

    public static sbyte[] GetSbyteTable01() => sbyteTable01;

    public static byte[] GetByteTable09() => byteTable09;

    public static byte[] GetByteTable10() => byteTable10;

    public static byte[] GetByteTable11() => byteTable11;

    public static byte[] GetByteTable12() => byteTable12;

    public static byte[] GetByteTable13() => byteTable13;

    public static byte[] GetByteTable14() => byteTable14;

    public static byte[] GetByteTable15() => byteTable15;

    public static short[] GetShortTable01() => shortTable01;

    public static sbyte[,,] GetSbyteCube01() => sbyteCube01;

    public static byte[] GetByteTable16() => byteTable16;

    public static byte[] GetByteTable17() => byteTable17;

    public static byte[] GetByteTable18() => byteTable18;

    public static byte[] GetByteTable19() => byteTable19;

    public static byte[] GetByteTable20() => byteTable20;

    public static byte[] GetByteTable21() => byteTable21;

    public static byte[] GetByteTable22() => byteTable22;

    public static byte[,,] GetByteCube01() => byteCube01;

    public static byte[] GetByteTable23() => byteTable23;

    public static short[] GetShortTable02() => shortTable02;
}
