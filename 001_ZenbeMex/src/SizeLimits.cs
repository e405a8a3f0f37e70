/*
 * Holds fixed sizes and constant tables at class level. There are four public length values, a
 * 32-byte private prefix, three eight-word uint tables and seven ten-element int tables. It also
 * has a lock object, three mutable static tables and a set of small structs that group two to five
 * int arrays.
 */
using System.Diagnostics;
using System.Security.Cryptography;

internal static class SizeLimits
{
    /// <summary>
    /// These are static readonly rather than const, so callers read the value at run time instead
    /// of having it copied in at compile time.
    /// </summary>
    public static readonly int SeedLength = 64;

    public static readonly int KeyLength = 32;

    public static readonly int IvLength = 32;

    public static readonly int SignatureLength = 64;

    /// <summary>
    /// The prefix is private, so it can only be read from inside this class.
    /// </summary>
    private static readonly byte[] DomainPrefix = new byte[]
    {
        83, 105, 103, 69, 100, 50, 53, 53, 49, 57, 32, 110, 111, 32, 69, 100,
        50, 53, 53, 49, 57, 32, 99, 111, 108, 108, 105, 115, 105, 111, 110, 115
    };

    /// <summary>
    /// This table and the two that follow each hold eight 32-bit words.
    /// </summary>
    private static readonly uint[] Modulus = new uint[]
    {
        4294967277u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 2147483647u
    };

    private static readonly uint[] ConstantA = new uint[]
    {
        1886001095u, 1339575613u, 1980447930u, 258412557u, 4199751722u, 3335272748u, 2013120334u, 2047061138u
    };

    private static readonly uint[] ConstantB = new uint[]
    {
        2408966182u, 2955391682u, 2314519365u, 4036554738u, 95215573u, 959694547u, 2281846961u, 100422509u
    };

    /// <summary>
    /// Each FieldConstant table holds exactly ten ints.
    /// </summary>
    private static readonly int[] FieldConstant1 = new int[]
    {
        52811034, 25909283, 8072341, 50637101, 13785486, 30858332, 20483199, 20966410, 43936626, 4379245
    };

    private static readonly int[] FieldConstant2 = new int[]
    {
        40265304, 26843545, 6710886, 53687091, 13421772, 40265318, 26843545, 6710886, 53687091, 13421772
    };

    private static readonly int[] FieldConstant3 = new int[]
    {
        12052516, 1174424, 4087752, 38672185, 20040971, 21899680, 55468344, 20105554, 66708015, 9981791
    };

    private static readonly int[] FieldConstant4 = new int[]
    {
        66430571, 45040722, 4842939, 15895846, 18981244, 46308410, 4697481, 8903007, 53646190, 12474675
    };

    private static readonly int[] FieldConstant5 = new int[]
    {
        56195235, 47411844, 25868126, 40503822, 57364, 58321048, 30416477, 31930572, 57760639, 10749657
    };

    private static readonly int[] FieldConstant6 = new int[]
    {
        45281625, 27714825, 18181821, 13898781, 114729, 49533232, 60832955, 30306712, 48412415, 4722099
    };

    private static readonly int[] FieldConstant7 = new int[]
    {
        23454386, 55429651, 2809210, 27797563, 229458, 31957600, 54557047, 27058993, 29715967, 9444199
    };

    /// <summary>
    /// The object is private and never exposed, so only code inside this class can lock on it.
    /// </summary>
    private static readonly object SyncRoot = new object();

    /// <summary>
    /// These static fields are not readonly and are null until assigned. Each one is shared by all
    /// callers in the process.
    /// </summary>
    private static TripleArrayBuffer[] PrimaryTable;

    private static TripleArrayBuffer[] SecondaryTable;

    private static int[] IndexTable;

    public sealed class KeyHolder
    {
        internal readonly int[] Values;

        /// <summary>
        /// The constructor stores the array reference as given, so later changes the caller makes
        /// to that array show through Values.
        /// </summary>
        internal KeyHolder(int[] values)
        {
            Values = values;
        }
    }

    /// <summary>
    /// The buffer structs only group arrays. Their fields are hidden from debugger display and stay
    /// null until set.
    /// </summary>
    private struct TripleArrayBuffer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part3;
    }

    private struct PairArrayBuffer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part2;
    }

    private struct QuadArrayBuffer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part4;
    }

    private struct QuintArrayBuffer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part4;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part5;
    }

    private struct Quad2ArrayBuffer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part4;
    }

    private struct DualArrayBuffer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int[] Part2;
    }
}
