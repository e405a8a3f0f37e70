/*
 * Named 32-bit unsigned constants whose values are spread widely rather than numbered in sequence,
 * with only Kind00 at zero. A few groups of members differ by one from each other, and four names
 * share a single value. Every value stays below int.MaxValue, so each would also fit in a signed
 * int.
 */
using System.Diagnostics;

/// <summary>
/// Any uint casts to ResourceKind without error, including values that match no member;
/// Enum.IsDefined is the way to test whether a value has a name.
/// </summary>
internal enum ResourceKind : uint {
    /// <summary>
    /// Kind00 is zero and is therefore what default(ResourceKind) holds.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind00 = 0u,
    /// <summary>
    /// Kind01 to Kind03 are consecutive values, 1093812784 to 1093812786.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind01 = 1093812784u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind02 = 1093812785u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind03 = 1093812786u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind04 = 1649957210u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind05 = 1649693251u,
    /// <summary>
    /// Kind06 to Kind08 run in steps of one from 1110589744.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind06 = 1110589744u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind07 = 1110589745u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind08 = 1110589746u,
    /// <summary>
    /// Kind09 to Kind12 form a second run of four consecutive values, starting 768 above Kind06 at
    /// 1110590512.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind09 = 1110590512u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind10 = 1110590513u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind11 = 1110590514u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind12 = 1110590515u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind13 = 1667329140u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind14 = 1952543335u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind15 = 1667785060u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind16 = 1667789421u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind17 = 1668051567u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind18 = 1668051572u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind19 = 1668050804u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind20 = 1667852659u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind21 = 1668313716u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind22 = 1668441193u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind23 = 1684108385u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind24 = 1685350765u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind25 = 1684893284u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind26 = 1684890724u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind27 = 1684371059u,
    /// <summary>
    /// Kind28 through Kind31 all hold 1144144432u, so they compare equal, only one of them may
    /// appear as a switch case label, and ToString on that value returns just one of the four
    /// names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind28 = 1144144432u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind29 = 1144144432u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind30 = 1144144432u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind31 = 1144144432u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind32 = 1734438260u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind33 = 1800688195u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind34 = 1733843290u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind35 = 1733579331u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind36 = 1819635049u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind37 = 1835360627u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind38 = 1651208308u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind39 = 2004119668u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind40 = 1852010348u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind41 = 1852009522u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind42 = 1919251312u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind43 = 1919510320u,
    /// <summary>
    /// Kind44 to Kind46 are consecutive, 1886545200 to 1886545202.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind44 = 1886545200u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind45 = 1886545201u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind46 = 1886545202u,
    /// <summary>
    /// Kind47 is lower than Kind46 and falls between Kind23 and Kind27; Enum.GetValues sorts by
    /// value, so it comes out well before its declared place.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind47 = 1684370275u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind48 = 1886610801u,
    /// <summary>
    /// Kind49 to Kind52 run 1886610480 to 1886610483, while Kind48, declared just above, sits apart
    /// at 1886610801.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind49 = 1886610480u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind50 = 1886610481u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind51 = 1886610482u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind52 = 1886610483u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind53 = 1886597747u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind54 = 1886597737u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind55 = 1918392666u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind56 = 1918128707u,
    /// <summary>
    /// Kind57 is 1919510322, two above Kind43's 1919510320, and no member holds the value between
    /// them, so (ResourceKind)1919510321 has no name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind57 = 1919510322u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind58 = 1935897188u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind59 = 1935897198u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind60 = 1952801640u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind61 = 1650877472u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind62 = 1987405156u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Kind63 = 1986618743u,
}
