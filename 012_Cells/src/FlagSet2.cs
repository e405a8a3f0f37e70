/*
 * Holds a 16-bit flag set with a name and an owning ColumnInfo5; a new set starts with only bit 0
 * set.
 */
using System.Runtime.CompilerServices;

internal sealed class FlagSet2 {
    internal ushort Bits;
    internal string Name;
    [Tracked]
    internal ColumnInfo5 Owner;

    internal FlagSet2(ColumnInfo5 a) {
        Owner = a;
        Bits = 1;
    }

    internal void CopyFrom(FlagSet2 a) {
        Name = a.Name;
        Bits = a.Bits;
    }

    /// <summary>
    /// Counts the set bits in Bits, so 0b1011 gives 3; the values 1 and 0 return early without
    /// looping.
    /// </summary>
    internal short CountBits() {
        if (Bits == 1)
        {
            return 1;
        }
        else
        {
            if (Bits == 0)
            {
                return 0;
            }
        }
        int a = 0;
        int b = 0;
        while (b < 16)
        {
            a += Bits >> b & 1;
            b++;
        }
        return (short)a;
    }
}
