/*
 * Declares two 16-bit enums of named numeric codes and load states, with no behaviour of their
 * own. Every member carries DebuggerBrowsable(Never), which tells a debugger not to show that
 * member in its variable views. Because both enums use ushort as the underlying type, each value
 * is stored in two bytes and must fit in 0 to 65535.
 */
using System.Diagnostics;

/// <summary>
/// Names three separate bands of codes, 1 to 12, 32 to 37 and 176 to 208, plus one top value. No
/// member equals 0, so default(ResultCode3) holds 0, which has no name and fails Enum.IsDefined.
/// Any ushort can still be cast to this type, including values in the gaps such as 13 or 100.
/// </summary>
internal enum ResultCode3 : ushort
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low2 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low3 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low4 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low5 = 5,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low6 = 6,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low7 = 7,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low8 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low9 = 9,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low10 = 10,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low11 = 11,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Low12 = 12,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mid1 = 32,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mid2 = 33,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mid3 = 34,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mid4 = 35,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mid5 = 36,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mid6 = 37,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High1 = 176,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High2 = 177,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High3 = 178,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High4 = 179,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High5 = 180,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High6 = 181,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High7 = 182,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High8 = 183,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High9 = 184,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High10 = 185,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High11 = 186,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High12 = 187,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High13 = 188,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High14 = 189,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High15 = 190,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High16 = 191,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High17 = 192,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High18 = 193,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High19 = 194,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High20 = 195,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High21 = 196,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High22 = 197,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High23 = 198,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High24 = 199,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High25 = 200,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High26 = 201,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High27 = 202,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High28 = 203,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High29 = 204,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High30 = 205,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High31 = 206,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High32 = 207,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    High33 = 208,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Maximum = 65535, // 0xFFFF
}

/// <summary>
/// Lists five consecutive phases numbered 0 to 4, with no gaps.
/// </summary>
internal enum LoadPhase : ushort
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Idle = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Loading = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Loaded = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Failed = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Closed = 4,
}
