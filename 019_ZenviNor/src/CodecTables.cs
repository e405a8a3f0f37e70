/// <summary>
/// Static lookup tables shared by codec code: byte, sbyte, short and int arrays, many of them
/// jagged to two, three or four levels.
/// </summary>
static class CodecTables
{
    /// <summary>
    /// Each field is static readonly, so the array reference is fixed once the type is initialized,
    /// yet elements stay writable and a write is seen by every user of the table.
    /// </summary>
    public static readonly byte[] Table00;
    public static readonly byte[] Table01;
    public static readonly byte[] Table02;
    /// <summary>
    /// short tables hold signed 16-bit entries, from -32768 to 32767.
    /// </summary>
    public static readonly short[] Table03;
    public static readonly short[] Table04;
    /// <summary>
    /// Four-level jagged array: every level is a separate array that may differ in length, so index
    /// bounds must hold at each level.
    /// </summary>
    public static readonly byte[][][][] Table05;
    /// <summary>
    /// sbyte tables hold signed entries from -128 to 127, unlike byte tables, which hold 0 to 255.
    /// </summary>
    public static readonly sbyte[][] Table06;
    public static readonly byte[][] Table07;
    public static readonly byte[][][][] Table08;
    public static readonly byte[] Table09;
    public static readonly byte[] Table10;
    public static readonly byte[] Table11;
    public static readonly byte[] Table12;
    public static readonly byte[] Table13;
    public static readonly byte[] Table14;
    public static readonly byte[][] Table15;
    public static readonly sbyte[][] Table16;
    public static readonly sbyte[][] Table17;
    /// <summary>
    /// Three-level jagged byte table; the same per-level bounds rule applies as for the four-level
    /// ones.
    /// </summary>
    public static readonly byte[][][] Table18;
    public static readonly sbyte[][] Table19;
    public static readonly byte[] Table20;
    public static readonly sbyte[][] Table21;
    public static readonly sbyte[][] Table22;
    public static readonly int[][] Table23;
    public static readonly byte[][] Table24;
    public static readonly byte[] Table25;
    public static readonly byte[] Table26;
    public static readonly byte[][] Table27;
    public static readonly byte[][] Table28;
    public static readonly byte[] Table29;
    /// <summary>
    /// int tables hold signed 32-bit entries.
    /// </summary>
    public static readonly int[] Table30;
    public static readonly byte[] Table31;
    public static readonly byte[] Table32;
    public static readonly byte[] Table33;
    public static readonly byte[] Table34;
    public static readonly byte[] Table35;
    public static readonly byte[] Table36;
    public static readonly byte[][] Table37;
    public static readonly byte[][] Table38;
    public static readonly byte[][] Table39;
    public static readonly int[] Table40;
    public static readonly int[] Table41;
    public static readonly int[] Table42;
    public static readonly byte[] Table43;
    public static readonly byte[] Table44;
    public static readonly short[] Table45;
    public static readonly byte[][] Table46;
    public static readonly byte[] Table47;
    public static readonly byte[] Table48;
    public static readonly short[] Table49;
    public static readonly short[] Table50;
    public static readonly short[] Table51;
    /// <summary>
    /// Three-level jagged short table.
    /// </summary>
    public static readonly short[][][] Table52;
    public static readonly short[] Table53;
    public static readonly byte[] Table54;
    public static readonly byte[] Table55;
    public static readonly byte[] Table56;
    public static readonly byte[] Table57;
    public static readonly byte[] Table58;
    public static readonly byte[] Table59;
    public static readonly short[][] Table60;
    public static readonly byte[][] Table61;
    public static readonly byte[] Table62;
    public static readonly byte[][][] Table63;
    public static readonly int[] Table64;
    public static readonly int[] Table65;
}
