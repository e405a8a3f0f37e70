/*
 * Holds fixed integers as static readonly fields that the static constructor assigns before the
 * type is first used. The debugger attributes hide every field from variable windows, and one
 * value is computed from three others.
 */
using System.Diagnostics;

internal struct FlagValues
{
    /// <summary>
    /// The six Flag fields are successive powers of two, each a distinct single bit, so any set of
    /// them ORed together stays unique.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int FlagOne;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int FlagTwo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int FlagFour;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int FlagEight;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int FlagSixteen;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int FlagThirtyTwo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int LevelFour;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int LimitKilo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int LimitFourKilo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int ScaleFour;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int Triple;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int Quadruple;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int Pair;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int ComputedTotal;

    /// <summary>
    /// These are readonly, not const, so they are assigned only here and cannot serve as case
    /// labels or attribute arguments.
    /// </summary>
    static FlagValues()
    {
        FlagOne = 1;
        FlagTwo = 2;
        FlagFour = 4;
        FlagEight = 8;
        FlagSixteen = 16;
        FlagThirtyTwo = 32;
        LevelFour = 4;
        LimitKilo = 1024;
        LimitFourKilo = 4096;
        ScaleFour = 4;
        Triple = 3;
        Quadruple = 4;
        Pair = 2;
        // Must follow the three assignments it reads, or they would still be zero here; as written
        // it gives 3 * 4 - 2 = 10.
        ComputedTotal = Triple * Quadruple - Pair;
    }
}
