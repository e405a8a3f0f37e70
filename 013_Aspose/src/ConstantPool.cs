/*
 * Holds shared read-only values and cannot be instantiated: three strings from StringTable.d,
 * where the second and third use the same argument, and two integers.
 */
using System;

[MarkerAttribute3]
internal sealed class ConstantPool
{
    private ConstantPool() { }

    public static readonly String PrimaryText=StringTable.d(2013296855);
    public static readonly String SecondaryText=StringTable.d(2013296841);
    public static readonly String TertiaryText=StringTable.d(2013296841);

    public static readonly int Threshold=22;
    public static readonly int Width=3;
}
